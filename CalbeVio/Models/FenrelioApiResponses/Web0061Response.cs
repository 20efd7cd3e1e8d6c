/*
 * Models a response that lists cases: Web0061Response wraps Data0061, whose responseJson holds one
 * Responsejson0061 per case. Each entry is a flat record that mixes case identifiers and states
 * with request details. Its dates are nullable DateTime values except effectiveDate, which is a
 * string. No logic runs here, and caseLinkedDoc holds CaseLinkedDoc entries.
 */
using System;
using System.Collections.Generic;

namespace CalbeVio.Models.FenrelioApiResponses
{
    public class Web0061Response
    {
        public string correlationId { get; set; }

        public int statusCode { get; set; }

        public string statusMessage { get; set; }

        public string debugMessage { get; set; }

        public Data0061 data { get; set; }
    }

    public class Data0061
    {
        public string serviceCode { get; set; }

        public string flowCode { get; set; }

        public string transactionId { get; set; }

        /// <summary>
        /// Has no initializer, unlike Web0060Data, so responseJson is null until set.
        /// </summary>
        public List<Responsejson0061> responseJson { get; set; }
    }

    public class Responsejson0061
    {
        public string accountId { get; set; }
        
        public string stringassetId { get; set; }

        public string billingProfileId { get; set; }

        public string caseId { get; set; }

        public DateTime? caseCreationDate { get; set; }

        public DateTime? caseClosedDate { get; set; }

        public DateTime? caseLastModifiedDate { get; set; }

        public string caseType { get; set; }

        public string caseStatus { get; set; }

        public string caseCode { get; set; }

        public string otpSignature { get; set; }

        public string otpSignatureStatus { get; set; }

        public string caseBusinessStatus { get; set; }

		/// <summary>
		/// Kept beside caseBusinessStatus as a separate string; nothing here derives one from the
		/// other.
		/// </summary>
		public string caseBusinessStatusAPI { get; set; }
        
        
        public string caseNotes { get; set; }
        
        public string caseSubject { get; set; }
        public string customerPresence { get; set; }
        public string podPdr { get; set; }
        public string voltageLevelReq { get; set; }
        /// <summary>
        /// availablePowerReq and potentialityReq are non-nullable doubles, so an absent value reads
        /// as 0 and cannot be told apart from a real zero.
        /// </summary>
        public double availablePowerReq { get; set; }
        public DateTime? startDate { get; set; }
        public string residenceStatus { get; set; }

        public string commodityType { get; set; }

        public string description { get; set; }

        public string meterType { get; set; }

        public string useCategory { get; set; }

        public DateTime? otpSignatureDate { get; set; }

        public string gasSupplyUse { get; set; }

        public string process { get; set; }

        public string promotionCode { get; set; }

        public string keepVasFlag { get; set; }

        public string vasPriceTagCode { get; set; }
        
        public string vasCode { get; set; }

        public string productPriceTagCode { get; set; }

        public string productCode { get; set; }

        public string greenImplantCode { get; set; }

        public DateTime? detachmentDate { get; set; }

        public DateTime? newPaymentDate { get; set; }

        public string planCategory { get; set; }

        public string installments { get; set; }

        public string requestType { get; set; }

        public DateTime? invoiceDate { get; set; }

        public string invoiceNumber { get; set; }

        public string annualWithdrawal { get; set; }

        public string withdrawalClass { get; set; }

        public string powerSupplyUse { get; set; }

        public double potentialityReq { get; set; }

        public string liftingSelfCertification { get; set; }

        public string liftingReq { get; set; }

        public string quotationSendingChennel { get; set; }

        public string tiqv { get; set; }

        public string code { get; set; }

        public string result { get; set; }

        /// <summary>
        /// A string, unlike the DateTime? fields above, so it is not held as a date.
        /// </summary>
        public string effectiveDate { get; set; }

        public List<CaseLinkedDoc> caseLinkedDoc { get; set; }

        public string parentTitle { get; set; }
    }
}
