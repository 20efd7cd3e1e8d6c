/*
 * Shows one value-added offer and lists the user's supplies that carry it, each with its status.
 * The constructor keeps a JSON deep copy of the offer. settingUI then fills the labels and calls
 * getStatusOfferForAllSupply, which returns the per-supply status rows and, as a side effect,
 * fills the gas and light lists of supplies where the offer could still be activated. Those lists
 * decide whether the activation button and the no-supply alert are shown. Tapping a row rebuilds
 * the displayed offer from the copy and the cached Web0060 response, then opens a details pop-up.
 * From there, deactivation sends a RemoveVas request to the OTP page, while activation hands the
 * offer and the rows to the supply selection page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages.ProfilePages.SettingsPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Utilities = CalbeVio.Utility.Utilities;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferPage : BaseContentPage
    {
        /// <summary>
        /// The offer currently shown. Supply_Tapped replaces it with a per-supply copy, and
        /// confirmDeactiveClicked builds its request from whatever it holds at that moment.
        /// </summary>
        private CMS_Vas vas;
        /// <summary>
        /// Returns the current vas; any value assigned through the setter is discarded.
        /// </summary>
        public CMS_Vas Offer { get { return vas; } set { } }
        /// <summary>
        /// Snapshot taken in the constructor, so that each tap starts from the received offer
        /// rather than from the copy built by an earlier tap.
        /// </summary>
        private CMS_Vas initialVas;
        /// <summary>
        /// Also the page's BindingContext; it carries SelectedSupply and SelectedOffer, which the
        /// pop-ups read.
        /// </summary>
        MainViewModel homeViewModel = new MainViewModel();
        /// <summary>
        /// Evaluated when the page object is created, before the constructor body runs, so
        /// SavedEntityInstance.CMSStatus must already be loaded; it maps each supply's vasStatus
        /// code to a display title.
        /// </summary>
        List<CMS_Status> vasStatus = SavedEntityInstance.CMSStatus.Where(x => x.StatusType.Contains("VAS")).ToList();
        /// <summary>
        /// Filled only by getStatusOfferForAllSupply with active supplies where the offer is not
        /// yet active; an empty list hides the activation button.
        /// </summary>
        List<InfoPunto> listLighSupplies = new List<InfoPunto>();
        List<InfoPunto> listGasSupplies = new List<InfoPunto>();
        /// <summary>
        /// Assigned in settingUI from getStatusOfferForAllSupply and passed on unchanged to
        /// SelectSupplyForActivationOfferPage.
        /// </summary>
        List<StatusOfferSupply> listStatusOfferSupply;

        public OfferPage(CMS_Vas Vas)
        {
            vas = Vas;
            // A serialize-then-deserialize round trip, so later changes made through vas do not
            // reach this copy; only members Newtonsoft serializes survive it.
            initialVas = DeepClone(vas);

            BindingContext = homeViewModel;
            homeViewModel.IsBusy = false;

            InitializeComponent();
            // Must run after InitializeComponent, because it writes to the named XAML elements
            // that call creates.
            settingUI();

            CalbeVio.Utility.Utilities.TraceAnalyticsPage("page_OFFER");
        }

        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        void settingUI()
        {
            // Controllo id name=Fenrelio00050 per VAS costi di ripartizione così possiamo mostrare AlertCostSharing
            if (vas.name == "Fenrelio00050")
            {
                // For this offer the alert replaces the activation button; the checks below can
                // only hide the button again, never show it.
                AlertCostSharing.IsVisible = true;
                ActiveOfferButton.IsVisible = false;
                AlertCostSharing.setStatusAlert(
                    AlertTemplate.AlertStatus.Warning,
                    CalbeVio.Utility.Utilities.getCMSLink("SSO_CostSharing").Text);
                AlertCostSharing.Url = CalbeVio.Utility.Utilities.getCMSLink("SSO_CostSharing").Url;
            }

            Title.Text = vas.VasTitle;
            Subtitle.Text = vas.VasSubtitle;
            VasHTop.Text = vas.VasHTop;
            VasPTop.Text = vas.VasPTop;
            VasHBottom.Text = vas.VasHBottom;
            VasPBottom.Text = vas.VasPBottom;
            topImage.ResourceUrl = vas.VasBigImage_Url;
            BindableLayout.SetItemsSource(stackInfoBenefits, vas.VasPoints);
            // Uses the discounted currency text when it is non-empty, otherwise the normal one;
            // e.g. an empty discounted value and a VasPriceCurrency of "€5" give the translated
            // label + "€5" + VasPriceMonth_Text.
            ActiveOfferButton.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_ActiveFor") + (!String.IsNullOrEmpty(vas.VasDiscountedPriceCurrency) ? vas.VasDiscountedPriceCurrency : vas.VasPriceCurrency) + vas.VasPriceMonth_Text;
            
            //se l'utente non ha l'offerta attiva su nessuna fornitura, non puo accedere allo schermo PopUpDetailsSupply, di conseguenza non puo disattivarla
            // lo stato delle forniture con l'offerta attiva viene salvato in listStatusOfferSupply
            listStatusOfferSupply = getStatusOfferForAllSupply();

            // A Dual offer goes through both branches, so either type lacking an eligible supply
            // hides the button; the gas branch runs second and its alert visibility overrides the
            // light result.
            if (vas.VasType == "Ele" || vas.VasType == "Dual")
            {
                if (listLighSupplies.Count == 0)
                {
                    ActiveOfferButton.IsVisible = false;
                    // The alert shows only when no address has the offer active on its light
                    // supply; for the energy meter offer, an active included variant also counts
                    // as active.
                    AlertNoActiveSupply.IsVisible = !SavedEntityInstance.CurrentUserStatic.Addresses.Any(y => y.LightSupply.infoOffer.vas != null && y.LightSupply.infoOffer.vas.Any(x =>
                        x.vasStatus == "Active" && (x.vasCode == vas.name ||
                                                    (vas.name == CalbeVio.FenrelioApiService.FenrelioApiConstants.VasEnergyMeter &&
                                                     x.vasCode == CalbeVio.FenrelioApiService.FenrelioApiConstants.VasEnergyMeterIncluded))));
                    AlertNoActiveSupply.setStatusAlert(
                                                     AlertTemplate.AlertStatus.Alert,
                                                     TranslateHelper.GetTranslateByKey("Lbl_Offer_NotActiveSupplyAlert"));
                }
            }
            if (vas.VasType == "Gas" || vas.VasType == "Dual")
            {
                if (listGasSupplies.Count == 0)
                {
                    ActiveOfferButton.IsVisible = false;
                    // Same rule for gas supplies, matching the offer code only, without the energy
                    // meter variant.
                    AlertNoActiveSupply.IsVisible = !SavedEntityInstance.CurrentUserStatic.Addresses.Any(y => y.GasSupply.infoOffer.vas != null && y.GasSupply.infoOffer.vas.Any(x =>
                                                           x.vasStatus == "Active" && x.vasCode ==vas.name));
                    AlertNoActiveSupply.setStatusAlert(
                                                     AlertTemplate.AlertStatus.Alert,
                                                     TranslateHelper.GetTranslateByKey("Lbl_Offer_NotActiveSupplyAlert"));
                }
            }
            // Rows exist whenever any supply carries the offer in any status; with none, the whole
            // per-supply section is hidden.
            if(listStatusOfferSupply.Count > 0)
            {
                BindableLayout.SetItemsSource(stackSupplyWithVasStatus, listStatusOfferSupply);
            }
            else
            {
                stackForHomePage.IsVisible = false;
            }
        }

        private async void deactiveOffer(object sender, EventArgs e)
        {
            // ShowPopUpDeactiveOffer first slides the details pop-up away, then opens the
            // deactivation one.
            ShowPopUpDeactiveOffer();
        }

        //nasconde PopUp per la disattivazione dell'offerta 
        private async void HidePopupDeactiveOffer(object sender, EventArgs e)
        {
            // Slides the frame 1000 units down over 500 ms; the overlay is hidden only after the
            // animation completes.
            await FramePopUpDeactiveSupply.TranslateTo(0, 1000, 500);
            deactivePopUpSupplyOverlay.IsVisible = false;
        }

        //nasconde PopUp in cui sono riportati i dettagli della fornitura
        private async void HideInfoPopupDetailsSupply(object sender, EventArgs e)
        {
            await FramePopUpDetailsSupply.TranslateTo(0, 1000, 500);
            detailsSupplyOverlay.IsVisible = false;
        }

        //mostra PopUp in cui sono riportati i dettagli della fornitura e l'id della fornitura su cui è stata applicata l'offerta
        private async void ShowPopUpDetailsSupply(object sender, EventArgs e)
        {
            // The overlay becomes visible first so that the slide back to position 0 can be seen.
            detailsSupplyOverlay.IsVisible = true;
            await FramePopUpDetailsSupply.TranslateTo(0, 0, 500);
        }

        //mostra PopUp per la disattivazione dell'offerta 
        private async void ShowPopUpDeactiveOffer()
        {
            // Not awaited, so the closing slide of the details pop-up runs alongside the opening
            // of the deactivation pop-up.
            HideInfoPopupDetailsSupply(null, null);
            deactivePopUpSupplyOverlay.IsVisible = true;
            await FramePopUpDeactiveSupply.TranslateTo(0, 0, 500);
            
        }
        /*
         metodo che restituisce una lista di struct di StatusOfferSupply per ogni fornitura dell'utente
         in cui è presente lo stato dell'offerta, l'id della fornitura e il titolo del prodotto   
         */
        public List<StatusOfferSupply>getStatusOfferForAllSupply()
        {
            // A local list that shadows the field; the caller stores the returned value.
            List<StatusOfferSupply> listStatusOfferSupply = new List<StatusOfferSupply>();
            foreach (Address address in SavedEntityInstance.CurrentUserStatic.Addresses)
            {
                // Gas is handled before light, so for each address the gas rows come first in the
                // result.
                if(address.GasSupply != null)
                {
                    /* controlla che la fornitura sia attiva
                     * e che l'offerta non è stata attivata su quella fornitura
                     */
                    if (address.GasSupply.realStatus == "ACTIVE"
                        && address.GasSupply.infoOffer.vas != null
                        && !address.GasSupply.infoOffer.vas.Any(x => x.vasStatus == "Active" && x.vasCode == vas.name))
                    {
                        listGasSupplies.Add(address.GasSupply);
                    }
                    if(address.GasSupply.infoOffer.vas != null)
                    {
                        // Adds one row per matching vas entry in any status, not only "Active";
                        // the same code appearing twice yields two rows.
                        foreach (Va va in address.GasSupply.infoOffer.vas)
                        {
                            if (va.vasCode == vas.name)
                            {
                                StatusOfferSupply statusOfferSupply = new StatusOfferSupply();
                                statusOfferSupply.title = address.GasSupply.productName;
                                statusOfferSupply.address = address.GasSupply.supplyAddress + " " + address.GasSupply.supplyCivic + ", " + address.GasSupply.supplyCity;
                                // If several statuses share the code, the last one wins; if none
                                // matches, statusCode and statusTitle keep their default values.
                                foreach (CMS_Status status in vasStatus)
                                {
                                    if (status.StatusCode == va.vasStatus)
                                    {
                                        statusOfferSupply.statusCode = status.StatusCode;
                                        statusOfferSupply.statusTitle = status.StatusValue;
                                    }
                                }
                                statusOfferSupply.idSupply = address.GasSupply.id;
                                statusOfferSupply.podPDR = address.GasSupply.podPdr;
                                listStatusOfferSupply.Add(statusOfferSupply);
                            }
                        }
                    }
                }
                if(address.LightSupply != null)
                {
                    /* controlla che la fornitura sia attiva
                     * e che l'offerta non è stata attivata su quella fornitura
                     */
                    if (address.LightSupply.realStatus == "ACTIVE"
                        && address.LightSupply.infoOffer.vas != null
                        && !address.LightSupply.infoOffer.vas.Any(x => x.vasStatus == "Active" &&
                        (x.vasCode == vas.name ||
                        (vas.name == CalbeVio.FenrelioApiService.FenrelioApiConstants.VasEnergyMeter &&
                        x.vasCode == CalbeVio.FenrelioApiService.FenrelioApiConstants.VasEnergyMeterIncluded))))
                    {
                        listLighSupplies.Add(address.LightSupply);
                    }

                    if (address.LightSupply.infoOffer.vas != null)
                    {
                        foreach (Va va in address.LightSupply.infoOffer.vas)
                        {
                            // For the energy meter offer, entries with the included code are
                            // listed as well, so both variants appear as rows.
                            if (va.vasCode == vas.name || (vas.name == CalbeVio.FenrelioApiService.FenrelioApiConstants.VasEnergyMeter &&
                                                           va.vasCode == CalbeVio.FenrelioApiService.FenrelioApiConstants.VasEnergyMeterIncluded))
                            {
                                StatusOfferSupply statusOfferSupply = new StatusOfferSupply();
                                statusOfferSupply.title = address.LightSupply.productName;
                                statusOfferSupply.address = address.LightSupply.supplyAddress + " " + address.LightSupply.supplyCivic + ", " + address.LightSupply.supplyCity;
                                foreach (CMS_Status status in vasStatus)
                                {
                                    if (status.StatusCode == va.vasStatus)
                                    {
                                        statusOfferSupply.statusCode = status.StatusCode;
                                        statusOfferSupply.statusTitle = status.StatusValue;
                                    }
                                }
                                statusOfferSupply.idSupply = address.LightSupply.id;
                                statusOfferSupply.podPDR = address.LightSupply.podPdr;
                                listStatusOfferSupply.Add(statusOfferSupply);
                            }
                        }
                    }
                } 
            }

            return listStatusOfferSupply;
        }
        
        private void ActiveOfferButton_Clicked(object sender, EventArgs e)
        {
            // The rows passed on include supplies that already carry the offer, together with
            // their status.
            SelectSupplyForActivationOfferPage page = new SelectSupplyForActivationOfferPage(vas, listStatusOfferSupply);
            Navigation.PushAsync(page);
        }

        //al tap su una fornitura il parametro contentente lo stato dell'offerta e ID della fornitura viene salvato in una viewModel
        private void Supply_Tapped(object sender, EventArgs e)
        {
            // Undoes the replacement made by the previous tap, so the lookup below starts from the
            // constructor's snapshot.
            vas = initialVas;
            var tapped = (TappedEventArgs)e;
            homeViewModel.SelectedSupply = (StatusOfferSupply)tapped.Parameter;

            /* nel caso in cui sia stata cliccata una fornitura dove l'offerta è stata inclusa, devono essere stampati messaggi opportuni
            nel PopUpDetailsSupply e non deve essere mostrato il bottome della disattivazione*/
            Web0060Response responseWeb = SavedEntityInstance.FenrelioAPIResponse.Web0060_Response;
            bool isEnergyMeter = false;
            // Scans every response entry for the supply whose id matches the tapped row, then
            // checks that supply's vas entries against the offer using the same energy meter rule.
            foreach (var responseJson in responseWeb.data.responseJson)
            {
                foreach (var supply in responseJson.infoType.supply)
                {
                    if (supply.infoPunto.id == homeViewModel.SelectedSupply.idSupply)
                    {
                        foreach (var selectedVas in supply.infoPunto.infoOffer.vas)
                        {
                            if (vas.name == selectedVas.vasCode || ((vas.name == CalbeVio.FenrelioApiService.FenrelioApiConstants.VasEnergyMeter) && (selectedVas.vasCode == CalbeVio.FenrelioApiService.FenrelioApiConstants.VasEnergyMeterIncluded)))
                            {
                                // salvo i dati l'offerta nella viewmodel in modo da utilizzarli nel PopUpDetailsSupply
                                if(vas.VasStatus != "PENDING") {
                                    // A "PENDING" status already set on vas is kept; otherwise the
                                    // status of the matching entry is copied, and with several
                                    // matches the last one wins.
                                    vas.VasStatus = selectedVas.vasStatus;
                                }
                                // Marks the offer as included when the matching entry is active
                                // and is either Fenrelio00051 with VASGreenEnergyEmbedded set, or
                                // the included energy meter code carrying its included price tag.
                                if (selectedVas.vasStatus == "Active" && ((selectedVas.vasCode == "Fenrelio00051" && selectedVas.VASGreenEnergyEmbedded == true) || 
                                    (selectedVas.vasPriceTagCode ==  CalbeVio.FenrelioApiService.FenrelioApiConstants.VasEnergyMeterIncludedPriceTagCode
                                        && selectedVas.vasCode == CalbeVio.FenrelioApiService.FenrelioApiConstants.VasEnergyMeterIncluded)))
                                {
                                    isEnergyMeter = true;
                                }
                            }
                        }
                    }
                }
            }
            // Built field by field; any member not assigned here, such as VasPriceMonth_Text in
            // the non-included case, keeps its CMS_Vas default.
            CMS_Vas selectedOffer = new CMS_Vas();
            selectedOffer.name = vas.name;
            selectedOffer.slug = vas.slug;
            selectedOffer.lang = vas.lang;
            selectedOffer.VasType = vas.VasType;
            selectedOffer.VasPrice = vas.VasPrice;
            selectedOffer.VasPriceMonth = vas.VasPriceMonth;
            selectedOffer.VasPriceCurrency = vas.VasPriceCurrency;
            selectedOffer.VasDiscountedPriceCurrency = vas.VasDiscountedPriceCurrency;
            selectedOffer.VasGreenEmbedded = isEnergyMeter;
            selectedOffer.VasTitle = vas.VasTitle;
            selectedOffer.VasSubtitle = vas.VasSubtitle;
            selectedOffer.VasHTop = vas.VasHTop;
            selectedOffer.VasPTop = vas.VasPTop;
            selectedOffer.VasHBottom = vas.VasHBottom;
            selectedOffer.VasPBottom = vas.VasPBottom;
            selectedOffer.VasBigImage_Url = vas.VasBigImage_Url;
            selectedOffer.VasPBottom = vas.VasPBottom;
            selectedOffer.VasPoints = vas.VasPoints;
            // For an included offer, the price text becomes the fixed included label and both
            // monthly values are emptied, so the pop-up shows no monthly price.
            if (isEnergyMeter)
            {
                selectedOffer.VasPriceCurrency = "Incluso nell'offerta";
                selectedOffer.VasPriceMonth_Text = "";
                selectedOffer.VasPriceMonth = "";
            }
            // From here on vas refers to this copy, which is what confirmDeactiveClicked reads.
            vas = selectedOffer;
            
            homeViewModel.SelectedOffer = selectedOffer;
            // An included offer cannot be deactivated on its own, so the button is hidden for it.
            deactiveButton.IsVisible = !isEnergyMeter;
            
            ShowPopUpDetailsSupply(sender, e);
        }

        private void confirmDeactiveClicked(object sender, EventArgs e)
        {
            // Relies on homeViewModel.SelectedSupply, which is set only by Supply_Tapped, and on
            // vas as rebuilt by that tap.
            RequestJsonActiveDeactiveOffer requestJson = new RequestJsonActiveDeactiveOffer();
            // per la disattivazione dell'offerta il process è sempre "RemoveVas"
            requestJson.process = "RemoveVas";
            requestJson.podPdr = homeViewModel.SelectedSupply.podPDR;
            requestJson.assetId = homeViewModel.SelectedSupply.idSupply;
            requestJson.vasName = vas.VasSubtitle;
            requestJson.vasCode = vas.name;
            // The price tag code is taken from the VasPrice field of the offer.
            requestJson.vasPriceTagCode = vas.VasPrice;


            OfferOTPPage page = new OfferOTPPage(requestJson, true);
            Navigation.PushAsync(page);
        }

        public T DeepClone<T>(T instance)
        {
            // Produces an independent object graph by serializing to a JSON string and reading it
            // back as the same type.
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(instance));
        }

    }
}
