/*
 * Holds the profile screen's state, built from SavedEntityInstance: the current user, privacy
 * flags from the Web0060 response, promotion lists and address lists. The constructor reads the
 * user and privacy info, then getAddressesPDR builds display strings and expired bills for ACTIVE
 * supplies, and checkAfterthroughtSupplies keeps supplies created within the last 14 days. Lookup
 * helpers turn a selected display string back into a pod/pdr code with getPodPDR. They then
 * resolve that code to a commodity type, asset id, serial number or InfoPunto. Three consent flags
 * feed IsActivationButtonEnabled, and each setter re-announces it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalbeVio.Helpers;
using CalbeVio.Models;
using System.Net.Http;
using CalbeVio.FenrelioApiService;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService.Requests;
using Newtonsoft.Json;
using System.Dynamic;
using Newtonsoft.Json.Linq;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Model;

namespace CalbeVio.ViewModels
{
    public class ProfileViewModel : CalbeVio.ViewModel.BaseViewModel
    {
        PromotionView promo;
        List<Promotion> promotions;
        List<Promotion> activePromotions;
        List<PromotionView> activePromotionsView;
        List<Promotion> myPromotions;
        List<PromotionView> myPromotionsView;
        /// <summary>
        /// The field is public, so writing it directly, as getSerialPDR does, bypasses the
        /// notification that SerialPDR raises.
        /// </summary>
        public string serialPDR;

        User currentUser;

        InfoPrivacy privacyFlag;
        InfoPunto selectedSupply;
        bool isLegalTextBoxVisible;
        bool isPrivacyAccepted;
        bool isTermsAndConditionsAccepted;
        bool isAddendumAccepted;

        public PromotionView Promo
        {
            set
            {
                SetPropertyChanged(ref promo, value);
            }
            get
            {
                return promo;
            }
        }

        public List<Promotion> Promotions
        {
            set
            {
                SetPropertyChanged(ref promotions, value);
            }
            get
            {
                return promotions;
            }
        }

        public List<Promotion> ActivePromotions
        {
            set
            {
                SetPropertyChanged(ref activePromotions, value);
            }
            get
            {
                return activePromotions;
            }
        }

        public List<PromotionView> ActivePromotionsView
        {
            set
            {
                SetPropertyChanged(ref activePromotionsView, value);
            }
            get
            {
                return activePromotionsView;
            }
        }
        public List<Promotion> MyPromotions
        {
            set
            {
                SetPropertyChanged(ref myPromotions, value);
            }
            get
            {
                return myPromotions;
            }
        }
        public List<PromotionView> MyPromotionsView
        {
            set
            {
                SetPropertyChanged(ref myPromotionsView, value);
            }
            get
            {
                return myPromotionsView;
            }
        }

        public User CurrentUser
        {
            set
            {
                SetPropertyChanged(ref currentUser, value);
            }
            get
            {
                return currentUser;
            }
        }

        List<Address> personalActivedAddress = new List<Address>();
        public List<Address> PersonalActivedAddress
        {
            set
            {
                SetPropertyChanged(ref personalActivedAddress, value);
            }
            get
            {
                return personalActivedAddress;
            }
        }

        public string SerialPDR
        {
            set
            {
                SetPropertyChanged(ref serialPDR, value);
            }
            get
            {
                return serialPDR;
            }
        }


        public InfoPrivacy PrivacyFlag
        {
            set
            {
                SetPropertyChanged(ref privacyFlag, value);
            }
            get
            {
                return privacyFlag;
            }
        }

        /// <summary>
        /// Recomputed on every read from SavedEntityInstance.CMSVas, leaving out the single entry
        /// with that exact name.
        /// </summary>
        public List<CMS_Vas> listVAS
        {
            get
            {
                return SavedEntityInstance.CMSVas.Where(item => item.name != "Fenrelio00051").ToList();
            }
        }

        List<CMS_Vas> listAvailableVAS = new List<CMS_Vas>();
        public List<CMS_Vas> ListAvailableVAS
        {
            set
            {
                SetPropertyChanged(ref listAvailableVAS, value);
            }
            get
            {
                return listAvailableVAS;
            }
        }

        /// <summary>
        /// A VAS is kept when its type matches a commodity in the first Web0060 responseJson entry.
        /// Gas and Dual need a GAS supply; Ele and Dual need an ELE supply. Example: a user with
        /// only ELE supplies drops a "Gas" item but keeps "Ele" and "Dual".
        /// </summary>
        public List<CMS_Vas> CalculateAvailableVAS()
        {
            List<CMS_Vas> listFenrelioVAS = new List<CMS_Vas>();

            foreach (CMS_Vas item in listVAS)
            {
                // If data is null, the null-conditional chain yields a null Count, and null > 0 is
                // false, so both flags become false and nothing is added. The flags do not depend
                // on the loop item.
                bool isEle = SavedEntityInstance.FenrelioAPIResponse.Web0060_Response.data?.responseJson[0].infoType.supply.Where(x => x.infoPunto.commodityType == "ELE").ToList().Count > 0 ? true : false;
                bool isGas = SavedEntityInstance.FenrelioAPIResponse.Web0060_Response.data?.responseJson[0].infoType.supply.Where(x => x.infoPunto.commodityType == "GAS").ToList().Count > 0 ? true : false;

                if (item.VasType == "Gas" || item.VasType == "Dual")
                {
                    // The Contains check stops a Dual item from being added twice when both GAS
                    // and ELE supplies exist.
                    if (isGas && !listFenrelioVAS.Contains(item))
                    {
                        listFenrelioVAS.Add(item);
                    }
                }

                if (item.VasType == "Ele" || item.VasType == "Dual")
                {
                    if (isEle && !listFenrelioVAS.Contains(item))
                    {
                        listFenrelioVAS.Add(item);
                    }
                }
            }

            return listFenrelioVAS;
        }

        public InfoPunto SelectedSupply
        {
            set
            {
                SetPropertyChanged(ref selectedSupply, value);
            }
            get
            {
                return selectedSupply;
            }
        }

        public List<string> listStringAddresses = new List<string>();
        public List<string> listAddressesPDR = new List<string>();

        public List<string> listAddressPDRGas = new List<string>();
        public List<string> listAddressPODLight = new List<string>();

        public List<Data0055> listExpiredBill = new List<Data0055>();

        public List<InfoPunto> listAfterThroughtSupplies = new List<InfoPunto>();

        /// <summary>
        /// Backing fields are assigned directly here, so no change notification is raised during
        /// construction.
        /// </summary>
        public ProfileViewModel()
        {
            currentUser = SavedEntityInstance.CurrentUserStatic;
            // When there is no Web0060 response, privacyFlag stays null. Otherwise data and
            // responseJson[0] must be present.
            if (SavedEntityInstance.FenrelioAPIResponse.Web0060_Response != null)
            {
                privacyFlag = SavedEntityInstance.FenrelioAPIResponse.Web0060_Response.data.responseJson[0].infoType.profile.infoPrivacy;
            }

            // Both helpers append to field lists that start empty, so this order fills each list
            // exactly once.
            getAddressesPDR();
            checkAfterthroughtSupplies();
        }
        public void getAddressesPDR()
        {
            List<Address> addressSupplies = SavedEntityInstance.CurrentUserStatic.Addresses;

            // Stores the same list object the static user holds, not a copy.
            personalActivedAddress = addressSupplies;

            foreach (Address item in addressSupplies)
            {
                if (item.GasSupply.id != null && item.GasSupply.realStatus == "ACTIVE")
                {
                    // The trailing "/  PDR code" segment is what getPodPDR later parses. Example:
                    // "Main St, 5 - Town AB - 12345 /  PDR X1" is added to both the combined list
                    // and the gas list.
                    string addressItem = item.Street + ", " + item.Number + " - " + item.City + " " + item.Province + " - " + item.ZipCode + " /  PDR " + item.GasSupply.podPdr;
                    listAddressesPDR.Add(addressItem);
                    listAddressPDRGas.Add(addressItem);

                    // Expired bills are gathered only from ACTIVE supplies, unlike the address
                    // strings below.
                    if (item.GasSupply.GasExpiredBill != null && item.GasSupply.GasExpiredBill.Count > 0)
                    {
                        listExpiredBill.AddRange(item.GasSupply.GasExpiredBill);
                    }
                }

                if (item.LightSupply.id != null && item.LightSupply.realStatus == "ACTIVE")
                {
                    string addressItem = item.Street + ", " + item.Number + " - " + item.City + " " + item.Province + " - " + item.ZipCode + " /  POD " + item.LightSupply.podPdr;
                    listAddressesPDR.Add(addressItem);
                    listAddressPODLight.Add(addressItem);

                    if (item.LightSupply.LightExpiredBill != null && item.LightSupply.LightExpiredBill.Count > 0)
                    {
                        listExpiredBill.AddRange(item.LightSupply.LightExpiredBill);
                    }

                }

                // This is added for every address whatever its supplies' status.
                // listStringAddresses therefore has one entry per address, while listAddressesPDR
                // has zero to two.
                string completeAddress = item.Street + " - " + item.Number + " - " + item.City + " - " + item.Province + " - " + item.ZipCode;
                listStringAddresses.Add(completeAddress);
            }
        }

        /// <summary>
        /// Searches gas supplies only and returns the first match's flag; false when no gas supply
        /// has that code.
        /// </summary>
        public bool checkIsResidentStatus(string podPdr)
        {

            foreach (Address item in SavedEntityInstance.CurrentUserStatic.Addresses)
            {
                if (item.GasSupply.id != null && item.GasSupply.podPdr == podPdr)
                {

                    return item.GasSupply.isResidentAtSupply;
                }
            }

            return false;
        }

        /// <summary>
        /// TimeSpan.Days truncates to whole days. A supply created 14 days and 23 hours ago gives
        /// 14 and is kept; at 15 days it is not. A createdDate in the future gives a negative value
        /// and is kept.
        /// </summary>
        public void checkAfterthroughtSupplies()
        {

            foreach (Address item in SavedEntityInstance.CurrentUserStatic.Addresses)
            {
                if (item.GasSupply.id != null)
                {
                    int daysDif = (DateTime.Now - item.GasSupply.createdDate).Days;

                    if (daysDif <= 14)
                    {
                        listAfterThroughtSupplies.Add(item.GasSupply);
                    }
                }

                if (item.LightSupply.id != null)
                {
                    int daysDif = (DateTime.Now - item.LightSupply.createdDate).Days;

                    if (daysDif <= 14)
                    {
                        listAfterThroughtSupplies.Add(item.LightSupply);
                    }
                }
            }
        }



        /// <summary>
        /// Only gas supplies are searched, and the last match wins. With no match, serialPDR keeps
        /// its earlier value.
        /// </summary>
        public void getSerialPDR(string pdr)
        {
            foreach (Address item in SavedEntityInstance.CurrentUserStatic.Addresses)
            {
                if (item.GasSupply.id != null && item.GasSupply.podPdr == pdr)
                {
                    serialPDR = item.GasSupply.serialNumber;
                }
            }
        }
        /// <summary>
        /// Within one address the gas supply is checked first, and the light supply only when gas
        /// does not match. The first match across addresses is returned, or "" if there is none.
        /// </summary>
        public string getCommodityType(string podPDR)
        {

            foreach (Address item in SavedEntityInstance.CurrentUserStatic.Addresses)
            {
                if (item.GasSupply != null && item.GasSupply.podPdr == podPDR)
                {
                    return item.GasSupply.commodityType;
                }
                else if (item.LightSupply != null && item.LightSupply.podPdr == podPDR)
                {
                    return item.LightSupply.commodityType;
                }
            }

            return "";
        }

        /// <summary>
        /// Uses the same first-match order as getCommodityType and returns the supply's id, or ""
        /// when no supply matches.
        /// </summary>
        public string getAssetID(string podPDR)
        {

            foreach (Address item in SavedEntityInstance.CurrentUserStatic.Addresses)
            {
                if (item.GasSupply != null && item.GasSupply.podPdr == podPDR)
                {
                    return item.GasSupply.id;
                }
                else if (item.LightSupply != null && item.LightSupply.podPdr == podPDR)
                {
                    return item.LightSupply.id;

                }
            }

            return "";
        }

        /// <summary>
        /// Reverses the display format built in getAddressesPDR: it takes the text after the last
        /// '/', removes the label and trims. Example: "... /  POD ABC" gives "  POD ABC", then "
        /// ABC", then "ABC". Null or empty input returns null.
        /// </summary>
        public string getPodPDR(string itemSelected)
        {
            if (itemSelected == null || itemSelected == "")
            {
                return null;
            }

            if (itemSelected.Contains("PDR"))
            {
                return itemSelected.Split('/').LastOrDefault()?.Replace("PDR", "").Trim();
            }
            else
            {
                return itemSelected.Split('/').LastOrDefault()?.Replace("POD", "").Trim();
            }

        }

        /// <summary>
        /// The loop does not stop at a match, so the last matching supply wins, with light over gas
        /// in the same address. With no match, SelectedSupply is left unchanged. Assignment goes
        /// through the property, so the view is notified.
        /// </summary>
        public void getSelectedSupply(string podPDR)
        {
            foreach (Address item in SavedEntityInstance.CurrentUserStatic.Addresses)
            {
                if (item.GasSupply != null && item.GasSupply.podPdr == podPDR)
                {
                    SelectedSupply = item.GasSupply;
                }

                if (item.LightSupply != null && item.LightSupply.podPdr == podPDR)
                {
                    SelectedSupply = item.LightSupply;
                }
            }

        }

        public bool IsLegalTextBoxVisible
        {
            set
            {
                SetPropertyChanged(ref isLegalTextBoxVisible, value);
            }
            get
            {
                return isLegalTextBoxVisible;
            }
        }

        /// <summary>
        /// IsActivationButtonEnabled is computed and has no setter, so each consent setter must
        /// raise its change as well.
        /// </summary>
        public bool IsPrivacyAccepted
        {
            set
            {
                SetPropertyChanged(ref isPrivacyAccepted, value);
                SetPropertyChanged(nameof(IsActivationButtonEnabled));
            }
            get
            {
                return isPrivacyAccepted;
            }
        }


        public bool IsTermsAndConditionsAccepted
        {
            set
            {
                SetPropertyChanged(ref isTermsAndConditionsAccepted, value);
                SetPropertyChanged(nameof(IsActivationButtonEnabled));
            }
            get
            {
                return isTermsAndConditionsAccepted;
            }
        }

        public bool IsAddendumAccepted
        {
            set
            {
                SetPropertyChanged(ref isAddendumAccepted, value);
                SetPropertyChanged(nameof(IsActivationButtonEnabled));
            }
            get
            {
                return isAddendumAccepted;
            }
        }

        /// <summary>
        /// True only when all three consents are accepted.
        /// </summary>
        public bool IsActivationButtonEnabled
        {
            get
            {
                return IsPrivacyAccepted && IsTermsAndConditionsAccepted && IsAddendumAccepted;
            }
        }
    }
}
