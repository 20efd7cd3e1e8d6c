/*
 * Declares request models that callers fill and send to the API, each deriving from
 * BaseBindingModel. Some expose public fields and others auto-properties, and both kinds are
 * public members. Non-nullable Guid, int and double members hold their defaults (Guid.Empty or 0)
 * until assigned, while nullable ones stay null, so required ids must be set explicitly. A second
 * namespace, CalbeVio.Services.Requests, holds the username and resources requests.
 */
using CalbeVio.Model;
using System;
using System.Collections.Generic;

namespace CalbeVio.Services
{
    public class ServiceRequest_GetCodeSMS : BaseBindingModel
    {
        public string phoneNumber { get; set; }
    }

    public class ServiceRequest_Device : BaseBindingModel
    {
        public string DeviceToken;
        public string OperatingSystem;
        /// <summary>
        /// Nullable, unlike the two string fields' value-type counterparts elsewhere, so a device
        /// entry can be built with no user id set.
        /// </summary>
        public Guid? UserId;
    }

    public class ServiceRequest_DeviceUnregister : BaseBindingModel
    {
        public string DeviceToken;
        public Guid? UserId;
    }

    public class ServiceRequest_UserPhone : BaseBindingModel
    {
        public string phone;
        public string lang;
        public string anonimousphone;
        public Guid? idcountry;
        /// <summary>
        /// The three Flag members are nullable timestamps rather than booleans; null means no date
        /// was set.
        /// </summary>
        public DateTime? FlagPersonalDataProtection;
        public DateTime? FlagTermsOfUse;
        public DateTime? FlagLicenseRestriction;
    }

    public class ServiceRequest_UserAnonimous : BaseBindingModel
    {
        public string anonimousphone;
        public string version;
        public string lang;
        public Guid? idcountry;
    }

    public class ServiceRequest_UserPhoneCode : BaseBindingModel
    {
        public string phone;
        public string code;
    }

    public class ServiceRequest_GetProductsByCountryAndLanguage : BaseBindingModel
    {
        public string filter;
        /// <summary>
        /// Both ids are non-nullable, so an unset one is Guid.Empty rather than null.
        /// </summary>
        public Guid idcountry;
        public Guid idlanguage;
    }

    public class ServiceRequest_GetProductLineProductsByCountryAndLanguage : BaseBindingModel
    {
        public Guid idproductline;
        public Guid idcountry;
        public Guid idlanguage;
    }

    public class ServiceRequest_ID : BaseBindingModel
    {
        public Guid ID;
    }

    public class ServiceRequest_Code : BaseBindingModel
    {
        public string code;
    }

    public class ServiceRequest_ReturnItem : BaseBindingModel
    {
        /// <summary>
        /// The list stays null until assigned; it is not initialized here.
        /// </summary>
        public List<Guid> IDs;
    }

    public class ServiceRequest_IDAndLanguage : BaseBindingModel
    {
        public Guid ID;
        public Guid IDLanguage;
    }

    public class ServiceRequest_NearlyStore : BaseBindingModel
    {
        public Guid idcountry;
        /// <summary>
        /// Coordinates are nullable decimals here, while ServiceRequest_UpdateAddressProfile uses
        /// non-nullable doubles that default to 0.
        /// </summary>
        public decimal? lat;
        public decimal? lon;
    }

    public class ServiceRequest_UpdateUserProfile : BaseBindingModel
    {
        public Guid id;
        public string firstName;
        public string sureName;
        public string eMail;
        public string address;
        public string addresszone;
        public Guid? idcountry;
        public Guid? idstoreskin;
        public Guid? idstorehair;
        public string fiscalcode;
    }

    public class ServiceRequest_UpdateAddressProfile : BaseBindingModel
    {
        public Guid iduser;
        public string Address;
        public string AddressNumber;
        public string AddressCap;
        public string AddressLocality;
        public string AddressProvince;
        public double lat;
        public double lon;
    }

    public class ServiceRequest_CreateUpdateOrder : BaseBindingModel
    {
        /// <summary>
        /// The only nullable id in this request; IdProduct, IdUser and IdCountry default to
        /// Guid.Empty and Quantity to 0 when unset.
        /// </summary>
        public Guid? IdOrder { get; set; }
        public Guid IdProduct { get; set; }
        public Guid IdUser { get; set; }
        public Guid IdCountry { get; set; }
        public int Quantity { get; set; }
    }

    public class ServiceRequest_DeleteOrderDetailInOrder : BaseBindingModel
    {
        public Guid IdOrder { get; set; }
        public Guid IdProduct { get; set; }
    }

    public class ServiceRequest_GetLastTemporaryOrder : BaseBindingModel
    {
        public Guid IdUser { get; set; }
        public Guid IdCountry { get; set; }
        public Guid IdLanguage { get; set; }
    }

    public class Request_Int : BaseBindingModel
    {
        public int intNumber;
    }

    public class Request_CategoryIds : BaseBindingModel
    {
        /// <summary>
        /// Stays null until a caller assigns a list.
        /// </summary>
        public List<Guid> idlist;
    }

    public class CMS_Version : BaseBindingModel
    {
        public int cv;
        public string token;
    }
}

namespace CalbeVio.Services.Requests
{
    public class ServiceRequest_Username : BaseBindingModel
    {
        public string username { get; set; }
    }

    /// <summary>
    /// Filled by RestService.GetAllResources with Settings.LastLogin, the platform tag and the app
    /// version string, then sent through ToJsonContent.
    /// </summary>
    public class ServiceRequest_Resources : BaseBindingModel
    {
        public string username { get; set; }
        public string device { get; set; }
        public string version { get; set; }
    }
}
