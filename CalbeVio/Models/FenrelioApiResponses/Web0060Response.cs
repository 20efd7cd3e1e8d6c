/*
 * Models the account and supply snapshot response. Web0060Response wraps Web0060Data, and each
 * responseJson entry there carries an InfoType with a profile, supply points and loyalty records.
 * Many members are public fields with initializers, so a new response already has non-null data,
 * responseJson, infoType, profile, supply, loyalty, infoPunto and infoOffer. The objects inside
 * Profile and most InfoPunto members still start null. Besides the payload values, InfoPunto holds
 * extra members such as Icon, Title, Bills and bill sets of Data0055 from the invoice model, and
 * only productName raises change notifications.
 */
using System;
using System.Collections.Generic;

namespace CalbeVio.Models.FenrelioApiResponses
{
    public class Web0060Response
    {
        /// <summary>
        /// These are fields rather than properties. Their empty-string defaults keep correlationId
        /// and statusMessage non-null on a new instance, and statusCode defaults to 0.
        /// </summary>
        public string correlationId = "";
        public int statusCode;
        public string statusMessage = "";
        /// <summary>
        /// Created up front so data.responseJson can be read on a new instance without a null
        /// check.
        /// </summary>
        public Web0060Data data = new Web0060Data();
        public string debugMessage { get; set; }
    }

    public class Web0060Data
    {
        public string serviceCode { get; set; }
        public string flowCode { get; set; }
        public string transactionId { get; set; }
        /// <summary>
        /// A field initialized to an empty list, so an instance with no entries gives a count of
        /// zero instead of null.
        /// </summary>
        public List<Responsejson0060> responseJson = new List<Responsejson0060>();
    }

    public class Responsejson0060
    {
        public string accountId { get; set; }
        public string company { get; set; }
        public string outcome { get; set; }
        public string description { get; set; }
        public string code { get; set; }
        public string result { get; set; }
        /// <summary>
        /// Created up front together with its own profile, supply and loyalty fields, so
        /// infoType.profile is non-null on a new instance. The members inside profile, such as
        /// infoPrivacy and infoAccount, are not created.
        /// </summary>
        public InfoType infoType = new InfoType();
    }

    public class InfoType
    {
        public Profile profile = new Profile();
        public List<Supply0060> supply = new List<Supply0060>();
        public List<LoyaltyInfo> loyalty = new List<LoyaltyInfo>();
    }
    public class LoyaltyInfo
    {
        /// <summary>
        /// Nullable, so a missing balance is distinct from a balance of 0. lastModifiedDate is not
        /// nullable and reads as DateTime.MinValue when unset.
        /// </summary>
        public int? pointsBalance { get; set; }
        public DateTime lastModifiedDate { get; set; }
        public string id { get; set; }
    }

    public class Supply0060
    {
        public InfoPunto infoPunto = new InfoPunto();
    }

    /// <summary>
    /// Inherits ObservableObject, but only productName goes through SetProperty. Assigning any
    /// other member raises no PropertyChanged, so views bound to those members do not refresh.
    /// </summary>
    public class InfoPunto : Xamarin.CommunityToolkit.ObjectModel.ObservableObject
    {
        public string id { get; set; }

        /// <summary>
        /// A public field defaulting to false, unlike the auto-properties around it.
        /// </summary>
        public bool isResidentAtSupply = false;

        public string meterType { get; set; }

        public string treatment { get; set; }

        public string commodityType { get; set; } 

        public string usedPower { get; set; }

        public string availablePower { get; set; }

        public string tensionLevel { get; set; }

        public string tension { get; set; }

        /// <summary>
        /// A non-nullable bool, so a missing value reads as false.
        /// </summary>
        public bool disconnectability { get; set; }

        public string ivaValue { get; set; }

        public string supplyAddress { get; set; }

        public string supplyCivic { get; set; }

        public string supplyCity { get; set; }

        public string supplyCap { get; set; }

        public string supplyProvince { get; set; }

