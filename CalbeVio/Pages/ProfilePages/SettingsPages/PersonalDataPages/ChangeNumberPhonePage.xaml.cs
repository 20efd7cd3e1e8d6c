/*
 * Lets the user enter a new phone number and opens a digital-signature popup when they save.
 * Typing into the number field enables or disables the save button and switches its style. Saving
 * marks the field as successful, shows an overlay and slides the popup into place. Hiding the
 * popup reverses that order: it slides the popup away first, then hides the overlay.
 */
using CalbeVio.Controls;
using CalbeVio.ViewModel;
using System;
using Xamarin.Forms;

namespace CalbeVio.Pages.ProfilePages.SettingsPages.PersonalDataPages
{
    public partial class ChangeNumberPhonePage : BaseContentPage
    {
        BaseViewModel viewModel = new BaseViewModel();
        public ChangeNumberPhonePage()
        {
            // Set before InitializeComponent, so elements built from the XAML inherit this context
            // as they are created.
            BindingContext = viewModel;
            InitializeComponent();
        }

        async void SaveButton_Clicked(object sender, EventArgs e)
        {
            NewNumberEntry.setStatusEntry(EntryTemplate.Status.Success);
            OverlayDigitalSignature.IsVisible = true;
            // The overlay is made visible first, so it covers the page while the frame slides to
            // offset (0,0) over 500 ms.
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500);
        }

        async void GoToPinPage(object sender, EventArgs e)
        {
        }

        async void HidePopupDigitalSignature(object sender, System.EventArgs e)
        {
            // The overlay stays visible until the 1000-unit downward slide finishes.
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;

        }

        public void EnableSaveButton(object sender, System.EventArgs e)
        {
            if (NewNumberEntry.GetEntryText().Length > 0)
            {
                SaveButton.IsEnabled = true;
                SaveButton.Style = (Style)Application.Current.Resources["GradientButton"];
            }
            else
            {
                // Empty text also resets the entry status, which clears the Success state that
                // SaveButton_Clicked set.
                SaveButton.IsEnabled = false;
                SaveButton.Style = (Style)Application.Current.Resources["GrayButton"];
                NewNumberEntry.setStatusEntry(EntryTemplate.Status.Default);
            }
        }
    }
}
