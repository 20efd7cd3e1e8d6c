/*
 * Shows a description for a supply passed in by the caller and, only when that supply is connected
 * and its meter type is "G", offers an activation popup that leads to an OTP page. The constructor
 * derives flags from the supply, and SetupInfoLabels uses them to choose texts, an analytics event
 * and which controls to show. The shared view model is marked busy before the layout is built and
 * cleared once the texts are set. The popup is slid in by ActiveOfferButton_Clicked and slid out
 * by HideInfoPopup, and legal PDFs are chosen by the tapped control's binding context.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Controls;
using CalbeVio.Utility;
using CalbeVio.Model;
using CalbeVio.Pages.ProfilePages.SettingsPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.ViewModels;
using Label = Xamarin.Forms.Label;

namespace CalbeVio.Pages.Midori
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MidoriInfoPage : BaseContentPage
    {
        InfoPunto _currentLight;
        private bool _hasLightSupply;
        private bool _has2G;
        private bool _hasActiveSupply;
        private bool _isConcorso1000;
        ProfileViewModel viewModel = new ProfileViewModel();

        public MidoriInfoPage(InfoPunto currentLight, bool hasActiveSupply = true, bool isConcorso1000 = false)
        {
            BindingContext = viewModel;
            viewModel.IsBusy = true;
            InitializeComponent();
            _currentLight = currentLight;
            _hasActiveSupply = hasActiveSupply;
            _isConcorso1000 = isConcorso1000;
            // Both flags stay false unless statusAsset is present and not "Disconnected". For
            // example, statusAsset "Active" with meterType "G" sets both to true, while a null
            // statusAsset or a null supply leaves both false.
            if(_currentLight is not null && 
                (_currentLight.statusAsset is not null && _currentLight.statusAsset != "Disconnected"))
            {
                _hasLightSupply = true;
                _has2G = _currentLight.meterType == "G";
            }
            SetupInfoLabels();
        }

        private void SetupInfoLabels()
        {
            // Checks run in priority order: no active supply overrides everything, then a
            // disconnected supply, then a meter type other than "G". Only the last case shows the
            // offer button and the legal texts.
            if (_hasActiveSupply)
            {
                if (!_hasLightSupply)
                {
                    Utilities.TraceAnalyticsPage("page_MIDORI_NO_LUCE", null);
                    MidoriDescLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Midori_NoLight");
                }
                else if(!_has2G)
                {
                    Utilities.TraceAnalyticsPage("page_MIDORI_NO_2G", null);
                    MidoriDescLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Midori_No2G");
                }
                else
                {
                    Utilities.TraceAnalyticsPage("page_MIDORI_LUCE_2G", null);
                    MidoriDescLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Midori_Active");
                    MidoriDescLabel1.Text = TranslateHelper.GetTranslateByKey("Lbl_Midori_Active1");
                    MidoriDescLabel2.Text = TranslateHelper.GetTranslateByKey("Lbl_Midori_Active2");
                    viewModel.IsLegalTextBoxVisible = true;
                    ActiveOfferButton.IsVisible = true;
                }
            }
            else
            {
                // The analytics event is sent only in the _isConcorso1000 case, and the other
                // branch sends none.
                MidoriDescLabel.Text = TranslateHelper.GetTranslateByKey(_isConcorso1000 ? "Lbl_Midori_NoActiveSupplyConcorso1000" : "Lbl_Midori_NoActiveSupply");
                if (_isConcorso1000)
                    Utilities.TraceAnalyticsPage("page_vinci1000_KO", null);
            }

            viewModel.IsBusy = false;
        }

        private async void ActiveOfferButton_Clicked(object sender, EventArgs e)
        {
            // The overlay is made visible before the frame slides to its unshifted position over
            // 500 ms.
            InfoOverlay.IsVisible = true;
            await FramePopUp.TranslateTo(0, 0, 500);
        }

        async void backButton(object sender, EventArgs e)
        {
            // The message is sent before the page is popped.
            MessagingCenter.Send<object>(this, "RefreshDataLoyalty");
            await Navigation.PopAsync();
        }

        public async void DownloadLegalText(object sender, EventArgs e)
        {
            viewModel.IsBusy = true;

            var legalTextId = string.Empty;
            // A sender that is neither type, or a binding context that is not a string, gives an
            // empty or null id, which falls to the addendum branch.
            if (sender is Label)
            {
                legalTextId = (sender as Label).BindingContext as string;
            }
            else if (sender is IconSVG)
            {
                legalTextId = (sender as IconSVG).BindingContext as string;
            }

            // The base address is joined to the relative path by plain string concatenation, so it
            // needs a trailing slash.
            var documents = Environment.GetEnvironmentVariable("CALBEVIO_SERVER") ?? "https://documents.example/";
            if (legalTextId == "PrivacyPolicy")
            {
                await Utilities.DownloadPDF(new Uri(documents + "legal/privacy-policy.pdf"), this, "Informativa generale clienti_Sito Fenrelio_03.2024.pdf");
            }
            else if (legalTextId == "TermsAndConditions")
            {
                await Utilities.DownloadPDF(new Uri(documents + "legal/terms-conditions.pdf"), this, "Terms conditions_Sito Fenrelio_03.2024.pdf");
            }
            else
            {
                await Utilities.DownloadPDF(new Uri(documents + "legal/addendum.pdf"), this, "Addendum_Sito Fenrelio_09.2024.pdf");
            }

            viewModel.removeLoader();
        }

        async void GotoPinPage(object sender, EventArgs e)
        {
            // If no VAS has the energy-meter name, vasGet is null and the three VAS fields are
            // sent as null.
            CMS_Vas vasGet = SavedEntityInstance.CMSVas.FirstOrDefault(x => x.name == FenrelioApiConstants.VasEnergyMeter);
            var config = new RequestJsonActiveDeactiveOffer
            {
                process = "AddVas",
                podPdr = SavedEntityInstance.CurrentLightSupply.podPdr,
                assetId = SavedEntityInstance.CurrentLightSupply.id,
                vasName = vasGet?.VasSubtitle,
                vasCode = vasGet?.name,
                vasPriceTagCode = vasGet?.VasPrice
            };
            await Navigation.PushAsync(new OfferOTPPage(config, false));
            // The popup is hidden only after the push completes.
            HideInfoPopup(sender, e);
        }

        private async void HideInfoPopup(object sender, EventArgs e)
        {
            // The slide-down runs to completion before the overlay is hidden, so the animation
            // stays visible.
            await FramePopUp.TranslateTo(0, 1000, 500);
            InfoOverlay.IsVisible = false;
        }
    }
}