        public string supplyNation { get; set; }

        public string supplyToponomy { get; set; }

        public string supplyFloor { get; set; }

        public string supplyFlatNumber { get; set; }

        public string supplyStaircase { get; set; }

        public string disconnectCategory { get; set; }

        public string podPdr { get; set; }

        public string anotherAssetActive { get; set; }

        public string productTitle { get; set; }

        /// <summary>
        /// Non-nullable and reads as DateTime.MinValue when unset, while expectedActivationDate and
        /// offertaattivadal are nullable and stay null.
        /// </summary>
        public DateTime createdDate { get; set; }

        public string offerType { get; set; }

        public string statusOrderItem { get; set; }

        public string statusAsset { get; set; }

        public string realStatus { get; set; }

        public DateTime? expectedActivationDate { get; set; }

        public string serialNumber { get; set; }

        public string acciseValue { get; set; }

        public string withdrawalClass { get; set; }

        public string useType { get; set; }

        public DateTime? offertaattivadal { get; set; }

        public InfoPaymentMethod infoPaymentMethod { get; set; }

        public List<DocIdList> docIdList { get; set; }

        public string process { get; set; }

        /// <summary>
        /// An int defaulting to 0, so step 0 and an unset step look the same.
        /// </summary>
        public int timelineStep { get; set; }

        public string timelineStatus { get; set; }

        public InfoCadastral infoCadastral { get; set; }

        public string Icon { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Data0055 overrides neither Equals nor GetHashCode, so this set and the bill sets below
        /// drop only repeated references to the same object. Two separate records with equal fields
        /// are both kept. All these sets are null until assigned.
        /// </summary>
        public HashSet<Data0055> Bills { get; set; }

        public string productName
        {
            get => _productName;
            // SetProperty stores the value and raises PropertyChanged for productName when the new
            // value differs from the old one.
            set => SetProperty(ref _productName, value);
        }
        private string _productName;

        /// <summary>
        /// Created up front, so infoOffer.vas is an empty list on a new instance while
        /// infoOffer.product stays null.
        /// </summary>
        public InfoOffer infoOffer = new InfoOffer();
        /// <summary>
        /// Uses the full type name, which is the same CMS_Status type that Data0055 uses through
        /// its CalbeVio.Model import.
        /// </summary>
        public CalbeVio.Model.CMS_Status CMSStatus { get; set; }

		/// <summary>
		/// AnyExpiredBill and AllBillsPaid default to false. They are stored flags, not computed
		/// from the bill sets, so whatever fills the sets has to keep them consistent.
		/// </summary>
		public bool AnyExpiredBill { get; set; }
        /// <summary>
        /// Bills are split per commodity (Light and Gas) and per state: partially paid, expired,
        /// unpaid, to be refunded, installment and paid. Nothing here stops the same record from
        /// sitting in more than one set.
        /// </summary>
        public HashSet<Data0055> LightPartiallyPaidBill { get; set; }

		public HashSet<Data0055> GasPartiallyPaidBill { get; set; }
        public HashSet<Data0055> LightExpiredBill { get; set; }
		public HashSet<Data0055> GasExpiredBill { get; set; }

		public HashSet<Data0055> GasUnPaidBill { get; set; }
        public HashSet<Data0055> GasToBeRefundBill { get; set; }

		public HashSet<Data0055> LightToBeRefundBill { get; set; }
		public HashSet<Data0055> LightUnPaidBill { get; set; }
        public HashSet<Data0055> GasInstallmentBills { get; set; }
		public HashSet<Data0055> LightInstallmentBills { get; set; }

		public bool AllBillsPaid { get; set; } = false;
        public HashSet<Data0055> LightPaidBills { get; set; }
        public HashSet<Data0055> GasPaidBills { get; set; }
    }

    public class DocIdList
    {
        public string docType { get; set; }
        public string docId { get; set; }
        public string docTitolo { get; set; }
    }

