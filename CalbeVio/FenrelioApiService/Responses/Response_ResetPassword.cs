/*
 * Reply with a message and a data list whose elements stay untyped objects.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class ResetPasswordResponse
    {
        public string message { get; set; }
        public List<object> data { get; set; }
    }
}
