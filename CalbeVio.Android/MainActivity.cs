/*
 * Hosts the Xamarin.Forms app on Android and turns notification launches and the listed web links
 * into app launches. OnCreate initializes the platform libraries, makes the status bar transparent
 * and creates the App. Only when Google Play services are available does it create the
 * notification channel, request the Firebase push token for App.SavePushToken, and forward any
 * launch-intent extras as JSON to App.NewNotification, all before LoadApplication. OnNewIntent
 * repeats the extras-to-JSON step when the running activity receives a new intent. Back presses go
 * to the current page, and permission results go to the permission libraries.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Android.Gms.Common.Apis.CommonStatusCodes;
using System.Net.Mime;
using Android.Runtime;
using CalbeVio.Controls;
using Plugin.Media;
using Plugin.Permissions;
using CalbeVio.Helpers;
using CalbeVio;
using System.Security.Permissions;
using Android;
using Android.Content;
using CalbeVio.Utility;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Firebase;
using Android.Gms.Common;
using Android.Util;
using Android.Gms.Tasks;
using Android.Gms.Extensions;
using Plugin.CurrentActivity;
using Android.Preferences;
using MyApp.Droid;
using Xamarin.Forms.Platform.Android;
using CalbeVio.Pages;
using Android.Net;
using Android.Views;
using Firebase.Messaging;
using Newtonsoft.Json;
using Xamarin.CommunityToolkit.Initializer;
using static Android.Icu.Text.CaseMap;
using Uri = Android.Net.Uri;

namespace CalbeVio.Droid
{
    /// <summary>
    /// Handling these configuration changes in place keeps the activity, and the Forms app inside
    /// it, from being recreated on rotation, resize or UI mode changes. The filter lets VIEW
    /// intents for the listed schemes and hosts open this activity, and AutoVerify asks Android to
    /// verify the https hosts as app links.
    /// </summary>
    [Activity(Label = "CalbeVio", Icon = "@mipmap/launcher_foreground", Theme = "@style/MainTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize, Exported = true)]
    [IntentFilter(
                new[] { Android.Content.Intent.ActionView },
                AutoVerify = true,
                Categories = new[] { "android.intent.category.DEFAULT", "android.intent.category.BROWSABLE", Android.Content.Intent.ActionMain ,Android.Content.Intent.CategoryLauncher},
                DataSchemes = new[] { "https", "fenrelio" },
                DataHosts = new[] { "app.example", "news.example" })] //open app on a link click
    public class MainActivity : FormsAppCompatActivity
    {
        // Set on each OnCreate, giving other code a reference to the most recently created
        // activity.
        public static MainActivity MainActivityInstance { get; private set; }

        [Obsolete]
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            MainActivityInstance = this;
            // The tab and toolbar layouts must be assigned before LoadApplication, which builds
            // the Forms navigation chrome from them.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            // CurrentActivity and Essentials are initialized with this activity before Forms
            // starts. Essentials must be initialized for the permission forwarding in
            // OnRequestPermissionsResult to work.
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            // Firebase must be initialized before FirebaseMessaging.Instance is used for the token
            // request below.
            FirebaseApp.InitializeApp(this.ApplicationContext);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);

            // Makes the status bar transparent and lets content draw under it; LightStatusBar asks
            // for dark status-bar icons so they stay visible on a light background.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 19)
            {
                Window.SetStatusBarColor(Android.Graphics.Color.Transparent);
                Android.Views.SystemUiFlags flags = Android.Views.SystemUiFlags.LayoutFullscreen | Android.Views.SystemUiFlags.LayoutStable | Android.Views.SystemUiFlags.LightStatusBar;
                FindViewById(Android.Resource.Id.Content).SystemUiVisibility = (Android.Views.StatusBarVisibility)flags;
            }

            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            Classes.AppHashKeyHelper.GetAppHashKey(this);
            global::CarouselView.FormsPlugin.Droid.CarouselViewRenderer.Init();
            // The App is created before the Play services check so the token callback and the
            // notification handler can reach it; it is loaded only at the end.
            var app = new App();
            // Without Play services no channel is created, no token is requested and launch extras
            // are ignored, but the app still loads.
            if (IsPlayServiceAvailable())
            {
                CreateNotificationChannel();
                // The token arrives asynchronously. OnlyOnRanToCompletion skips SavePushToken if
                // the request faults or is cancelled, and the callback may run after
                // LoadApplication.
                FirebaseMessaging.Instance.GetToken().AsAsync<Java.Lang.Object>().ContinueWith(token => app.SavePushToken(token.Result.ToString()), System.Threading.Tasks.TaskContinuationOptions.OnlyOnRanToCompletion);

                // Any launch intent with extras is treated as a notification payload. Each listed
                // key is copied whether or not it is present, so a missing key is stored as null
                // and serialized as a JSON null. The key list must match the one in OnNewIntent.
                if (Intent.Extras != null)
                {
                    var values = new Dictionary<string, string>();
                    values.Add("p_id", Intent.GetStringExtra("p_id"));
                    values.Add("title", Intent.GetStringExtra("title"));
                    values.Add("body", Intent.GetStringExtra("body"));
                    values.Add("action_command", Intent.GetStringExtra("action_command"));
                    values.Add("action_type", Intent.GetStringExtra("action_type"));
                    values.Add("type", Intent.GetStringExtra("type"));
                    values.Add("owner_id", Intent.GetStringExtra("owner_id"));
                    values.Add("house_id", Intent.GetStringExtra("house_id"));
                    values.Add("id_dispositivo", Intent.GetStringExtra("id_dispositivo"));
                    values.Add("device", Intent.GetStringExtra("device"));
                    values.Add("dato", Intent.GetStringExtra("dato"));
                    values.Add("stato", Intent.GetStringExtra("stato"));
                    values.Add("num_giorni", Intent.GetStringExtra("num_giorni"));
                    values.Add("percentuale", Intent.GetStringExtra("percentuale"));
                    values.Add("fasce_giornata", Intent.GetStringExtra("fasce_giornata"));
                    values.Add("nr_punti_efficienza",Intent.GetStringExtra("nr_punti_efficienza"));
                    values.Add("elettrodomestico", Intent.GetStringExtra("elettrodomestico"));
                    values.Add("percentuale_elettrodomestico", Intent.GetStringExtra("percentuale_elettrodomestico"));
                    values.Add("attivita", Intent.GetStringExtra("attivita"));
                    values.Add("percentuale_attivita", Intent.GetStringExtra("percentuale_attivita"));
                    values.Add("titolo_consiglio",Intent.GetStringExtra("titolo_consiglio"));
                    values.Add("text_consiglio",Intent.GetStringExtra("text_consiglio"));
                    values.Add("tipo_consilgio",Intent.GetStringExtra("tipo_consilgio"));
                    values.Add("is_alerts",Intent.GetStringExtra("is_alerts"));
                    values.Add("type_cliente",Intent.GetStringExtra("type_cliente"));
                    values.Add("contatore", Intent.GetStringExtra("contatore"));
                    values.Add("url_plot", Intent.GetStringExtra("url_plot"));

                    string json = JsonConvert.SerializeObject(values);

                    (Xamarin.Forms.Application.Current as App).NewNotification(json);
                }

            }
            // Runs on every path, with or without Play services or extras.
            LoadApplication(app);
        }

        public override void OnBackPressed()
        {
            // Takes the top page of the main page's navigation stack. base.OnBackPressed is not
            // called, so back handling is left entirely to that page's backButton. Nothing happens
            // if the stack is empty or the top page is not a BaseContentPage.
            CalbeVio.Pages.BaseContentPage page = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault() as BaseContentPage;
            page?.backButton(null, null);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Results go to both Essentials and Plugin.Permissions so that requests awaited
            // through either library complete, then to the base activity.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        // Returns true only when Play services report Success. Otherwise it logs the reason under
        // the PLAY SERVICES tag and returns false; an exception from the check also yields false.
        private bool IsPlayServiceAvailable()
        {
            try
            {
                var resultCode = GoogleApiAvailabilityLight.Instance.IsGooglePlayServicesAvailable(this);

                if (resultCode != ConnectionResult.Success)
                {
                    // A user-resolvable error logs Play services' own error text; other codes log
                    // a generic message.
                    if (GoogleApiAvailabilityLight.Instance.IsUserResolvableError(resultCode))
                    {
                        Log.Debug("PLAY SERVICES", GoogleApiAvailabilityLight.Instance.GetErrorString(resultCode));
                    }
                    else
                    {
                        Log.Debug("PLAY SERVICES", "This device is not supported");
                    }
                    return false;
                }
                else
                    return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        void CreateNotificationChannel()
        {
            // Channels exist only on Android 8.0 (API 26) and later, where notifications must be
            // posted to one. Both the id and the name are Utilities.NotificationChannelName.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                string channelId = Utilities.NotificationChannelName;
                string channelName = Utilities.NotificationChannelName;
                string channelDescription = string.Empty;

                var notificationImportance = NotificationImportance.Default;
                // The initializer sets Importance to High after construction, so the channel is
                // created with High rather than Default. Android keeps an existing channel with
                // the same id, so running this on every launch does not duplicate it.
                var channel = new NotificationChannel(channelId, channelName, notificationImportance)
                {
                    Description = channelDescription,
                    Importance = NotificationImportance.High
                };

                var notificationManager = (NotificationManager)GetSystemService(Android.Content.Context.NotificationService);
                notificationManager.CreateNotificationChannel(channel);
            }
        }

        // Runs when an already running instance of this activity receives a new intent. It repeats
        // the extras-to-JSON step from OnCreate, here without the Play services check.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            if (intent.Extras != null)
            {
                var values = new Dictionary<string, string>();
                values.Add("p_id", intent.GetStringExtra("p_id"));
                values.Add("title", intent.GetStringExtra("title"));
                values.Add("body", intent.GetStringExtra("body"));
                values.Add("action_command", intent.GetStringExtra("action_command"));
                values.Add("action_type", intent.GetStringExtra("action_type"));
                values.Add("type", intent.GetStringExtra("type"));
                values.Add("owner_id", intent.GetStringExtra("owner_id"));
                values.Add("house_id", intent.GetStringExtra("house_id"));
                values.Add("id_dispositivo", intent.GetStringExtra("id_dispositivo"));
                values.Add("device", intent.GetStringExtra("device"));
                values.Add("dato", intent.GetStringExtra("dato"));
                values.Add("stato", intent.GetStringExtra("stato"));
                values.Add("num_giorni", intent.GetStringExtra("num_giorni"));
                values.Add("percentuale", intent.GetStringExtra("percentuale"));
                values.Add("fasce_giornata", intent.GetStringExtra("fasce_giornata"));
                values.Add("nr_punti_efficienza", intent.GetStringExtra("nr_punti_efficienza"));
                values.Add("elettrodomestico", intent.GetStringExtra("elettrodomestico"));
                values.Add("percentuale_elettrodomestico", intent.GetStringExtra("percentuale_elettrodomestico"));
                values.Add("attivita", intent.GetStringExtra("attivita"));
                values.Add("percentuale_attivita", intent.GetStringExtra("percentuale_attivita"));
                values.Add("titolo_consiglio", intent.GetStringExtra("titolo_consiglio"));
                values.Add("text_consiglio", intent.GetStringExtra("text_consiglio"));
                values.Add("tipo_consilgio", intent.GetStringExtra("tipo_consilgio"));
                values.Add("is_alerts", intent.GetStringExtra("is_alerts"));
                values.Add("type_cliente", intent.GetStringExtra("type_cliente"));
                values.Add("contatore", intent.GetStringExtra("contatore"));
                values.Add("url_plot", intent.GetStringExtra("url_plot"));
                // Produces a JSON object keyed by the extra names, with null for any extra that
                // was absent.
                string json = JsonConvert.SerializeObject(values);

                (Xamarin.Forms.Application.Current as App).NewNotification(json);
            }
        }
    }
}
