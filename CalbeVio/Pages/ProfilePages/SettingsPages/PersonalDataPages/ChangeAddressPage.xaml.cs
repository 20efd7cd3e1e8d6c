/*
 * Lets the user pick an address from a picker whose list ends with a translated new-address entry.
 * Picking that entry shows extra fields, and any selection enables saving. Each popup slides in by
 * translating its frame to 0 and out to 1000 before its overlay is hidden. The change-residence
 * popup opens as soon as the page is built.
 */
using System;
using CalbeVio.Helpers;
using CalbeVio.Services;
using Xamarin.Forms;

namespace CalbeVio.Pages.ProfilePages.SettingsPages.PersonalDataPages
{
    public partial class ChangeAddressPage : BaseContentPage
    {
        private readonly ViewModels.ProfileViewModel viewModel = new ViewModels.ProfileViewModel();
        
        public ChangeAddressPage()
        {
            // The binding context is set before InitializeComponent, so bindings made by the
            // markup have it from the start.
            BindingContext = viewModel;
            InitializeComponent();
            viewModel.listStringAddresses.Add(TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_PersonalData_ChangeAddress_NewAddressPickerItem"));
            pickerAddresses.ItemsSource = viewModel.listStringAddresses;
            // Passes null sender and args to open the change-residence popup at once; the handler
            // reads neither.
            SaveButton_Clicked(null, null);
        }

        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
            // The overlay is shown first so the frame is visible while it slides to 0 over 500 ms.
            OverlayChangeResidence.IsVisible = true;
            await FramePopUpChangeResidence.TranslateTo(0, 0, 500, Easing.Linear);
        }

        private async void GoToPinPage(object sender, EventArgs e)
        {
        }
        
        private async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500, Easing.Linear);
            OverlayDigitalSignature.IsVisible = false;
        }
        
        private async void HidePopupChangeResidence(object sender, EventArgs e)
        {
            await FramePopUpChangeResidence.TranslateTo(0, 1000, 500, Easing.Linear);
            // The overlay is hidden only after the frame has finished sliding away.
            OverlayChangeResidence.IsVisible = false;
        }

        public void EnableSendButton(object sender, EventArgs e)
        {
            // With no selection the button reverts to the gray style and is disabled.
            if (pickerAddresses.SelectedItem != null)
            {
                SaveButton.Style = (Style) Application.Current.Resources["GradientButton"];
                SaveButton.IsEnabled = true;
            }
            else
            {
                SaveButton.Style = (Style) Application.Current.Resources["GrayButton"];
                SaveButton.IsEnabled = false;
            }
        }
        
        private void pickerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (pickerAddresses.SelectedItem != null)
            {
                // Matched by translated text, so this key must equal the one added in the
                // constructor.
                if (pickerAddresses.SelectedItem.ToString() == TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_PersonalData_ChangeAddress_NewAddressPickerItem"))
                {
                    stackFieldsToFill.IsVisible = true;
                }
                else
                {
                    stackFieldsToFill.IsVisible = false;
                }
            }
        }
        
        private void AddressPickerFocus(object sender, EventArgs e)
        {
            pickerAddresses.CustomFocus();
        }
        
        private async void ContinuePopUpChangeResidenceButton_Clicked(object sender, EventArgs e)
        {
            // The change-residence overlay stays visible beneath this popup.
            OverlayDigitalSignature.IsVisible = true;
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500, Easing.Linear);
        }
    }
}
