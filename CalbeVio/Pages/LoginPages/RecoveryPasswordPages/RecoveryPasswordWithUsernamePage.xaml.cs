/*
 * Lets a user choose an account for password recovery by typing a username, which the view model
 * checks against the account list given to the constructor. A successful lookup keeps the match in
 * _User, saves its account id in SavedEntityInstance and slides up the digital-signature popup. A
 * failed lookup marks the entry as an error and shows a translated message. Confirming from the
 * popup pushes the OTP page with the kept match, so that step does nothing until a lookup has
 * succeeded.
 */
using CalbeVio.Helpers;
using CalbeVio.ViewModels;
using CalbeVio.FenrelioApiService.Requests;
using System;
using System.Collections.Generic;
using CalbeVio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.LoginPages.RecoveryPasswordPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecoveryPasswordWithUsernamePage : BaseContentPage
    {
        private RecoveryPasswordViewModel ViewModel { get; }
        private List<ServiceRequest_ResetPassword> _Users{get;set;}
        private ServiceRequest_ResetPassword _User { get; set; }
        public RecoveryPasswordWithUsernamePage(List<ServiceRequest_ResetPassword> Users)
        {
            _Users = Users;
            this.ViewModel = new RecoveryPasswordViewModel(Users);
            this.BindingContext = this.ViewModel;
            
            this.InitializeComponent();
        }

        //POP UP 
        async void ShowInfoModal(object sender, EventArgs e)
        {
            //SHOW POPUP
            InfoOverlay.IsVisible = true;
            HelpPopupTemplate.IsVisible = true;
            await FramePopUp.TranslateTo(0, 0, 200);
        }

        /// <summary>
        /// The frame slides off screen first and is hidden only afterwards, so the animation stays
        /// visible while it runs.
        /// </summary>
        async void HideInfoPopup(object sender, EventArgs e)
        {
            //HIDE POPUP
            await FramePopUp.TranslateTo(0, 2000, 200);
            HelpPopupTemplate.IsVisible = false;
            InfoOverlay.IsVisible = false;
        }

        //TO RECOVERY USERNAME PAGE
        async void RecoveryUsername(object sender, EventArgs e)
        {
            var page = new RecoveryUsernamePage();
            await Navigation.PushAsync(page);
        }

        //VALIDATE DIGITAL INFORMATION

        async void GoToPinPage(object sender, EventArgs e)
        {
            // _User is set only by GetUsernameButton_Clicked, so the tap does nothing if there was
            // no lookup or the last one failed.
            if (_User != null)
            {
                await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
                OverlayDigitalSignature.IsVisible = false;
                SavedEntityInstance.Fenrelio_AccountId = _User.accountId;
                // The first three arguments are null, and the matched user is the only data handed
                // on.
                var page = new LoginPages.RecoveryPasswordPages.OTPRecoveryPasswordPage(null, null, null,_User);
                await Navigation.PushAsync(page);
            }
        }

        async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            //HIDE POPUP
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;
        }

        async void GetUsernameButton_Clicked(object sender, EventArgs e)
        {
            ServiceRequest_ResetPassword response = this.ViewModel.CheckUsername(CustomerCodeText.GetEntryText());
            // This is assigned even when the lookup returns null, so a failed lookup clears an
            // earlier match and blocks GoToPinPage.
            _User = response;
            if (response != null)
            {
                emailErrorLabel.IsVisible = false;
                CustomerCodeText.entryStatus = EntryTemplate.Status.Success;
                SavedEntityInstance.Fenrelio_AccountId = response.accountId;
                OverlayDigitalSignature.IsVisible = true;
                // This slides the signature frame to its resting position, and
                // HidePopupDigitalSignature and GoToPinPage move it back down by 1000.
                await FramePopUpDigitalSignature.TranslateTo(0, 0, 500);
            }
            else
            {
                CustomerCodeText.entryStatus = EntryTemplate.Status.Error;
                emailErrorLabel.IsVisible = true;
                emailErrorLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_RecoveryPasswordPageWithEmail_UsernameErrorLabel");
            }
        }
    }
}
