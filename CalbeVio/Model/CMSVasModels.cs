/*
 * Holds content-managed value-added-service data. CMS_Vas describes one service with prices,
 * texts, images, a status and a list of CMS_VasPoints items, and CMS_SupportData carries keyed,
 * ordered support entries. CMS_Vas turns its billing period code into a translated suffix through
 * TranslateHelper, so that suffix can be shown after a price.
 */
using System.Collections.Generic;
using CalbeVio.Helpers;

namespace CalbeVio.Model
{
    public class CMS_VasPoints : CMS_BaseModel
    {
        public string VasPointText { get; set; }
        public string VarPointImage_Url { get; set; }
    }

    public class CMS_SupportData : CMS_BaseModel
    {
        public string SupportKey { get; set; }

        public string SupportType { get; set; }
        public string SupportValue { get; set; }
        public string SupportParentKey { get; set; }
        public int SupportOrder { get; set; }
        /// <summary>
        /// Alias for SupportOrder: both names read and write the same stored value, so setting
        /// Order to 3 makes SupportOrder 3 as well.
        /// </summary>
        public int Order { get => SupportOrder; set => SupportOrder = value; }
    }


    public class CMS_Vas : CMS_BaseModel
    {
        public string VasType { get; set; }
        public string VasPrice { get; set; }
        public string VasPriceMonth { get; set; }
        /// <summary>
        /// Computed from VasPriceMonth on every read, and the empty setter discards any assigned
        /// value. For example, "6" yields a space followed by the six-month translation. Any code
        /// other than 1, 2, 3, 6 or 12, including null, yields an empty string.
        /// </summary>
        public string VasPriceMonth_Text
        {
            set { }
            get
            {
                switch (this.VasPriceMonth)
                {
                    case "1":
                        return " " + TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_Per_Month");
                    case "2":
                        return " " + TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_Per_2Month");
                    case "3":
                        return " " + TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_Per_3Month");
                    case "6":
                        return " " + TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_Per_6Month");
                    case "12":
                        return " " + TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_Per_Year");
                    default:
                        return "";
                }
            }
        }

        public string VasPriceCurrency { get; set; }
        public string VasDiscountedPriceCurrency { get; set; }

        public bool VasGreenEmbedded { get;set; }

        public string VasBigImage_Url { get; set; }

        public string VasTitle { get; set; }
        public string VasSubtitle { get; set; }

        public string VasHTop { get; set; }
        public string VasPTop { get; set; }

        public List<CMS_VasPoints> VasPoints { get; set; }

        public string VasHBottom { get; set; }
        public string VasPBottom { get; set; }
        public string VasStatus { get; set; }




    }
}
