/*
 * Shows a web page in a WebView, with a back button that pops the page. The view model is bound
 * before InitializeComponent. The constructor then chooses the address: with no external URL it
 * reads a CMS link and may append a key, otherwise it loads the given URL.
 */
using CalbeVio.Controls;
using CalbeVio.Resources;
using CalbeVio.Utility;
using CalbeVio.Utils;
using CalbeVio.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.Aworld
{
    public partial class AworldPage : BaseContentPage
    {
        private string AworldVariant => "Link_Aworld";

        public AworldViewModel viewModel = new AworldViewModel();
        public AworldPage(string token = null, string ext_url = null)
        {
            BindingContext = viewModel;

            InitializeComponent();

            LoadWebView(token, ext_url);
        }

        public void LoadWebView(string token = null, string ext_url = null)
        {
            if (string.IsNullOrEmpty(ext_url))
            {
                var url = Utilities.getCMSLink(AworldVariant).Url;

                // Example: link U and token abc give U?key=abc, while a null or empty token leaves
                // U unchanged.
                var final_url = token != null && !String.IsNullOrEmpty(token) ? url + "?key=" + token : url;

                AWorldWebView.Source = final_url;
            }
            else
            {
                // When both an external URL and a token are passed, nothing is loaded and the
                // WebView keeps its current source.
                if (ext_url != null && token == null)
                {
                    AWorldWebView.Source = ext_url;
                }
            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        async void BackButton(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
