/*
 * Handles applying a promo code to one of the user's ACTIVE supplies. GetListSupplies fills
 * Supplies, and the view then sets SupplySelected and PromoCode. GetWeb0461DataAndCheckPromoCode
 * is the entry point. It first reads a promo counter; a KO answer with counter 3 yields a
 * max-promo error, and otherwise CheckPromoCode validates the code. A valid code then goes to
 * UsePromoCode, which sends the activation with the counter plus one. Any failing step fills
 * PopupErrorTitle and PopupErrorDescription and ends the chain with false. promoCounter carries
 * the first step's value to the last step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.ViewModel;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;

namespace CalbeVio.ViewModels
{
    public class PromoActivationViewModel : BaseViewModel
    {
        ObservableCollection<CellListSupply> supplies = new ObservableCollection<CellListSupply>();

        /// <summary>
        /// This is an auto-property with no notification, so IsSupplySelected is re-announced only
        /// when Supplies is replaced.
        /// </summary>
        public CellListSupply SupplySelected { get; set; }
        public ObservableCollection<CellListSupply> Supplies
        {
            get
            {
                return supplies;
            }
            set
            {
                SetPropertyChanged(ref supplies, value);
                SetPropertyChanged(nameof(IsSupplySelected));
            }
        }
        public bool IsSupplySelected { get { return SupplySelected != null; } }

        /// <summary>
        /// Set by int.TryParse in the first step and read by UsePromoCode. A failed parse leaves it
        /// 0.
        /// </summary>
        private int promoCounter;

        /// <summary>
        /// Builds one cell per ACTIVE gas or light supply, with the address as "street civic,
        /// city".
        /// </summary>
        public void GetListSupplies()
        {
            List<Address> addresses = SavedEntityInstance.CurrentUserStatic.Addresses;

            List<CellListSupply> items = new List<CellListSupply>();



            foreach (Address item in addresses)
            {

                if (item.GasSupply.id != null && item.GasSupply.realStatus == "ACTIVE")
                {
                    CellListSupply cell = new CellListSupply();


                    cell.address = item.GasSupply.supplyAddress + " " + item.GasSupply.supplyCivic + ", " + item.GasSupply.supplyCity;
                    cell.icon = item.GasSupply.Icon;
                    cell.name = item.GasSupply.productName;
                    cell.idSupply = item.GasSupply.id;
                    cell.type = item.GasSupply.commodityType;
                    cell.podPDR = item.GasSupply.podPdr;
                    cell.isEnabled = true;
                    cell.icon = item.GasSupply.Icon;

                    items.Add(cell);
                }
                if (item.LightSupply.id != null && item.LightSupply.realStatus == "ACTIVE")
                {
                    CellListSupply cell = new CellListSupply();


                    cell.address = item.LightSupply.supplyAddress + " " + item.LightSupply.supplyCivic + ", " + item.LightSupply.supplyCity;
                    cell.name = item.LightSupply.productName;
                    cell.idSupply = item.LightSupply.id;
                    cell.type = item.LightSupply.commodityType;
                    cell.podPDR = item.LightSupply.podPdr;
                    cell.isEnabled = true;
                    cell.icon = item.LightSupply.Icon;
                    cell.statusAsset = item.LightSupply.statusAsset;
                    cell.meterType = item.LightSupply.meterType;


                    items.Add(cell);
                }

                // Reassigned after every address, so it ends up holding all cells built so far.
                // With no addresses it is never reassigned and keeps its earlier content.
                Supplies = new ObservableCollection<CellListSupply>(items);
            }
        }

        private string promoCode = string.Empty;
        public string PromoCode
        {
            get
            {
                return promoCode;
            }
            set
            {
                SetPropertyChanged(ref promoCode, value);
                SetPropertyChanged(nameof(IsSendButtonEnabled));
            }
        }

        /// <summary>
        /// Any non-empty code enables sending, including one made only of spaces.
        /// </summary>
        public bool IsSendButtonEnabled
        {
            get
            {
                return !string.IsNullOrEmpty(promoCode);
            }
        }

        private string popupErrorTitle = string.Empty;
        public string PopupErrorTitle
        {
            get
            {
                return popupErrorTitle;
            }
            set
            {
                SetPropertyChanged(ref popupErrorTitle, value);
            }
        }

        private string popupErrorDescription = string.Empty;
        public string PopupErrorDescription
        {
            get
            {
                return popupErrorDescription;
            }
            set
            {
                SetPropertyChanged(ref popupErrorDescription, value);
            }
        }

        /// <summary>
        /// Sets IsBusy for the whole chain and clears it before returning on either branch. The
        /// request stamps today's UTC date as yyyyMMdd, together with the selected supply's id and
        /// pod.
        /// </summary>
        public async Task<bool> GetWeb0461DataAndCheckPromoCode()
        {
            IsBusy = true;

            bool res = false;

            using (FenrelioApiRestService api = new FenrelioApiRestService())
            {
                RequestJson0451 request = new RequestJson0451()
                {
                    accountId = SavedEntityInstance.Fenrelio_AccountId,
                    X_ID_FLUSSO = SupplySelected?.idSupply,
                    X_POD = SupplySelected?.podPDR,
                    X_DATA_PROMO = DateTime.UtcNow.ToString("yyyyMMdd")
                };

                // A null response leaves res false with no popup text set.
                Web0451Response web0451Response = await GetWeb0461Data(request);

                if (web0451Response != null)
                {
                    // NumberStyles.None accepts digits only, so a sign or surrounding spaces make
                    // the parse fail and leave the counter at 0.
                    int.TryParse(web0451Response.data.responseJson.Y_COUNTER, System.Globalization.NumberStyles.None, null, out promoCounter);

                    // Only a KO with a counter of exactly 3 stops the chain; any other answer goes
                    // on to validate the code.
                    if (web0451Response.data.responseJson.Y_ESITO == "KO" && promoCounter == 3)
                    {
                        DateTime? result = null;

                        if (web0451Response.data.responseJson.T_OPERAND.row != null)
                        {
                            // The row can arrive as a single object or as an array, parsed by
                            // Newtonsoft as JObject or JArray, so each shape is read separately.
                            if (web0451Response.data.responseJson.T_OPERAND.row.GetType() == typeof(Newtonsoft.Json.Linq.JObject))
                            {
                                RowOperand rowOperand = Newtonsoft.Json.JsonConvert.DeserializeObject<RowOperand>(web0451Response.data.responseJson.T_OPERAND.row.ToString());

                                // BIS must match this pattern exactly, with invariant-culture
                                // English day and month names, or ParseExact throws
                                // FormatException.
                                result = DateTime.ParseExact(rowOperand.BIS, "ddd MMM dd HH:mm:ss UTC yyyy", System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else if (web0451Response.data.responseJson.T_OPERAND.row.GetType() == typeof(Newtonsoft.Json.Linq.JArray))
                            {
                                List<RowOperand> rowOperand = Newtonsoft.Json.JsonConvert.DeserializeObject<List<RowOperand>>(web0451Response.data.responseJson.T_OPERAND.row.ToString());

                                // For several rows, the earliest BIS date is shown.
                                result = rowOperand.Select(x => DateTime.ParseExact(x.BIS, "ddd MMM dd HH:mm:ss UTC yyyy", System.Globalization.CultureInfo.InvariantCulture)).Min();
                            }
                        }

                        PopupErrorTitle = TranslateHelper.GetTranslateByKey("Lbl_PromoActivationCodePage_PopUpError_MaxPromo_Title");
                        // When row is null, result stays null and the placeholder is filled with
                        // an empty value.
                        PopupErrorDescription = string.Format(TranslateHelper.GetTranslateByKey("Lbl_PromoActivationCodePage_PopUpError_MaxPromo_Description"), result?.ToShortDateString());
                    }
                    else
                        res = await CheckPromoCode();
                }

                IsBusy = false;

                return res;
            }
        }

        /// <summary>
        /// Validates PromoCode for the selected supply, sending its commodity type as the single
        /// product code. A null or invalid result sets the invalid-code popup and returns false.
        /// </summary>
        public async Task<bool> CheckPromoCode()
        {
            bool res = false;
            CheckPromoCodeRequest request = new CheckPromoCodeRequest
            {
                accountId = SavedEntityInstance.Fenrelio_AccountId,
                podPdr = SupplySelected?.podPDR,
                onlyPostSales = true,//Always true
                code = PromoCode,
                productCodes = new List<string>
                {
                    SupplySelected?.type
                }
            };

            CheckPromoCodeResponse results = await CheckPromoCode(request);

            if (results != null && results.isValid)
            {
                res = await UsePromoCode(results.promoPartnerCode);
            }
            else
            {
                PopupErrorTitle = TranslateHelper.GetTranslateByKey("Lbl_PromoActivationCodePage_PopUpError_CodeInvalid_Title");
                PopupErrorDescription = TranslateHelper.GetTranslateByKey("Lbl_PromoActivationCodePage_PopUpError_CodeInvalid_Description");
            }

            return res;
        }

        /// <summary>
        /// Sends one more than the counter read earlier. Example: a counter of 2 goes out as 3.
        /// </summary>
        public async Task<bool> UsePromoCode(string promoPartnerCode)
        {
            bool res = false;

            RequestJson0450 request = new RequestJson0450
            {
                accountId = SavedEntityInstance.Fenrelio_AccountId,
                assetId = SupplySelected?.idSupply,
                company = "FENRELIO",
                podPdr = SupplySelected?.podPDR,
                process = "AddPromo",
                partnerCode = promoPartnerCode,
                promoCode = PromoCode,
                promoType = "brn",
                promoCounter = promoCounter + 1
            };

            Web0450Response response = await SendRequest450(request);

            // Success needs response code "900" and a description without the running-process
            // text; responseJson must have at least one entry. Anything else sets the not-allowed
            // popup.
            if (response != null && response.data.responseJson[0].code == "900" && !response.data.responseJson[0].description.Contains("Running process on this POD"))
            {
                res = true;
            }
            else
            {
                PopupErrorTitle = TranslateHelper.GetTranslateByKey("Lbl_PromoActivationCodePage_PopUpError_ActionNotAllowed_Title");
                PopupErrorDescription = TranslateHelper.GetTranslateByKey("Lbl_PromoActivationCodePage_PopUpError_ActionNotAllowed_Description");
            }

            return res;
        }
    }
}
