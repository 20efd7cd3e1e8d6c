/*
 * Request body for JWT generation: a requestJson list whose entries each carry an account id and a
 * customer code.
 */
using System.Collections.Generic;

namespace CalbeVio.FenrelioApiService.Requests
{
    using CalbeVio.Model;

    public class GenerateJWTRequest : BaseBindingModel
    {
        public List<GenerateJWTRequestJson> requestJson { get; set; }
    }

    public class GenerateJWTRequestJson : BaseBindingModel
    {
        public string accountId { get; set; }
        public string customerCode { get; set; }
    }
}
