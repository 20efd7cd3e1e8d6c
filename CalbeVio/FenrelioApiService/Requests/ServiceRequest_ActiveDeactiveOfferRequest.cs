/*
 * Holds two request shapes. The first envelope carries transaction, flow and service codes and a
 * list of entries naming an account, asset, supply point and implant code, a process, and a VAS
 * price tag code, code and name. The second wraps a list of promo code checks.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    #region "REQUEST CLASSE WEB 0254 - ACTIVE DEACTIVE OFFER"
    public class ServiceRequest_ActiveDeactiveOfferRequest : BaseBindingModel
    {
        public string transactionId { get; set; }
        public string flowCode { get; set; }
        public string serviceCode { get; set; }
        public List<RequestJsonActiveDeactiveOffer> requestJson { get; set; }
    }

    public class RequestJsonActiveDeactiveOffer
    {
        public string accountId { get; set; }
        public string assetId { get; set; }
        public string company { get; set; }
        /// <summary>
        /// process is a free string; no allowed values are checked here.
        /// </summary>
        public string process { get; set; }
        public string podPdr { get; set; }
        public string vasPriceTagCode { get; set; }
        public string vasCode { get; set; }
        public string vasName { get; set; }
        public string accountSplitty { get; set; }
        public string assetSplitty { get; set; }
        public string implantCode { get; set; }
    }
    #endregion

    #region "------" GET INFORMATION ABOUT PROMO
    public class ServiceRequest_CheckPromoCodeRequest : BaseBindingModel
    {
        public List<CheckPromoCodeRequest> requestJson { get; set; }

    }

    public class CheckPromoCodeRequest : BaseBindingModel
    {
        public string accountId { get; set; }
        public string code { get; set; }
        /// <summary>
        /// productCodes may be null or empty; nothing here requires at least one code.
        /// </summary>
        public List<string> productCodes { get; set; }

        /// <summary>
        /// onlyPostSales is a non-nullable bool and is false unless set.
        /// </summary>
        public bool onlyPostSales { get; set; }
        public string podPdr { get; set; }
    }
    #endregion
}
