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

        async void settingUI()
        {
            AuthenticationRequestConfiguration config = new AuthenticationRequestConfiguration("", "");
            FingerprintAuthenticationResult result = await CrossFingerprint.Current.AuthenticateAsync(config);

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

            if (!result.Authenticated)
                Utilities.ShowGenericError(this);
        }


        private void notNowButton_Tapped(object sender, EventArgs e)
        {
            backButton(sender, e);
        }

        private async void enabledButton_Clicked(object sender, EventArgs e)
        {
            await CrossFingerprint.Current.GetAvailabilityAsync();
        }
    }
}
