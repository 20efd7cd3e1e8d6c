/*
 * Lets the user enter a new email twice and, once both pass validation, shows a digital-signature
 * popup. EnableSaveButton turns Save on or off as the two fields change. SaveButton_Clicked runs
 * checkInputEmail, which marks each entry as success or error and shows translated messages. Only
 * if that passes does it reveal the overlay and slide the popup frame into place.
 * HidePopupDigitalSignature reverses that animation.
 */
using Xamarin.Forms;

namespace CalbeVio.Pages.ProfilePages.SettingsPages.PersonalDataPages {
    
    
    public partial class EmailChangePage : global::CalbeVio.Pages.BaseContentPage {

        private CalbeVio.ViewModel.BaseViewModel viewModel = new CalbeVio.ViewModel.BaseViewModel();

        public EmailChangePage() {
            // The binding context is assigned before InitializeComponent, so bindings created
            // while the XAML loads already see this view model.
            this.BindingContext = this.viewModel;
            this.InitializeComponent();
        }

        private async void SaveButton_Clicked(object sender, System.EventArgs e)
        {
            if (checkInputEmail() == true)
            {
                // The overlay is shown first so the frame is visible while it slides to offset 0,0
                // over 500 ms.
                OverlayDigitalSignature.IsVisible = true;
                await FramePopUpDigitalSignature.TranslateTo(0, 0, 500, null);
            }
        }

        private async void GoToPinPage(object sender, System.EventArgs e)
        {
        }

        private async void HidePopupDigitalSignature(object sender, System.EventArgs e)
        {
            // The frame slides down 1000 units first, and the overlay is hidden only after that
            // await finishes, so the slide-out can be seen.
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500, null);
            OverlayDigitalSignature.IsVisible = false;
        }

        public void EnableSaveButton(System.Object sender, System.EventArgs e)
        {
            string newEmail = NewEmailEntry.GetEntryText();
            string confirmNewEmail = ConfirmNewEmailEntry.GetEntryText();

            // Save is enabled only when both fields are non-empty. Clearing either one grays the
            // button again and resets only the new-email entry to Default.
            if (newEmail.Length > 0 && confirmNewEmail.Length > 0)
            {
                SaveButton.IsEnabled = true;
                SaveButton.Style = Application.Current.Resources["GradientButton"] as Style;
                return;
            }
            else
            {
                SaveButton.IsEnabled = false;
                SaveButton.Style = Application.Current.Resources["GrayButton"] as Style;
                NewEmailEntry.setStatusEntry(Controls.EntryTemplate.Status.Default);
            }
        }

        /// <summary>
        /// Checks run in order: new-email format, confirm-email format, then equality. The first
        /// failure returns false, so later entries keep whatever status they had before.
        /// </summary>
        public bool checkInputEmail()
        {

            if (Utility.Utilities.checkEmail(NewEmailEntry.GetEntryText()))
            {
                NewEmailEntry.entryStatus = Controls.EntryTemplate.Status.Success;
                NewEmailLabelError.IsVisible = false;
            }
            else
            {
                NewEmailEntry.entryStatus = Controls.EntryTemplate.Status.Error;
                NewEmailLabelError.IsVisible = true;
                NewEmailLabelError.Text = Helpers.TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_PersonalData_ChangeEmail_ErrorEmailText");
                return false;
            }

            if (Utility.Utilities.checkEmail(ConfirmNewEmailEntry.GetEntryText()))
            {
                ConfirmNewEmailEntry.entryStatus = Controls.EntryTemplate.Status.Success;
                ConfirmNewEmailLabelError.IsVisible = false;
            }
            else
            {
                ConfirmNewEmailEntry.entryStatus = Controls.EntryTemplate.Status.Error;
                ConfirmNewEmailLabelError.IsVisible = true;
                ConfirmNewEmailLabelError.Text = Helpers.TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_PersonalData_ChangeEmail_ErrorEmailText");
                return false;
            }

            if (NewEmailEntry.GetEntryText() != ConfirmNewEmailEntry.GetEntryText())
            {
                ConfirmNewEmailEntry.entryStatus = Controls.EntryTemplate.Status.Error;
                NewEmailEntry.entryStatus = Controls.EntryTemplate.Status.Error;
                NewEmailLabelError.Text = Helpers.TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_PersonalData_ChangeEmail_ErrorDiffentEmail");
                ConfirmNewEmailLabelError.Text = Helpers.TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_PersonalData_ChangeEmail_ErrorDiffentEmail");
                ConfirmNewEmailLabelError.IsVisible = true;
                NewEmailLabelError.IsVisible = true;
                return false;
            }

            return true;
        }
    }
}
