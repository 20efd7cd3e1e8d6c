/*
 * Describes advertising entries. Each has titles, descriptions, an image, a price and a list of
 * benefits, where each benefit is an icon and a title. AdvertisingList is the wrapper read from
 * JSON, with its entries under the advertisings key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CalbeVio.Models
{
    public class AdvertisingModel
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string AdvImage { get; set; }
        public string Price { get; set; }
        public string SecondTitle { get; set; }
        public string SecondDescription { get; set; }
        public List<InfoBenefit> ListInfoBenefits { get; set; }

    }

    public class AdvertisingList
    {
        [JsonProperty("advertisings")]
        public List<AdvertisingModel> advertisings { get; set; }
    }

    public class InfoBenefit
    {
        public string Icon { get; set; }
        public string Title { get; set; }
    }
}
