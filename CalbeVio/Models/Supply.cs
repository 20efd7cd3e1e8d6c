/*
 * Describes one supply as shown to the user: type, titles, supply and bill status, amounts, its
 * address ID, and its PDR or POD code. It also holds the activation date, active and inactive
 * offers, two range prices and promos. Three small wrappers let each offer or promo list be read
 * from JSON under its own key.
 */
using CalbeVio.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
namespace CalbeVio.Models
{
    public class Supply
    {
        public string ID { get; set; }
        public TypeSupply TypeSupply { get; set; }
        public string Icon { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public StatusSupply StatusSupply { get; set; }
        public StatusBill StatusBill { get; set; }
        public string StatusText { get; set; }

        public string BillTerm { get; set; }
        public bool IsActive { get; set; }
        public bool AnyBills { get; set; }
        public string PaidAmount { get; set; }

        public Guid AddressID { get; set; }

        public string PDRCode { get; set; }
        public string PODCode { get; set; }
        public string ActivationDate { get; set; }

        public List<Offer> ActiveOffers { get; set; }
        public List<Offer> NotActiveOffers { get; set; }
        public string FirstRangePrice { get; set; }
        public string SecondRangePrice { get; set; }
        public List<Promo> Promos { get; set; }

    }

    public class ActiveOfferList
    {
        [JsonProperty("activeOffers")]
        public List<Offer> activeOffers { get; set; }
    }

    public class NotActiveOfferList
    {
        [JsonProperty("notActiveOffers")]
        public List<Offer> notActiveOffers { get; set; }
    }

    public class PromosList
    {
        /// <summary>
        /// Entries under the promos key are read as Offer objects, not Promo, so they are mapped by
        /// Offer's field names.
        /// </summary>
        [JsonProperty("promos")]
        public List<Offer> promos { get; set; }
    }
}
