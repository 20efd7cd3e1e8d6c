/*
 * Wrapper read from JSON, with the list of offers under the Offers key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CalbeVio.Models
{
    public class OffersList
    {
        [JsonProperty("Offers")]
        public List<Offer> Offers { get; set; }
    }
}
