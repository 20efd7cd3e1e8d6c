/*
 * Confirms a request with a one-time code sent by SMS. The constructor stores the request, binds
 * the view model, shows the masked phone number and starts the first send without awaiting it.
 * Each send stores the returned operation id and resets the attempt counter to three. On confirm,
 * the digits are verified against that id, and only a verified code submits the stored request.
 * The reply then leads to a confirmation page, the 901 error or a generic error, while a wrong
 * code lowers the counter and shows the error popup.
 */
using System;
using System.Threading.Tasks;
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.ChangeUseGasPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPChangeUseGas : BaseContentPage
    {
        ProfileViewModel profileViewModel = new ProfileViewModel();
        RequestJson0450 requestJson450;
        string operatioID = "";
        int attempts = 3;
        /// <summary>
        /// The translated text is split on '@', and the remaining attempt count goes between the
        /// two parts, so the text needs at least one '@' for index 1 to exist.
        /// </summary>
        String[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');

        public OTPChangeUseGas(RequestJson0450 _requestJson0450)
        {
            requestJson450 = _requestJson0450;
            this.BindingContext = profileViewModel;
            InitializeComponent();
            settingUI();
            // Not awaited, so the page appears before the send ends, and operatioID stays empty
            // until the reply arrives.
            this.sendOTPAsync();
            Utilities.TraceAnalyticsPage("page_OTPCHANGEUSERGAS");
        }

        //Configure labels with user number phone
        private void settingUI()
        {

            string numberPhone = SavedEntityInstance.CurrentUserStatic.Telephone;
            // Keeps the first and last three characters, e.g. "612345678" becomes "612*****678".
            // This needs a number of at least three characters.
            string phoneStart = numberPhone.Substring(0, 3);
            string phoneEnd = numberPhone.Substring(numberPhone.Length - 3);
            string phoneJoin = phoneStart + "*****" + phoneEnd;


            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + phoneJoin;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + phoneJoin;
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts + descriptionMess[1];
        }

        //Send OTP request method
        private async Task sendOTPAsync()
        {
            profileViewModel.IsBusy = true;
            SendOTPResponse phoneResponse = await profileViewModel.GetSendOTPResponse("");
            attempts = 3;
            // If the reply or its data is null, operatioID becomes null rather than throwing.
            operatioID = phoneResponse?.data?.operationId;
            profileViewModel.removeLoader();
        }

        //To do when tap confirmation button
        private async void confirmButton_Tapped(object sender, EventArgs e)
        {
            //Verify if the code is correct
            string OTPNumbers = "";
            // Cell values are joined in list order, e.g. cells 4, 0, 7, 1 give "4071".
            foreach (PinCellModel cellModel in pinGroup.ListPinCellModel)
            {
                OTPNumbers = OTPNumbers + cellModel.CellValue;
            }
            profileViewModel.IsBusy = true;
            VerifyOTPResponse verifyOTPResponse = await profileViewModel.GetVerifyOTPResponse(OTPNumbers, operatioID);
            // Only the status text "OK" counts as a verified code. Any other status takes the
            // wrong-code branch.
            if (verifyOTPResponse.statusMessage == "OK")
            {
                Web0450Response insertstate450 = await profileViewModel.SendRequest450(requestJson450);
                if (insertstate450 != null)
                {
                    // Only the first entry of responseJson is checked. Result "OK" navigates away,
                    // and code "901" shows the separate "already" error.
                    if (insertstate450.data.responseJson[0].result == "OK")
                    {
                        profileViewModel.removeLoader();
                        SentRequestOfferPage sentRequestOfferPage = new SentRequestOfferPage(SentRequestOfferPage.CallFrom.OTPChangeUseGas);
                        this.Navigation.PushAsync(sentRequestOfferPage);
                    }
                    else if(insertstate450.data.responseJson[0].code == "901")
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
                //In this point means that is wrong. We need to acumulate the number of atempts
                attempts--;

                // Starting from 3, a first wrong code leaves 2, and the popup shows that number.
                // At the third wrong code the count hits 0, and the title and description switch
                // to the final message.
                if (attempts > 0)
                {
                    popUpOTPErrorDescription.Text = descriptionMess[0] + attempts + descriptionMess[1]; ;
                }
                else
                {
                    popUpOTPErrorDescription.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description2");
                    popUpOTPErrorTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Title2");
                }

                ShowPopUpOTPError();
                profileViewModel.removeLoader();
            }
        }

        /// <summary>
        /// Slides the frame to offset 0 over 500 ms after showing the overlay. The hide methods
        /// reverse this by moving it down 1000 units before hiding the overlay.
        /// </summary>
        private async void ShowPopUpSentMess()
        {
            OverlaySentMess.IsVisible = true;
            await FramePopUpSentMess.TranslateTo(0, 0, 500, null);



        }

        private async void HidePopupSentMess(object sender, EventArgs e)
        {

            await FramePopUpSentMess.TranslateTo(0, 1000, 500, null);
            OverlaySentMess.IsVisible = false;
        }

        private async void ShowPopUpOTPError()
        {
            OverlayOTPError.IsVisible = true;
            await FramePopUpOTPError.TranslateTo(0, 0, 500, null);

        }

        private async void HidePopupOTPError(object sender, EventArgs e)
        {

            await FramePopUpOTPError.TranslateTo(0, 1000, 500, null);
            OverlayOTPError.IsVisible = false;
        }


        private async void backButton(object sender, EventArgs e)
        {
            await this.Navigation.PopAsync();
        }

        private async void ResendButton_Clicked(object sender, EventArgs e)
        {
            // The send is awaited here, so the new operation id and the reset counter are in place
            // before the sent-message popup shows.
            await this.sendOTPAsync();
            ShowPopUpSentMess();
        }
    }
}