    public class InfoPrivacy
    {
        public bool personalDataFlag { get; set; }
        public string personalDataDate { get; set; }
        public bool generalConditionsFlag { get; set; }
        public string generalConditionsDate { get; set; }
        public bool specificClausesFlag { get; set; }
        public string specificClausesDate { get; set; }
        public bool contractualInfoFlag { get; set; }
        public string contractualInfoDate { get; set; }
        public bool marketingFlag { get; set; }
        public string marketingDate { get; set; }
        public bool thirdPartFlag { get; set; }
        public string thirdPartDate { get; set; }
        public bool profilingFlag { get; set; }
        public string profilingDate { get; set; }
        public bool consumptionMonitoringFlag { get; set; }
        public string consumptionMonitoringDate { get; set; }
    }

    public class InfoContactChannels
    {
        public string contactHours { get; set; }
        public bool messengerFlag { get; set; }
        public bool telegramFlag { get; set; }

    }

    public class Residence
    {
        public string address { get; set; }
        public string toponymy { get; set; }
        public string civic { get; set; }
        public string city { get; set; }
        public string cap { get; set; }
        public string province { get; set; }
        public string nation { get; set; }
        public object floor { get; set; }
        public string flatNumber { get; set; }
        public string staircase { get; set; }

    }

    public class InfoAddress0060
    {
        public Residence residence { get; set; }
    }

    public class InfoAccount
    {
        public string accountId { get; set; }
        public string customerCode { get; set; }
        public string businessPartnerKey { get; set; }
        public string company { get; set; }
        public string clientType { get; set; }
        public string name { get; set; }
        public string lastName { get; set; }
        public string fiscalCode { get; set; }
        public string mobilePhone { get; set; }
        public string email { get; set; }
        public object emailNewsLetter { get; set; }
        public bool newsletterSubscription { get; set; }
        public string newsletterSubscriptionDate { get; set; }
        public object newsletterInterests { get; set; }
        public string accountSplitty { get; set; }
        public string macroCanaleDomestici { get; set; }
    }

    public class Profile
    {
        public InfoPrivacy infoPrivacy { get; set; }
        public InfoContactChannels infoContactChannels { get; set; }
        public InfoAddress0060 infoAddress { get; set; }
        public InfoAccount infoAccount { get; set; }
    }

    public class Product
    {
        public string productCode { get; set; }
    }

    public class InfoOffer
    {
        public string quoteId { get; set; }
        public string statusQuote { get; set; }
        public string subStatusQuote { get; set; }
        public bool approveAnticipationFlag { get; set; }
        public Product product { get; set; }
        /// <summary>
        /// Typed as object and initialized to a plain object, not to the InfoProduct class below.
        /// Its price members therefore cannot be reached through this property without a cast or
        /// conversion.
        /// </summary>
        public object InfoProduct { get; set; } = new object();
        /// <summary>
        /// Starts as an empty list, so vas can be enumerated on a new instance.
        /// </summary>
        public List<Va> vas { get; set; } = new List<Va>();
    }

