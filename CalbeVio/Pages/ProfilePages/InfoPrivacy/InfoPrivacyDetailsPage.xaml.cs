/*
 * Shows a title and description on a profile info-and-privacy detail page, taken either from
 * constructor arguments or through a new ProfileViewModel as binding context. Both constructors
 * log the same analytics page name, and the back handler returns to the previous page.
 */
using System;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using CalbeVio.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.InfoPrivacy
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoPrivacyDetailsPage : BaseContentPage
    {
        public string Title;
        public string Description;

        ProfileViewModel @profileViewModel = new ProfileViewModel();
        public InfoPrivacyDetailsPage()
        {
            BindingContext = @profileViewModel;
            InitializeComponent();
            Utilities.TraceAnalyticsPage("page_INFOPRIVACYDETAILS", null);
        }

        public InfoPrivacyDetailsPage(string title, string description)
        {
            InitializeComponent();
            this.Title = title;
            this.Description = description;
            // The named labels exist only after InitializeComponent has run, so these assignments
            // must follow it.
            this.TitleLabel.Text = this.Title;
            this.DescriptionLabel.Text = this.Description;
            Utilities.TraceAnalyticsPage("page_INFOPRIVACYDETAILS", null);

        }

        private async void backButton(object sender, EventArgs e)
        {
            // Pops this page off the navigation stack, returning to whichever page pushed it.
            await Navigation.PopAsync();
        }
    }
}
