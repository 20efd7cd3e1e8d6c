/*
 * Reply with a list of OfferInformation entries and an integer status.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class RetriveOfferInfoResponse
    {
        public List<OfferInformation> data { get; set; }
        public int status { get; set; }
    }
}