    /// <summary>
    /// Most price and spread values are non-nullable doubles that read 0 when unset. GasFlatPrice,
    /// SpreadGas and the other gas-side values are typed object. CanoneMensile, PotenzaImpegnataDa,
    /// PotenzaImpegnataA, PowerCAPLevel1 and CAPValidityPeriod are nullable, so only those can tell
    /// unset apart from zero.
    /// </summary>
    public class InfoProduct
    {
        public string IndexPowerType { get; set; }
        public double PriceBand0 { get; set; }
        public double PriceBand1 { get; set; }
        public double PriceBand2 { get; set; }
        public double PriceBand23 { get; set; }
        public double PriceBand3 { get; set; }
        public double PriceOffPeak { get; set; }
        public double PricePeak { get; set; }
        public object GasFlatPrice { get; set; }
        public double SpreadBand0 { get; set; }
        public double SpreadBand1 { get; set; }
        public double SpreadBand2 { get; set; }
        public double SpreadBand23 { get; set; }
        public double SpreadBand3 { get; set; }
        public double SpreadOffPeak { get; set; }
        public double SpreadPeak { get; set; }
        public object SpreadGas { get; set; }
        public double SpreadRicadutaPower { get; set; }
        public object SpreadRicadutaGas { get; set; }
        public object IndiceRicadutaPower { get; set; }
        public object IndiceRicadutaGas { get; set; }
        public bool Ricaduta { get; set; }
        public string PriceType { get; set; }
        public string TipoTariffaPower { get; set; }
        public object TipoTariffaGas { get; set; }
        public object IndexGasType { get; set; }
        public double IndicePerditaRete { get; set; }
        public string mesiprezzofisso { get; set; }
        public double? CanoneMensile { get; set; }
        public double? PotenzaImpegnataDa { get; set; }
        public double? PotenzaImpegnataA { get; set; }
        public string PriceListCode { get; set; }
        public string Livello { get; set; }
        public bool CAP1Embedded { get; set; }
        public double? PowerCAPLevel1 { get; set; }
        public double? CAPValidityPeriod { get; set; }
        public bool GreenEnergyEmbedded { get; set; }
        public bool OpzioneVerdeInclusaPrezzo { get; set; }
        public string StatusGreenOption { get; set; }
    }

    public class Va
    {
        public string vasCode { get; set; }
        public string vasPriceTagCode { get; set; }
        public string vasStatus { get; set; }
        /// <summary>
        /// A nullable bool, so an absent value is distinct from false.
        /// </summary>
        public bool? VASGreenEnergyEmbedded { get; set; }
    }

    public class Subscriber
    {
        public bool flag { get; set; }
        public string name { get; set; }
        public string lastName { get; set; }
        public string fiscalCode { get; set; }
    }

    public class Sdd
    {
        public string iban { get; set; }
        public Subscriber subscriber { get; set; }
    }

    public class Ccr
    {
        public string tokenPayment { get; set; }
        public string pan { get; set; }
        public string brand { get; set; }
        public string panExpireDate { get; set; }
        public string nameHolder { get; set; }
        public string lastNameHolder { get; set; }
    }

    /// <summary>
    /// Several shipping and billing members are typed object, so they take any value kind. sdd and
    /// ccr are separate nested objects, and either may be null.
    /// </summary>
    public class InfoPaymentMethod
    {
        public string shippingMethod { get; set; }
        public string shippingAddress { get; set; }
        public string shippingCity { get; set; }
        public string shippingZip { get; set; }
        public string shippingProvince { get; set; }
        public object shippingFlatNumber { get; set; }
        public string shippingHouseNumber { get; set; }
        public object shippingStaircase { get; set; }
        public object shippingFloor { get; set; }
        public string shippingCountry { get; set; }
        public object invoiceType { get; set; }
        public object billingEmail { get; set; }
        public object assetSplitty { get; set; }
        public string billingProfileId { get; set; }
        public string billingType { get; set; }
        public Sdd sdd { get; set; }
        public Ccr ccr { get; set; }
    }

    public class InfoCadastral
    {
        /// <summary>
        /// declarationDate is a non-nullable DateTime, while validFrom and validTo are strings, so
        /// only declarationDate is held as a date.
        /// </summary>
        public DateTime declarationDate { get; set; }
        public string validFrom { get; set; }
        public string validTo { get; set; }
        public string cadastralCode { get; set; }
        public string sheet { get; set; }
        public string subordinate { get; set; }
        public string parcel { get; set; }
        public string parcelType { get; set; }
        public string parcelExtension { get; set; }
        public string propertyUsage { get; set; }
        public string holderStatus { get; set; }
        public string urbanSection { get; set; }
        public string cadastralCity { get; set; }
        public string cadastralProvince { get; set; }
        public string buildingType { get; set; }
        public string cadastralEnrollmentLvl { get; set; }
    }
}
