/*
 * Gates submission of a stored request behind an SMS one-time code. On creation the page masks the
 * user's phone number into its labels and starts sending a code through the view model, which
 * returns an operation id. On confirm, the digits typed into the pin group are verified against
 * that id; only a successful check sends the stored request, and its result decides between
 * navigating on, an error popup or a generic error. A shared attempts counter, reset by every
 * completed send, drives the wrong-code popup text.
 */
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalbeVio.Utility;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.PowerVoltageVariationPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPPowerVoltageVariationPage : BaseContentPage
    {
        /// <summary>
        /// Serves as the binding context and handles every service call, so IsBusy and removeLoader
        /// switch the same loader across all methods.
        /// </summary>
        ProfileViewModel profileViewModel = new ProfileViewModel();

        RequestJson0450 requestJson450;
        /// <summary>
        /// Filled by sendOTPAsync and passed to verification, so verifying before a send completes
        /// uses the empty string.
        /// </summary>
        string operatioID = "";

        int attempts = 3;

        /// <summary>
        /// The translated error text is split at '@' so the remaining attempts can be inserted
        /// between the two parts; with 3 attempts it reads part0 + "3" + part1.
        /// </summary>
        string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');
        public OTPPowerVoltageVariationPage(RequestJson0450 _requestJson0450)
        {
            //Indico il padre
            requestJson450 = _requestJson0450;

            this.BindingContext = profileViewModel;

            //Inizializzo i componenti della pagina
            InitializeComponent();

            settingUI();

            // Not awaited, so the constructor returns while the code is still being sent.
            sendOTPAsync();

            Utilities.TraceAnalyticsPage("page_OTPPOWERVOLTAGEVARIATION");
        }

        void settingUI()
        {
            string telephone = SavedEntityInstance.CurrentUserStatic.Telephone;

            // Requires a number of at least three characters; "ABCDEFGHIJ" becomes "ABC*****HIJ".
            string firstNumbers = telephone.Substring(0, 3);
            string lastNumbers = telephone.Substring(telephone.Length - 3);

            string telephoneHidden = firstNumbers + "*****" + lastNumbers;

            //Ristiluso Testo della label con il numero di telefono corretto
            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + telephoneHidden;

            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + telephoneHidden;
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }

        async Task sendOTPAsync()
        {
            //Lancio Gif caricamento
            profileViewModel.IsBusy = true;

            try
            {
                //Richiamo WebService per invio dei 4 numeri per riconoscimento
                SendOTPResponse sendOTPResponse = await profileViewModel.GetSendOTPResponse("");

                // Each completed send, including a resend, restores the full three tries, even
                // when the response carries no data.
                attempts = 3;

                if (sendOTPResponse?.data != null)
                {
                    operatioID = sendOTPResponse.data.operationId;
                }
                else
                {
                    Utilities.ShowGenericError(this);
                }
            }
            catch (Exception)
            {
                Utilities.ShowGenericError(this);
            }
            finally
            {
                // Runs on success, empty response or exception, so the loader started above is
                // always cleared.
                profileViewModel.removeLoader();
            }
        }

        async void confirmButton_Tapped(object sender, EventArgs e)
        {
            string otpCode = "";

            // The code is the cells' values joined in list order.
            foreach (var pinCellModel in pinGroup.ListPinCellModel)
            {
                otpCode += pinCellModel.CellValue;
            }


            //Lancio Gif caricamento
            profileViewModel.IsBusy = true;

            // Richiamo WebService per Controllo della OTP Ottenuta dall'utente
            var verifyOTPResponse = await profileViewModel.GetVerifyOTPResponse(otpCode, operatioID);

            // Only the exact status "OK" counts as a valid code; any other value goes to the
            // attempts branch.
            if (verifyOTPResponse.statusMessage == "OK")
            {
                Web0450Response response450 = await profileViewModel.SendRequest450(requestJson450);

                if (response450.data != null)
                {
                    // Only the first entry of responseJson is checked.
                    if (response450.data.responseJson[0].result == "OK")
                    {
                        profileViewModel.removeLoader();
                        // The argument 3 is passed unchanged to the confirmation page.
                        SentRequestOfferPage _SentRequestOfferPage = new SentRequestOfferPage(3);
                        Navigation.PushAsync(_SentRequestOfferPage);
                    }
                    else if (response450.data.responseJson[0].code == "901")
                    {
                        ShowErrorAlready(sender, e);

                        profileViewModel.removeLoader();
                    }
                    else
                    {
                        profileViewModel.removeLoader();

                        Utilities.ShowGenericError(this);
                    }
                }
                else
                {
                    profileViewModel.removeLoader();

                    Utilities.ShowGenericError(this);
                }

            }
            else
            {
                // At 2 and 1 the count is inserted into the text; at 0 both title and description
                // switch to the second set of translations.
                attempts--;

                if (attempts > 0)
                {
                    popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
                }
                else
                {
                    popUpOTPErrorDescription.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description2");
                    popUpOTPErrorTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Title2");
                }

                // The popup is shown after every failed check, including the last one.
                ShowPopUpOTPError();

                profileViewModel.removeLoader();
            }
        }

        //Codice per settaggio Alert Popup
        async void ShowPopUpSentMess()
        {
            // The overlay is made visible before the slide so the frame is seen while it moves to
            // y = 0 over 500 ms.
            OverlaySentMess.IsVisible = true;
            await FramePopUpSentMess.TranslateTo(0, 0, 500);
        }

        async void HidePopupSentMess(object sender, EventArgs e)
        {
            // The overlay is hidden only after the frame has slid down by 1000, so the animation
            // stays visible.
            await FramePopUpSentMess.TranslateTo(0, 1000, 500);
            OverlaySentMess.IsVisible = false;
        }

        async void ShowPopUpOTPError()
        {
            OverlayOTPError.IsVisible = true;
            await FramePopUpOTPError.TranslateTo(0, 0, 500);
        }

        async void HidePopupOTPError(object sender, EventArgs e)
        {
            await FramePopUpOTPError.TranslateTo(0, 1000, 500);
            OverlayOTPError.IsVisible = false;
        }

        async void backButton(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void ResendButton_Clicked(object sender, EventArgs e)
        {
            //Richiamo WebService per invio dei 4 numeri per riconoscimento
            await sendOTPAsync();
            
            // Awaiting the send first means the popup appears only once the send attempt has
            // finished.
            ShowPopUpSentMess();
        }
    }
}
