/*
 * Page where a user switches how bills for one supply point are delivered, either by email or by
 * post to a postal address. The constructor fills the form from the current user and the chosen
 * supply, then checks the radio button that matches the starting mode. Radio changes and entry
 * edits decide the delivery code and whether the save button is active. Save slides up a
 * confirmation popup. GoToPinPage packs the form into a change request and pushes the OTP page
 * with it.
 */
using System;
using System.Text.RegularExpressions;
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages.ProfilePages.SettingsPages;
using static CalbeVio.FenrelioApiService.Requests.ServiceRequest_ChangeSendingMode;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static CalbeVio.FenrelioApiService.Requests.ServiceRequest_ChangeSendingMode.RequestJsonChangeSendingMode;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeSendingDataPage : BaseContentPage
    {
        /// <summary>
        /// Supply whose address pre-fills the form and whose identifiers, commodity type, country
        /// and billing profile go into the request.
        /// </summary>
        public InfoPunto selectedSupply;
        public bool isOnline = true;
        /// <summary>
        /// Stays true until setupUI finishes, so the radio events raised while the form is filled
        /// do not restyle the save button.
        /// </summary>
        public bool isFirstAccess = true;
        /// <summary>
        /// Delivery code sent in the request: "PST" for paper, "EML" for online, set only by
        /// RadioButton_CheckedChanged.
        /// </summary>
        public string selectedMethod;

        public PaymentsAndBillsViewModel viewModel = new PaymentsAndBillsViewModel();
        public RequestJsonChangeSendingMode requestChangeSendingMode = new RequestJsonChangeSendingMode();

        /// <summary>
        /// BindingContext is set before InitializeComponent, and setupUI runs after it because it
        /// writes to the named controls. isOnline is assigned before setupUI because setupUI reads
        /// it to choose the radio.
        /// </summary>
        public ChangeSendingDataPage(bool isOnline, InfoPunto SelectedSupply)
        {
            selectedSupply = SelectedSupply;

            BindingContext = viewModel;
            InitializeComponent();

            this.isOnline = isOnline;

            setupUI();

            Utilities.TraceAnalyticsPage("page_CHANGESENDINDDATA");
        }

        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Each entry starts from the current data, so a user who keeps the same address only has
        /// to switch the mode.
        /// </summary>
        void setupUI()
        {
            entryEmail.Text = viewModel.CurrentUser.Email;
            entryAddress.Text = selectedSupply.supplyAddress;
            entryCivic.Text = selectedSupply.supplyCivic;
            entryZipCode.Text = selectedSupply.supplyCap;
            entryInternal.Text = selectedSupply.supplyFlatNumber;
            entryLadder.Text = selectedSupply.supplyStaircase;
            entryFloor.Text = selectedSupply.supplyFloor;
            entryProvince.Text = selectedSupply.supplyProvince;
            entryMunicipality.Text = selectedSupply.supplyCity;
            entryLadder.Text = selectedSupply.supplyStaircase;

            // Where this changes the check state, RadioButton_CheckedChanged runs while
            // isFirstAccess is still true. It sets selectedMethod and the visible section but
            // leaves the save button alone.
            if (isOnline)
            {
                RadioButtonOnlineBill.IsChecked = true;
            }
            else
            {
                RadioButtonPaperBill.IsChecked = true;
            }

            isFirstAccess = false;
        }

        /// <summary>
        /// The frame slides down 1000 units over 500 ms before the overlay is hidden, so the slide
        /// stays visible.
        /// </summary>
        async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;

        }

        /// <summary>
        /// Shows the overlay first, then slides the frame back to its resting position.
        /// </summary>
        async void saveButton_Clicked(object sender, EventArgs e)
        {
            OverlayDigitalSignature.IsVisible = true;
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500);
        }

        async void GoToPinPage(object sender, EventArgs e)
        {
            // The request carries a list with this single supply point. A null asset id is sent as
            // an empty string.
            PointSupply point_Supply = new PointSupply(); 
            point_Supply.podPdr = selectedSupply.podPdr;
            point_Supply.assetId = selectedSupply.id ?? "";

            var points_supply = new System.Collections.Generic.List<PointSupply>();
            points_supply.Add(point_Supply);

            requestChangeSendingMode.points = points_supply;
            requestChangeSendingMode.commodityType = selectedSupply.commodityType;
            requestChangeSendingMode.applicantEmail = entryEmail.GetEntryText();
            requestChangeSendingMode.shippingMethod = selectedMethod;
            requestChangeSendingMode.shippingAddress = entryAddress.GetEntryText();
            requestChangeSendingMode.shippingCity = entryMunicipality.GetEntryText();
            // Country comes from the supply, not from the form, because the page has no country
            // entry.
            requestChangeSendingMode.shippingCountry = selectedSupply.supplyNation;
            requestChangeSendingMode.shippingFlatNumber = entryInternal.GetEntryText();
            requestChangeSendingMode.shippingFloor = entryFloor.GetEntryText();
            requestChangeSendingMode.shippingHouseNumber = entryCivic.GetEntryText();
            requestChangeSendingMode.shippingProvince = entryProvince.GetEntryText();
            requestChangeSendingMode.shippingStaircase = entryLadder.GetEntryText();
            requestChangeSendingMode.shippingZip = entryZipCode.GetEntryText();
            requestChangeSendingMode.billingProfileId = selectedSupply.infoPaymentMethod.billingProfileId;
            requestChangeSendingMode.changedObject = "BillingProfile";
            requestChangeSendingMode.changedDataType = "InvoiceShipping";

            // The filled request is passed to the OTP page, and this page makes no network call
            // itself.
            OTPChangeBillSendingModePage otpChangeBillSendingModePage = new ProfilePages.SettingsPages.OTPChangeBillSendingModePage(requestChangeSendingMode);

            await Navigation.PushAsync(otpChangeBillSendingModePage);
        }

        /// <summary>
        /// Online mode needs only a valid email. Paper mode needs address, province, municipality,
        /// house number and zip code to be non-empty, while flat, floor and staircase are optional.
        /// For example, paper mode with zip "" leaves the button gray and disabled.
        /// </summary>
        public void EnableSaveButton(object sender, EventArgs e)
        {

            var address = entryAddress.GetEntryText();
            var province = entryProvince.GetEntryText();
            var municipality = entryMunicipality.GetEntryText();
            var civic = entryCivic.GetEntryText();
            var zipCode = entryZipCode.GetEntryText();
            var email = entryEmail.GetEntryText();

            if(!isFirstAccess)
            {
                if (isOnline) 
                { 
                    // The Length check is redundant with checkEmail, which also rejects blank
                    // text.
                    if (email.Length > 0 && checkEmail())
                    {
                        saveButton.IsEnabled = true;
                        saveButton.Style = (Style)Application.Current.Resources["GradientButton"];
                        return;
                    }
                    else
                    {
                        saveButton.IsEnabled = false;
                        saveButton.Style = (Style)Application.Current.Resources["GrayButton"];
                        return;

                    }
                }
                // Reached only in paper mode, because the online branch always returns.
                if (address.Length > 0 && province.Length > 0 && municipality.Length > 0 && civic.Length > 0 && zipCode.Length > 0)
                {
                    saveButton.IsEnabled = true;
                    saveButton.Style = (Style)Application.Current.Resources["GradientButton"];
                    return;
                }
                else
                {
                    saveButton.IsEnabled = false;
                    saveButton.Style = (Style)Application.Current.Resources["GrayButton"];
                    return;

                }


            }        
        }

        /// <summary>
        /// Reads the entry again and does not use the caller's value. Blank text is rejected before
        /// the regex runs.
        /// </summary>
        private bool checkEmail()
        {
            Regex pattern = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
            var email2 = entryEmail.GetEntryText();
            
            if (string.IsNullOrWhiteSpace(email2))
            {                
                return false;              
            }
            else
            {             
                var found = pattern.IsMatch(email2);
                if (found)
                {
                    return true;                    
                }
                else
                {
                    return false;                    
                }
            }          
        }

        void RadioButton_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            // The radio's Value is compared with the translated label text, so a value matching
            // neither label changes nothing before the save check.
            var value = ((RadioButton)sender).Value;
            if (value == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_ChangeSendingMode_ChangeSendingData_PaperBill"))
            {
                isOnline = false;
                stackOnlineBill.IsVisible = false;
                stackPaperBill.IsVisible = true;
                selectedMethod = "PST";

            }
            else if (value == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_ChangeSendingMode_ChangeSendingData_OnlineBill"))
            {
                isOnline = true;
                stackOnlineBill.IsVisible = true;
                stackPaperBill.IsVisible = false;
                selectedMethod = "EML";
            }

            // Rechecks the save button, because switching mode changes which fields are required.
            EnableSaveButton(sender, e);

        }

        /// <summary>
        /// Lets a tap on a label area select the matching radio. Any parameter other than the paper
        /// label selects online, and setting IsChecked then goes through
        /// RadioButton_CheckedChanged.
        /// </summary>
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            if (((TappedEventArgs)e).Parameter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_ChangeSendingMode_ChangeSendingData_PaperBill"))
            {
                RadioButtonPaperBill.IsChecked = true;
            }
            else
            {
                RadioButtonOnlineBill.IsChecked = true;
            }
        }
    }
}
