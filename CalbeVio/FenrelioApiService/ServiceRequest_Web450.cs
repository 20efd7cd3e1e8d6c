/*
 * Request for the 0450 service: transaction, flow and service codes wrap a requestJson list of
 * RequestJson0450 entries. Each entry is one wide flat record mixing account, asset and invoice
 * references, a request type and process, contact and notes, supply and power details, dates,
 * installments and promo data. RequestJson450ExtensionBill has no members.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using CalbeVio.Helpers;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService
{
    public class ServiceRequest_Web0450Request : BaseBindingModel
    {
        public string transactionId { get; set; }
        public string flowCode { get; set; }
        public string serviceCode { get; set; }
        public List<RequestJson0450> requestJson { get; set; }
    }
    public class RequestJson0450 : BaseBindingModel
    {
        public string accountId { get; set; }
        public string assetId { get; set; }
        public string company { get; set; }
        public string invoiceNumber { get; set; }
        public string requestType { get; set; }
        /// <summary>
        /// The only real date type, and nullable; invoiceDate, effectiveDate, detachmentDate and
        /// startDate are strings the caller must format itself.
        /// </summary>
        public DateTime? newPaymentDate { get; set; }
        public string invoiceDate { get; set; }
        public string process { get; set; }
        public string podPdr { get; set; }
        public string referentPhone { get; set; }

        public string commodityType { get; set; }
        public string potentialityReq { get; set; }
        /// <summary>
        /// Unset strings stay null, but these bools default to false and promoCounter to 0, so the
        /// request always carries a value for them.
        /// </summary>
        public bool customerPresence { get; set; }
        public bool meterShiftFlag { get; set; }
        public string notes { get; set; }
        public string effectiveDate { get; set; }
        public string powerSupplyUse { get; set; }
        public string gasSupplyUse { get; set; }
        public bool implantRemovalFlag { get; set; }
        public string detachmentDate { get; set; }
        public string voltageLevelReq { get; set; }
        public string powerReq { get; set; }
        public string quotationSendingChennel { get; set; }
        public string liftingReq { get; set; }
        public bool liftingSelfCertification { get; set; }
        public string startDate { get; set; }
        public string availablePowerReq { get; set; }
        public string installments { get; set; }
        public string planCategory { get; set; }
        public bool outWorkTime { get; set; }
        public string distanceShift { get; set; }
        public string withdrawalClass { get; set; }
        public string residenceStatus { get; set; }
        public string partnerCode { get; set; }
        public string promoCode { get; set; }
        public string promoType { get; set; }
        /// <summary>
        /// An int, so a missing count is sent as 0.
        /// </summary>
        public int promoCounter { get; set; }


    }
    public class RequestJson450ExtensionBill : BaseBindingModel
    {

    }
}
