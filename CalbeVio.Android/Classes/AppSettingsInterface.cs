/*
 * Opens the system app-details settings page for a fixed package name; the assembly attribute
 * registers the class as the Android IAppSettingsHelper for DependencyService.
 */
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Provider;
using MyApp.Droid;
using CalbeVio.Helpers;
using static Android.Provider.ContactsContract.CommonDataKinds;
using static Xamarin.Essentials.Platform;

[assembly: Xamarin.Forms.Dependency(typeof(AppSettingsInterface))]
namespace MyApp.Droid
{
    public class AppSettingsInterface : IAppSettingsHelper
    {
        public void OpenAppSettings()
        {
            var intent = new Intent(global::Android.Provider.Settings.ActionApplicationDetailsSettings);
            // NewTask is required because the activity is started from the application context
            // rather than from an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            var packagename = "com.example.mobileapp";
            // The settings action reads the target app from a package-scheme URI built from the
            // literal name.
            var uri = global::Android.Net.Uri.FromParts("package", packagename, null);
            intent.SetData(uri);
            Android.App.Application.Context.StartActivity(intent);
        }
    }
}
