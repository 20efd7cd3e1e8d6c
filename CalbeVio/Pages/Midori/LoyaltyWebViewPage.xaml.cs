/*
 * Displays a URL in a web view and, when the back handler runs, broadcasts a refresh message
 * before popping the page.
 */
using System;

using CalbeVio.ViewModels;
using Xamarin.Forms;
using CalbeVio.Controls;

namespace CalbeVio.Pages.Midori
{
    public partial class LoyaltyWebViewPage : BaseContentPage
    {

        public LoyaltyViewModel viewModel = new LoyaltyViewModel();
        public LoyaltyWebViewPage(string ext_url, string guid = "")
        {
            BindingContext = viewModel;
            InitializeComponent();

            // A null or whitespace-only guid leaves the URL unchanged; otherwise the guid is
            // prefixed directly, with no separator.
            if (guid != null && guid.Trim() != "")
            {
                ext_url = guid + ext_url;
            }
            
            LoadWebView(ext_url);
        }
        public void LoadWebView(string url)
        {
            LoyaltyWebView.Source = url;
            // Busy clears as soon as Source is assigned, not when loading finishes.
            viewModel.IsBusy = false;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        async void BackButton(object sender, EventArgs e)
        {
            // Sent before the pop, while this page is still on the navigation stack.
            MessagingCenter.Send<object>(this, "RefreshDataLoyalty");
            await Navigation.PopAsync();
        }
    }
}
