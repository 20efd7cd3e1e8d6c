/*
 * Builds the app's startup state and routes outside events into it. The constructor loads the
 * XAML, calls Initializer, picks theme resources from the system light or dark setting, and fixes
 * the current thread's culture to Italian. OnStart shows SplashPage with any deep link already
 * captured and starts App Center analytics and crash reporting. Matching app links are rewritten
 * to https and, on iOS, handed to SplashPage. Push tokens and notification payloads go into shared
 * settings and state before a notification is opened.
 */
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Pages;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using System.Globalization;
using System.Threading;
using CalbeVio.Resources;
using Sharpnado.Shades;
using CalbeVio.Helpers;

namespace CalbeVio
{
    public partial class App : Application
    {
        Uri DeepLinkURI { get; set; }

        public App()
        {
            InitializeComponent();

            Initializer.Initialize(false, false);

            ApplyTheme();

            // Only the thread running the constructor gets this culture; other threads keep their
            // own.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
        }

        protected override void OnStart()
        {
            // DeepLinkURI is still null here unless a link arrived before start.
            MainPage = new SplashPage(null, DeepLinkURI);

            AppCenter.Start("android={Your Android App secret here};uwp={Your UWP App secret here};ios={Your iOS App secret here}", typeof(Analytics), typeof(Crashes));
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
        public static void ApplyTheme()
        {
            // Assigning Resources replaces the whole dictionary, so BasicStyle must be added again
            // in each branch; any theme other than Dark, including Unspecified, gets the light
            // style.
            if (AppInfo.RequestedTheme == AppTheme.Dark)
            {
                Current.Resources = new DarkStyle();
                Current.Resources.Add(new BasicStyle());
            }
            else
            {
                Current.Resources = new LightStyle();
                Current.Resources.Add(new BasicStyle());
            }

        }

        protected override void OnAppLinkRequestReceived(Uri uri)
        {
            HandleDeepLink(uri);
        }

        void HandleDeepLink(Uri uri)
        {
            if (uri.AbsolutePath.Equals("/fenrelioHub", StringComparison.OrdinalIgnoreCase))
            {
                DeepLinkURI = new Uri("https://" + uri.Host + uri.PathAndQuery);

                if (Device.RuntimePlatform == Device.iOS)
                {
                    SplashPage.DeepLinkURI = DeepLinkURI;

                    // A new splash page is built only when another page is showing; otherwise only
                    // the static property is set.
                    if (MainPage != null && MainPage.GetType() != typeof(SplashPage))
                    {
                        MainPage = new SplashPage(null, DeepLinkURI);
                    }
                }
            }
        }

        public void SavePushToken(string deviceToken)
        {
            Settings.PushToken = deviceToken;
        }

        public void NewNotification(string midoriNotificationReceived)
        {
            SavedEntityInstance.MidoriNotificationReceived = midoriNotificationReceived;

            OpenNotification();
        }

        /// <summary>
        /// Being async void, exceptions from the awaited call cannot be caught by NewNotification.
        /// </summary>
        async void OpenNotification()
        {
            // If no NavigationPage is showing, the payload stays stored in SavedEntityInstance.
            if (!string.IsNullOrEmpty(SavedEntityInstance.MidoriNotificationReceived) && MainPage != null && MainPage is NavigationPage)
            {
                await MidoriHelper.OpenMidoriNotificationReceived();
            }

        }
    }
}
