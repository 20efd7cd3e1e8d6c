/*
 * Request envelope for changing how a billing profile is shipped. Transaction, flow and service
 * codes wrap a list of RequestJsonChangeSendingMode entries. Each entry holds account, customer,
 * company, commodity and billing profile ids, an action, a selected path and shipping method, an
 * e-mail, and a postal address split into separate fields. Each entry also carries a list of
 * PointSupply items, each pairing a supply point with an asset. Both types are nested in the
 * envelope, so outside code names them through ServiceRequest_ChangeSendingMode.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    public class ServiceRequest_ChangeSendingMode : BaseBindingModel
    {
        public string transactionId { get; set; }
        public string flowCode { get; set; }
        public string serviceCode { get; set; }
        public List<RequestJsonChangeSendingMode> requestJson { get; set; }
        public class PointSupply : BaseBindingModel
        {
            public string podPdr { get; set; }
            public string assetId { get; set; }
        }

        public class RequestJsonChangeSendingMode : BaseBindingModel
        {
            public string accountId { get; set; }
            public string customerCode { get; set; }
            public string company { get; set; }
            public string commodityType { get; set; }
            public string billingProfileId { get; set; }
            public string action { get; set; }
            public string selectedPath { get; set; }
            public string shippingMethod { get; set; }
            public string applicantEmail { get; set; }
            public string shippingAddress { get; set; }
            public string shippingHouseNumber { get; set; }
            public string shippingCity { get; set; }
            public string shippingZip { get; set; }
            public string shippingProvince { get; set; }
            public string shippingFlatNumber { get; set; }
            public string shippingStaircase { get; set; }
            public string shippingFloor { get; set; }
            public string shippingCountry { get; set; }
            public string changedObject { get; set; }
            public string changedDataType { get; set; }
            /// <summary>
            /// points may be left null or empty; nothing here requires at least one item.
            /// </summary>
            public List<PointSupply> points { get; set; }
        }
    }
}
