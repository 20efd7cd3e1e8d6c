/*
 * Reply with an integer result code, an error text and a list of Vas items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class GetAllVasResponse
    {
        public int resultCode { get; set; }
        public string errorManagement { get; set; }
        public List<Vas> data { get; set; }
    }
}
