/*
 * Decides whether the Midori carousel applies to the current light supply, and opens a micro-app
 * home for a tapped carousel item. InitializeLogic resets three flags, hides the card, the
 * underline layout and the carousel, then sets the flags from
 * SavedEntityInstance.CurrentLightSupply before calling HandleMidoriVisibility. LaunchMidori takes
 * the tapped item's house_id, configures the micro-app with the client code, JWT and that id, and
 * shows its home only if configuration succeeds. Exceptions are caught and written to the console
 * rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CarouselView.FormsPlugin.Abstractions;
using DaldeTor;
using Newtonsoft.Json;
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinEssentialsConnectivity = Xamarin.Essentials.Connectivity;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarouselMidoriView : ContentView
    {

        /// <summary>
        /// The default is false, so IsInHomePage reads false until it is set from XAML or code.
        /// </summary>
        public static readonly BindableProperty IsInHomePageProperty =
        BindableProperty.Create(nameof(IsInHomePage), typeof(bool), typeof(CarouselMidoriView), false);

        public bool IsInHomePage
        {
            get => (bool)GetValue(IsInHomePageProperty);
            set => SetValue(IsInHomePageProperty, value);
        }

        public async void InitializeLogic()
        {
            try
            {
                //debemos verificar que el cliente posea el vaEnergyMeter activo

                energyMeterActive = false;
                // All flags are cleared first so that a repeated call with a null or disconnected
                // supply leaves them false instead of keeping earlier values.
                hasLightSupply = false;
                has2G = false;
                MonitorConsuptionMidoriCardDesc.IsVisible = false;
                JoinTextUnderlineLayout.IsVisible = false;
                carouselMidori.IsVisible = false;

                var lightSupply = SavedEntityInstance.CurrentLightSupply;



                if (lightSupply != null)
                {
                    // A null statusAsset is treated like "Disconnected": either way the supply is
                    // not counted and all three flags stay false.
                    if (lightSupply.statusAsset != null && lightSupply.statusAsset != "Disconnected")
                    {
                        hasLightSupply = true;
                        // The check is an exact, case-sensitive match, so "G" sets has2G and "g"
                        // does not.
                        has2G = lightSupply.meterType == "G";
                        // True only when some vas entry has one of the two energy-meter codes and
                        // the status "Active"; a null infoOffer or vas list gives false through
                        // the ?? operator.
                        energyMeterActive = lightSupply.infoOffer?.vas?.Any(x => (x.vasCode == FenrelioApiConstants.VasEnergyMeterIncluded || x.vasCode == FenrelioApiConstants.VasEnergyMeter) && x.vasStatus == "Active") ?? false;
                    }
                    
                }

                // Runs whether or not a usable supply was found, so the view always reflects the
                // freshly reset flags.
                HandleMidoriVisibility();

            }
            catch (Exception ex)
            {
                // If anything above throws, HandleMidoriVisibility is skipped and only the busy
                // state is cleared.
                midoriViewModel.IsBusy = false;
            }

        }

        public async void LaunchMidori(object sender, EventArgs e)
        {
            try
            {
                // Returns silently unless the sender is a StackLayout whose BindingContext is a
                // MidoriHomeWidget.
                var selectedItem = (sender as StackLayout)?.BindingContext as MidoriHomeWidget;

                if (selectedItem == null)
                {
                    return;
                }

                try
                {
                    Console.Write($"init microapp Fenrelio_AccountId: {SavedEntityInstance.Fenrelio_AccountId}");
                    // Logs only whether the token exists, never its value.
                    Console.Write($"init microapp SavedEntityInstance.JWTToken: {(string.IsNullOrEmpty(SavedEntityInstance.JWTToken) ? "missing" : "present")}");
                    Console.Write($"iselectedItem.reference: {selectedItem.Reference}");

                    // Assumes IntentParams is a Dictionary<string, object> holding "house_id";
                    // otherwise the cast or lookup throws and the inner catch logs it.
                    object idObjectValue = ((Dictionary<string, object>)selectedItem.IntentParams)["house_id"];


                    Console.Write($"iselectedItem.reference: {((Dictionary<string, object>)selectedItem.IntentParams)["house_id"].GetType()}");
                    // Only a boxed long is accepted: an int 42 or the string "42" goes to the else
                    // branch.
                    if (idObjectValue is long longValue)
                    {
                        // For example, 12345L becomes "12345", the form that ConfigureMicroApp
                        // receives.
                        string idAsString = idObjectValue.ToString();
                        
                        Console.WriteLine($"house_id as string: {idAsString}");

                        var configHomeAppResult = await SavedEntityInstance.MicroappLib.ConfigureMicroApp(SavedEntityInstance.CurrentUserStatic.ClientCode, SavedEntityInstance.JWTToken, idAsString);
                        Console.ForegroundColor = ConsoleColor.Red;
                        Console.Write($"configure microapp in LaunchMidori result: {configHomeAppResult}");
                        Console.ResetColor();
                        // When configuration returns false, the micro-app home is not shown and
                        // only the logged result remains.
                        if (configHomeAppResult)
                        {
                            var result = await SavedEntityInstance.MicroappLib.ShowMicroAppHome();
                            Console.Write($"launch result --> {result}");
                        }
                    }
                    else
                    {
                        Console.WriteLine("Value is not an integer.");
                    }

                }
                catch (Exception ex)
                {
                    Console.Write($"configure result exception --> {ex}");
                }
            }
            catch (Exception ex)
            {
                Console.Write($"launch result exception --> {ex}");
            }
        }

        /// <summary>
        /// Passes SavedEntityInstance.SelectedPunto to GoToMidori.LaunchMidoriAsync and logs any
        /// exception instead of rethrowing it to the caller.
        /// </summary>
        private async Task LaunchFt()
        {
            try
            {
                Console.Write($"launching ft midori");

                await GoToMidori.LaunchMidoriAsync(SavedEntityInstance.SelectedPunto);
            }
            catch (Exception ex)
            {
                Console.Write($"midori result exception {ex}");
            }
        }

    }
}
