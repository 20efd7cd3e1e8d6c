/*
 * Represents a user profile: identity and contact fields, client and company codes, and newsletter
 * settings. It also holds Supply0060 lists for all supplies, gas and light, an InfoAddress0060,
 * saved addresses and privacy info. UserList and AddressList are wrappers read from JSON under the
 * users and addresses keys.
 */
using Newtonsoft.Json;
using CalbeVio.Model;
using CalbeVio.Models.FenrelioApiResponses;
using System;
using System.Collections.Generic;

namespace CalbeVio.Models
{
    public class User : BaseBindingModel
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Email { get; set; }
        public string FiscalCode { get; set; }
        public string Telephone { get; set; }
        public string ClientCode { get; set; }
        public string BusinessPartnerKey { get; set; }
        public string Company { get; set; }
        public string ClientType { get; set; }

        /// <summary>
        /// Typed as object, so whatever JSON value arrives is kept as parsed, such as a string or a
        /// boolean, and readers must check its type.
        /// </summary>
        public object EmailNewsLetter { get; set; }
        public bool NewsletterSubscription { get; set; }
        public string NewsletterSubscriptionDate { get; set; }

        public object NewsletterInterests { get; set; }
        public string MacroCanaleDomestici { get; set; }

        public List<Supply0060> Supplies { get; set; }
        public List<Supply0060> GasInfoPunto { get; set; }
        public List<Supply0060> LightInfoPunto { get; set; }
        public InfoAddress0060 InfoAddress { get; set; }
        public List<Address> Addresses { get; set; }
        public InfoPrivacy privacy { get; set; }
    }

    public class UserList
    {
        [JsonProperty("users")]
        public List<User> users { get; set; }
    }

    public class AddressList
    {
        [JsonProperty("addresses")]
        public List<Address> addresses { get; set; }
    }
}
