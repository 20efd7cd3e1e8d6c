/*
 * Deserialization shapes for CMS story listings. Each Response_* class wraps a stories list, each
 * *_Story extends Story with a typed content object, and each *_Content holds the fields of one
 * content type: value-added services, support data, initiatives and promotions. Property names
 * mirror the incoming JSON keys, including _uid and component.
 */
using System;
using System.Collections.Generic;

namespace CalbeVio.Models.AppApiResponse
{
    public class VAS_POINTS_Story : Story
    {
        public VAS_POINTS_Content content { get; set; }
    }
    public class Response_CMS_VasPoints
    {
        public List<VAS_POINTS_Story> stories { get; set; }
    }
    public class VAS_Content
    {
        public string _uid { get; set; }
        public string component { get; set; }
        public string VasType { get; set; }
        /// <summary>
        /// Prices and currencies arrive as strings, so any arithmetic must parse them first.
        /// </summary>
        public string VasPrice { get; set; }
        public string VasPriceMonth { get; set; }
        public string VasPriceCurrency { get; set; }
        public string VasDiscountedPriceCurrency { get; set; }
        public Image VasBigImage { get; set; }
        public string VasTitle { get; set; }
        public string VasSubtitle { get; set; }
        public string VasHTop { get; set; }
        public string VasPTop { get; set; }
        /// <summary>
        /// Stays null when the JSON has no VasPoints.
        /// </summary>
        public List<string> VasPoints { get; set; }
        public string VasHBottom { get; set; }
        public string VasPBottom { get; set; }
    }

    public class VAS_Story : Story
    {
        public VAS_Content content { get; set; }
    }
    public class Response_CMS_Vas
    {
        /// <summary>
        /// Only this response initialises stories to an empty list. The other responses keep null
        /// when the JSON has no stories.
        /// </summary>
        public List<VAS_Story> stories { get; set; } = new List<VAS_Story>();
    }

    public class SUPPORT_DATA_Content
    {
        public string _uid { get; set; }
        public string component { get; set; }
        public string SupportKey { get; set; }
        public string SupportType { get; set; }
        public string SupportValue { get; set; }
        public string SupportParentKey { get; set; }
    }

    public class SUPPORT_DATA_Story : Story
    {
        public SUPPORT_DATA_Content content { get; set; }
    }
    public class Response_CMS_SupportData
    {
        public List<SUPPORT_DATA_Story> stories { get; set; }
    }

    public class INITIATIVE_Content
    {
        public string _uid { get; set; }
        public string InitiativeTitle { get; set; }
        public string InitiativeSubTitle { get; set; }
        public string InitiativeType { get; set; }
        public string InitiativeButtonText { get; set; }
        public Image InitiativeBigImage { get; set; }
        public string InitiativeUrl { get; set; }
        /// <summary>
        /// Nullable, so an absent start or end date stays null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? InitiativeDateStart { get; set; }
        public DateTime? InitiativeDateEnd { get; set; }
        /// <summary>
        /// Non-nullable ints: a missing order or app version deserializes as 0.
        /// </summary>
        public int InitiativeOrder { get; set; }
        public int InitiativeAppVersion { get; set; }
    }

    public class INITIATIVE_Story : Story
    {
        public INITIATIVE_Content content { get; set; }
    }
    public class Response_CMS_Initiatives
    {
        public List<INITIATIVE_Story> stories { get; set; }
    }

    public class PROMO_Content
    {
        public string _uid { get; set; }
        public string PromoTitle { get; set; }
        public string PromoShortDescription { get; set; }
        public string PromoLongDescription { get; set; }
        /// <summary>
        /// The link is kept as a plain string, not a Uri.
        /// </summary>
        public string PromoTermsAndConditionsLink { get; set; }
    }

    public class PROMO_Story : Story
    {
        public PROMO_Content content { get; set; }
    }
    public class Response_CMS_Promos
    {
        public List<PROMO_Story> stories { get; set; }
    }
}
