/*
 * Sends an SMS one-time code for a username change, checks the code the user types, then applies
 * the new username. The constructor masks the phone number into the description and sends the
 * first code at once. `sendOTPAsync` stores an operation id that `confirmButton_Tapped` later
 * passes along with the typed PIN to verification. On success the new name is saved, a
 * confirmation overlay slides in, and two pages are removed from the navigation stack.
 */
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Models;
using CalbeVio.Utility;

namespace CalbeVio.Pages.ProfilePages.SettingsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeUsernameOTPPage : BaseContentPage
    {
        /// <summary>
        /// Bound as the page's binding context; `IsBusy = true` and `removeLoader()` bracket every
        /// server call to show and hide the loader.
        /// </summary>
        ProfileViewModel profielViewModel = new ProfileViewModel();
        /// <summary>
        /// Stays empty until the send response arrives, and becomes null if that response has no
        /// data.
        /// </summary>
        private string operatioID = "";
        public string newUsername = "";
        public ChangeUsernameOTPPage(string newUsername)
        {
            this.newUsername = newUsername;
            BindingContext = profielViewModel;
            InitializeComponent();
            settingUI();
            sendOTPAsync();

            Utilities.TraceAnalyticsPage("page_CHANGEUSERNAMEOTP", null);
        }

        private void settingUI()
        {

            //Code for toshow first 3 numbers and las 3 numbers of the phone number
            var number = SavedEntityInstance.CurrentUserStatic.Telephone;
            // Needs a phone number of at least three characters, or `Substring` throws. For
            // example, "3471234567" is shown as "347*****567".
            var first3 = number.Substring(0, 3);
            var last3 = number.Substring(number.Length - 3);
            var result = first3 + "*****" + last3;

            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + result;
        }

        async void sendOTPAsync()
        {
            profielViewModel.IsBusy = true;
            var sendOTPResponse = await profielViewModel.GetSendOTPResponse("");
            operatioID = sendOTPResponse?.data?.operationId;
            profielViewModel.removeLoader();
        }


        async void confirmButton_Tapped(object sender, EventArgs e)
        {
            string completePin = "";
            // Joins the cell values in list order, so cells 1, 2, 3 and 4 give "1234".
            foreach (PinCellModel pinCell in pinGroup.ListPinCellModel)
            {
                completePin += pinCell.CellValue;
            }

            profielViewModel.IsBusy = true;
            var verifyOTPResponse = await profielViewModel.GetVerifyOTPResponse(completePin, operatioID);

            // Only an exact "OK" status counts as verified; any other value shows the generic
            // error.
            if (verifyOTPResponse.statusMessage == "OK")
            {
                var result = await profielViewModel.changeUsername(newUsername);

                if (result == true)
                {
                    // Updated only after the server confirms the change.
                    Settings.LastLogin = newUsername;
                    profielViewModel.removeLoader();
                    // Not awaited, so the slide-in animation runs while the stack is being popped.
                    ShowInfoModal();
                    autoPopNavigation();
                }
                else
                {
                    Utilities.ShowGenericError(this);
                    profielViewModel.removeLoader();
                }

            }
            else
            {
                Utilities.ShowGenericError(this);
                profielViewModel.removeLoader();
            }


        }

        private async void autoPopNavigation()
        {
            await Task.Delay(3);
            // The body runs once, with i = 1. It removes the page just below this one, so
            // `PopAsync` lands two levels back.
            for (int i = 1; i < 2; i++)
            {
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
            }
            await Navigation.PopAsync();
        }

        //MODAL

        private async void ShowInfoModal()
        {
            // Displays the Infomodal
            InfoOverlay.IsVisible = true;
            // Slides the frame to its resting position over 500 ms.
            await FramePopUp.TranslateTo(0, 0, 500);
        }

        private async void HideInfoPopup(object sender, EventArgs e)
        {
            // Moves the frame 1000 units down before hiding the overlay, so the exit animation
            // stays visible.
            await FramePopUp.TranslateTo(0, 1000, 500);
            InfoOverlay.IsVisible = false;
        }

        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private void ResendButton_Clicked(object sender, EventArgs e)
        {
            // Overwrites `operatioID` with the id from the new send response.
            sendOTPAsync();
        }
    }
}
