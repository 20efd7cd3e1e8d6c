/*
 * Offers biometric login, adapting the title, description and icon to the biometric type the
 * device reports, and runs an authentication prompt when the user accepts. The constructor builds
 * the page and then starts filling the labels without waiting. The enable handler reuses the label
 * texts as the prompt's title and reason. Declining goes back.
 */
using System;
using CalbeVio.Utility;
using CalbeVio.Controls;
using Xamarin.Forms.Xaml;
using Plugin.Fingerprint;
using CalbeVio.Helpers;
using Plugin.Fingerprint.Abstractions;

namespace CalbeVio.Pages.LoginPages.BiometricSettingsPages
{
    public partial class BiometricSettingsPages : BaseContentPage
    {
        public BiometricSettingsPages()
        {
            InitializeComponent();
            settingUI();
        }

        /// <summary>
        /// Async void, so the constructor returns before the labels are set; types other than
        /// fingerprint or face keep the XAML defaults.
        /// </summary>
        async void settingUI()
        {
            var type = await CrossFingerprint.Current.GetAuthenticationTypeAsync();
            switch (type)
            {
                case AuthenticationType.Fingerprint:
                    TitleLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_LoginPages_BiometricSettingsPage_TouchID_Title");
                    DescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_LoginPages_BiometricSettingsPage_TouchID_Description");
                    iconBiometric.ResourceId = "fingerprint.svg";
                    break;
                case AuthenticationType.Face:
                    TitleLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_LoginPages_BiometricSettingsPage_FaceID_Title");
                    DescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_LoginPages_BiometricSettingsPage_FaceID_Description");
                    iconBiometric.ResourceId = "faceid.svg";
                    break;
            }

        }


        private void notNowButton_Tapped(object sender, EventArgs e)
        {
            // Declining reuses the backButton handler with the same sender and arguments.
            backButton(sender, e);
        }

        private async void enabledButton_Clicked(object sender, EventArgs e)
        {
            await CrossFingerprint.Current.GetAvailabilityAsync();
            // The prompt shows whatever the labels hold at tap time.
            AuthenticationRequestConfiguration config = new AuthenticationRequestConfiguration(TitleLabel.Text, DescriptionLabel.Text);
            FingerprintAuthenticationResult result = await CrossFingerprint.Current.AuthenticateAsync(config);

            // A user cancel shows no error; success needs no action here.
            if (!result.Authenticated && result.Status != FingerprintAuthenticationResultStatus.Canceled)
                Utilities.ShowGenericError(this);
        }
    }
}
