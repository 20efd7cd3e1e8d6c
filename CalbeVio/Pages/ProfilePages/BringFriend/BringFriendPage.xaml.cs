/*
 * Shows a promotion's referral details: the constructor binds a new ProfileViewModel, records a
 * page view, stores the given promotion on it and shows the action buttons only while the
 * promotion is active. Tapping the terms opens its terms PDF, and the back handler pops the page.
 */
using System;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.BringFriend
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BringFriendPage : BaseContentPage
    {
        readonly ProfileViewModel viewModel = new ProfileViewModel();

        public BringFriendPage(PromotionView request)
        {
            BindingContext = viewModel;
            InitializeComponent();
            Utilities.TraceAnalyticsPage("page_BRINGFRIEND", null);

            viewModel.Promo = request;

            buttonActions.IsVisible = viewModel.Promo.active;
        }

        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private void  TermCond_Tapped(object sender, EventArgs e)
        {
            try
            {
                // A null or malformed terms link makes the Uri constructor throw, which lands in
                // the catch and shows the generic error instead.
                Utilities.DownloadPDF(new Uri(viewModel.Promo.termsAndConditionsLink), this, viewModel.Promo.title);
            }
            catch (Exception)
            {
                Utilities.ShowGenericError(this);
            }
        }
    }
}
