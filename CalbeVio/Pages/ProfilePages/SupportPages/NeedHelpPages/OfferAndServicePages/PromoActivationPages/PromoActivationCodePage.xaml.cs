/*
 * Lets the user enter a promo code: the supplied view model becomes the binding context, the entry
 * gets focus whenever the page appears, and Send asks the view model to check the code. A true
 * result pushes the success page and a false one slides in an error popup.
 */
using CalbeVio.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.OfferAndServicePages.PromoActivationPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromoActivationCodePage : BaseContentPage
    {
        private PromoActivationViewModel ViewModel;

        public PromoActivationCodePage(PromoActivationViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = ViewModel = viewModel;
            Utility.Utilities.TraceAnalyticsPage("page_PROMOPS_ADD_CODE");
        }

        private async void backButton(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including a return to this page, so the keyboard reopens
            // on the entry.
            entryValue.Focus();
        }

        private async void SendButton_Clicked(object sender, EventArgs e)
        {
            if (await ViewModel.GetWeb0461DataAndCheckPromoCode())
            {
                await Navigation.PushAsync(new PromoActivationSuccessPage());
            }
            else
            {
                ShowPopupError(sender, e);
            }
        }

        public async void ShowPopupError(object sender, EventArgs e)
        {
            // The overlay is made visible before the frame slides up to offset zero over 500 ms,
            // so the animation can be seen.
            OverlayError.IsVisible = true;
            await FramePopUpError.TranslateTo(0, 0, 500, null);
        }

        private async void HidePopupError(object sender, EventArgs e)
        {
            // The frame slides 1000 units down first, and the overlay is hidden only after that
            // animation finishes.
            await FramePopUpError.TranslateTo(0, 1000, 500, null);
            OverlayError.IsVisible = false;
        }
    }
}
