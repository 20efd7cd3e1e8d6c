/*
 * Builds a page bound to a fresh ProfileViewModel that fills a warning alert from one CMS link
 * entry, logs a page view, and shows either that alert or a no-supplies panel depending on whether
 * the view model's supplies list has items.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Controls;
using CalbeVio.Utility;
using CalbeVio.ViewModels;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.OfferAndServicePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AfterthoughtPage : BaseContentPage
    {
        ProfileViewModel profileViewModel = new ProfileViewModel();
        public AfterthoughtPage()
        {
            BindingContext = profileViewModel;
            InitializeComponent();

            // Named XAML elements such as AlertAfterthought exist only after InitializeComponent,
            // so this setup must follow it.
            AlertAfterthought.setStatusAlert(AlertTemplate.AlertStatus.Warning, Utilities.getCMSLink("SSO_OfferAndService_AfterthoughtAlert").Text);
            AlertAfterthought.Url = Utilities.getCMSLink("SSO_OfferAndService_AfterthoughtAlert").Url;

            Utilities.TraceAnalyticsPage("page_AFTERTHROUGHT", null);

            // Visibility is decided once here: a non-empty list shows the alert, while zero items
            // show the no-supplies panel instead.
            if (profileViewModel.listAfterThroughtSupplies.Count > 0)
            {
                stackNoSuppliesAfterthought.IsVisible = false;
                AlertAfterthought.IsVisible = true;
            }
            else
            {
                stackNoSuppliesAfterthought.IsVisible = true;
                AlertAfterthought.IsVisible = false;
            }
        }

        async void backButton(object sender, EventArgs e)
        {
            // Removes this page from the navigation stack, returning to the previous page.
            await Navigation.PopAsync();
        }
    }
}
