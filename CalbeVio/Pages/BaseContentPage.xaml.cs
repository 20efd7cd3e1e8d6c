/*
 * Base page that adds shared overlays to any derived page whose Content is a Grid: a busy spinner,
 * an already-running-process popup and a no-internet layer. The constructor builds these overlay
 * grids and hooks layout and connectivity events. Each layout pass then appends any overlay not
 * yet in the content grid, so the overlays sit above the page's own children. The spinner follows
 * an IsBusy binding, and the connectivity handler shows or hides the internet layer.
 */
using CalbeVio.Controls;
using CalbeVio.Utility;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using System;
using Xamarin.Essentials;
using CalbeVio.Model;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Connectivity;
using System.IO.Compression;
using Newtonsoft.Json;

namespace CalbeVio.Pages
{
    public class BaseContentPage : ContentPage
    {
        private CustomActivityIndicator CustomAI;


        public Xamarin.Forms.WebView myWebView;
        public BaseContentPage()
        {
            CustomAI = new CustomActivityIndicator();
            myWebView = new WebView();
            Grid _AI = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Application.Current.Resources["Gray"],
                Opacity = 0.8
            };
            // This layer starts hidden and is shown only when a connectivity change reports a
            // disconnection, so a page opened while offline shows no layer until the next change.
            Grid _InternetConnectionLayer = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Application.Current.Resources["Gray"],
                IsVisible = false,
                Opacity = 0.8
            };

            InternetConnectionLayer = _InternetConnectionLayer;
            AI = _AI;
            overlayAlready = new OverlayErrorAlreadyRequest();
            CustomAI.IsRunning = true;

            AlertInternetConnection wifiObject = new AlertInternetConnection();
            InternetConnectionLayer.Children.Add(wifiObject);

            AI.Children.Add(CustomAI);
            // The IsBusy path is resolved against the binding context the grid inherits once it is
            // added to the page content, so the spinner is visible while that context's IsBusy is
            // true.
            AI.SetBinding(Grid.IsVisibleProperty, "IsBusy");

            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(false);
            BackgroundColor = (Color)Application.Current.Resources["White"];
            NavigationPage.SetHasNavigationBar(this, false);
            LayoutChanged += BaseContentPage_LayoutChanged;
            CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public OverlayErrorAlreadyRequest overlayAlready;
        private Grid AI;
        public Grid InternetConnectionLayer;

        /// <summary>
        /// Runs on every layout pass, and the Contains checks keep each overlay from being added
        /// twice. Appending after the page's own children puts the overlays on top in the grid's
        /// drawing order. Content that is not a Grid gets no overlays.
        /// </summary>
        private void BaseContentPage_LayoutChanged(object sender, EventArgs e)
        {
            if (Content != null)
            {
                Grid view = Content as Grid;
                if (view != null)
                {
                    if (!view.Children.Contains(AI))
                        view.Children.Add(AI);
                    if (!view.Children.Contains(overlayAlready))
                        view.Children.Add(overlayAlready);
                    if (!view.Children.Contains(InternetConnectionLayer))
                        view.Children.Add(InternetConnectionLayer);
                }
            }
        }

        public async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        public async void ShowErrorAlready(object sender, EventArgs e)
        {
            overlayAlready.ShowPopupAlreadyRunningProcess(sender, e);
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the page is never popped by it and
        /// leaving goes through backButton instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        public bool DoIHaveInternet()
        {
            // When the connectivity plugin is unavailable, the device is treated as online.
            if (!CrossConnectivity.IsSupported)
                return true;

            var connection = CrossConnectivity.Current;
            return connection.IsConnected;
        }

        private async void Current_ConnectivityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            if (e.IsConnected)
            {
                InternetConnectionLayer.IsVisible = false;
            }
            else
            {
                InternetConnectionLayer.IsVisible = true;
            }
        }
    }
}
