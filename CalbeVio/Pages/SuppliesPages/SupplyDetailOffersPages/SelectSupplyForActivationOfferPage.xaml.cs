/*
 * Lists the current user's active supplies that don't already have this offer, lets the user pick
 * one, then moves on to a page chosen by the offer's name. The constructor stores the offer and
 * the list of supplies that already have it before building the list, because the filter reads
 * both. A radio-button change or a row tap stores the choice in cellSupplySelected. The continue
 * and pin handlers read that choice to build the InfoPunto they pass to the next page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Model;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Utility;
using CalbeVio.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectSupplyForActivationOfferPage : BaseContentPage
    {
        /// <summary>
        /// Set as BindingContext before InitializeComponent, so the XAML bindings resolve against
        /// it from the start.
        /// </summary>
        BaseViewModel ViewModel = new BaseViewModel();
        /// <summary>
        /// Supplies whose idSupply appears here are left out of the picker.
        /// </summary>
        private List<StatusOfferSupply> listSupplyThisOfferActived;
        /// <summary>
        /// Null until the user picks a supply; the energy-meter branch and GotoPinPage do nothing
        /// while it is null.
        /// </summary>
        private CellListSupply cellSupplySelected;
        private CMS_Vas _vas;

        public SelectSupplyForActivationOfferPage(CMS_Vas vas, List<StatusOfferSupply> listSupplyThisOfferActived)
        {
            // Both fields must be set before getListSupplies runs, because its filters read them.
            this.listSupplyThisOfferActived = listSupplyThisOfferActived;
            _vas = vas;
            BindingContext = ViewModel;
            InitializeComponent();
            var cellSupplyList = getListSupplies();
            listSupply.ItemsSource = cellSupplyList;
                
            CalbeVio.Utility.Utilities.TraceAnalyticsPage("page_SELECTSUPPLYFORACTIVATIONOFFER", null);
        }

        private async void backButton(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // The first check switches the continue button to the GradientButton style to show
            // that a choice exists; nothing switches it back.
            continueButton.Style = (Style)Application.Current.Resources["GradientButton"];
            // The radio button's Value holds the bound CellListSupply, so this cast fails if it is
            // bound to another type.
            var dobjInner = (CellListSupply)((RadioButton)sender).Value;
            cellSupplySelected = dobjInner;
        }

        private void continueButton_Tapped(object sender, EventArgs e)
        {
            // This branch ignores the selected supply: it builds an AddVas request from the
            // offer's own fields and hands it to ChooseImplantPage.
            if (this._vas.name == "Fenrelio00051")
            {
                RequestJsonActiveDeactiveOffer offerSetUp = new RequestJsonActiveDeactiveOffer();
                offerSetUp.vasCode = _vas.name;
                offerSetUp.process = "AddVas";
                offerSetUp.vasName = _vas.VasSubtitle;
                offerSetUp.vasPriceTagCode = _vas.VasPrice;
                ChooseImplantPage imp = new ChooseImplantPage(_vas, offerSetUp);
                Navigation.PushAsync(imp);
            }
            else if (this._vas.name == FenrelioApiConstants.VasEnergyMeter)
            {
                if (cellSupplySelected != null)
                {
                    // The supply's address goes into statusAsset, and the two flags are passed as
                    // they stand.
                    var midoriInfoPage = new Midori.MidoriInfoPage(new InfoPunto { podPdr = cellSupplySelected.podPDR, id = cellSupplySelected.idSupply, statusAsset = cellSupplySelected.address, meterType = cellSupplySelected.meterType }, true, false);
                    Navigation.PushAsync(midoriInfoPage);
                }
            }
            else
            {
                // Any other offer shows the info popup instead of navigating.
                ShowInfoModal();
            }
        }
        private void GotoPinPage(object sender, EventArgs e)
        {
            if (cellSupplySelected != null)
            {
                // Utilities.GetOfferPageByVasType picks the target page from the offer.
                Navigation.PushAsync(Utilities.GetOfferPageByVasType(_vas, new InfoPunto { podPdr = cellSupplySelected.podPDR, id = cellSupplySelected.idSupply, statusAsset = cellSupplySelected.address, meterType = cellSupplySelected.meterType }));
            }
               
        }
        private async void ShowInfoModal()
        {
            InfoOverlay.IsVisible = true;
            // The overlay is shown first, then the frame slides to its resting place over 500 ms.
            // HideInfoPopup runs the same steps in reverse, so the overlay stays up until the
            // frame has slid away.
            await FramePopUp.TranslateTo(0, 0, 500);
        }

        private async void HideInfoPopup(object sender, EventArgs e)
        {
            await FramePopUp.TranslateTo(0, 1000, 500);
            InfoOverlay.IsVisible = false;
        }

        public List<CellListSupply> getListSupplies()
        {
            List<CellListSupply> list = new List<CellListSupply>();
            // For each address, gas supplies are added before light supplies, so rows are grouped
            // by address.
            foreach (Address address in SavedEntityInstance.CurrentUserStatic.Addresses)
            {
                foreach (InfoPunto gasSupply in address.GasSupplies)
                {
                    // A gas supply is kept only if its id is set, the offer's VasType isn't "Ele",
                    // its realStatus is ACTIVE, and the offer isn't already active on it. For
                    // example, a "Gas" offer and an ACTIVE gas supply whose id isn't in the active
                    // list give one row.
                    if (gasSupply.id != null && _vas.VasType != "Ele" && gasSupply.realStatus == "ACTIVE"
                                             && !listSupplyThisOfferActived.Any(x => x.idSupply == gasSupply.id))
                    {
                        var gasSup = new CellListSupply();
                        gasSup.address = gasSupply.supplyAddress + " " + gasSupply.supplyCivic + ", " + gasSupply.supplyCity;
                        gasSup.icon = gasSupply.Icon;
                        gasSup.name = gasSupply.productName;
                        gasSup.idSupply = gasSupply.id;
                        gasSup.type = gasSupply.commodityType;
                        gasSup.podPDR = gasSupply.podPdr;
                        gasSup.isEnabled = true;
                        gasSup.icon = gasSupply.Icon;
                        list.Add(gasSup);
                    }
                }

                foreach (InfoPunto lightSupply in address.LightSupplies)
                {
                    if (lightSupply.id != null && _vas.VasType != "Gas" && lightSupply.realStatus == "ACTIVE"
                                               && !listSupplyThisOfferActived.Any(x => x.idSupply == lightSupply.id))
                    {
                        // For the energy-meter offer, a light supply whose meterType is empty is
                        // skipped even when it passes the filters above.
                        if (_vas.name == FenrelioApiConstants.VasEnergyMeter && lightSupply.meterType == "")
                        {
                            continue;
                        }
                        var lightSup = new CellListSupply();
                        lightSup.address = lightSupply.supplyAddress + " " + lightSupply.supplyCivic + ", " +
                                           lightSupply.supplyCity;
                        lightSup.name = lightSupply.productName;
                        lightSup.idSupply = lightSupply.id;
                        lightSup.type = lightSupply.commodityType;
                        lightSup.podPDR = lightSupply.podPdr;
                        lightSup.statusAsset = lightSupply.statusAsset;
                        lightSup.meterType = lightSupply.meterType;
                        lightSup.isEnabled = true;
                        lightSup.icon = lightSupply.Icon;
                        list.Add(lightSup);
                    }
                }
            }

            return list;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The tapped row's Parameter is cast to CellListSupply and marked checked, so a tap
            // selects the row just as its radio button does.
            var cellSupply = (CellListSupply) ((TappedEventArgs) e).Parameter;
            cellSupply.isChecked = true;
            this.cellSupplySelected = cellSupply;
        }
    }
}
