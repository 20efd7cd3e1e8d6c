using CalbeVio.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using CalbeVio.Models;
using System.Runtime.CompilerServices;
using CalbeVio.Pages.Midori;
using DaldeTor;
using System.Linq;
using CalbeVio.Utility;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarouselMidoriView : ContentView
    {
        public bool energyMeterActive;
        public bool hasLightSupply;
        public bool has2G;

        public static readonly BindableProperty IsInHomePageProperty = BindableProperty.Create(
           propertyName: "IsInHomePage",
           returnType: typeof(bool),
           declaringType: typeof(CarouselMidoriView),
           defaultValue: true);

        private readonly MidoriViewModel midoriViewModel = new MidoriViewModel();
        public CarouselMidoriView()
        {
            InitializeComponent();

            BindingContext = midoriViewModel;
        }

        public async void InitializeData()
        {
            var lightSupply = SavedEntityInstance.CurrentLightSupply;
            has2G = lightSupply?.meterType == "G";
            energyMeterActive = lightSupply?.infoOffer?.vas?.Any(x => (x.vasCode == FenrelioApiService.FenrelioApiConstants.VasEnergyMeterIncluded || x.vasCode == FenrelioApiService.FenrelioApiConstants.VasEnergyMeter) && x.vasStatus == "Active") ?? false;
            HandleMidoriVisibility();
        }

        private async void HandleMidoriVisibility()
        {
            if (energyMeterActive)
            {
                if (has2G)
                {
                    if (!SavedEntityInstance.IsMidoriAvailable)
                    {
                        ShowComingSoonMessage();
                    }
                    else
                    {
                        // Handle async operations
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var status = await midoriViewModel.GetMidoriWidgetList(SavedEntityInstance.CurrentLightSupply, IsInHomePage);

                            if (status)
                            {
                                ShowWidgetList();
                            }
                            else
                            {
                                ShowComingSoonMessage();
                            }

                            
                            Console.ForegroundColor = ConsoleColor.Red; // Change the color    
                            Console.WriteLine($"\nError: GetMidoriWidgetList {status} -> Widget number: {midoriViewModel.WidgetLists.Count()}\n");
                            Console.ResetColor(); // Reset the color
                        });
                    }
                }
                else
                {
                    midoriCard.IsVisible = false;
                }
            }
            else
            {
                ShowActivationCard();
            }
            midoriViewModel.IsBusy = false;

        }

        public void ShowActivationCard()
        {
            MonitorConsuptionMidoriCardLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Midori_0");
            MonitorConsuptionMidoriCard.IsVisible = true;
            carouselMidori.IsVisible = false;
            MonitorConsuptionMidoriCardDesc.IsVisible = true;
            JoinTextUnderlineLayout.IsVisible = true;
            midoriCard.IsVisible = true;
        }

        public void ShowComingSoonMessage()
        {
            MonitorConsuptionMidoriCardLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Midori_1");
            MonitorConsuptionMidoriCard.IsVisible = true;
            carouselMidori.IsVisible = false;
            midoriCard.IsVisible = true;
        }

        public void ShowWidgetList()
        {
            MonitorConsuptionMidoriCard.IsVisible = false;
            carouselMidori.IsVisible = true;
            midoriCard.IsVisible = true;
            BindingContext = midoriViewModel;
        }


        public void Midori_Tapped(object sender, EventArgs e)
        {
            // specify button
            var stackLayout = sender as StackLayout;
            if (stackLayout != null && stackLayout.BindingContext != null)
            {
                var midoriHomeWidget = stackLayout.BindingContext as MidoriHomeWidget;
                if (midoriHomeWidget != null)
                {
                    Utilities.TraceAnalyticsPage("page_MIDORI_WIDGET_" + midoriHomeWidget.WidgetType);
                }
            }
            if (energyMeterActive)
            {
                LaunchMidori(sender);
            }
            else
            {
                Navigation.PushAsync(new MidoriInfoPage(SavedEntityInstance.CurrentLightSupply, true, false));
            }
        }

        #region Midori

        private async void LaunchMidori(object sender)
        {
            try
            {
                // specify button
                var stackLayout = sender as StackLayout;

                string url = string.Empty;
                if (stackLayout != null)
                {
                    MidoriHomeWidget widget = stackLayout.BindingContext as MidoriHomeWidget;
                    if (widget != null)
                    {
                        url = widget.GoToUrl; //This is URL not Widget display
                    }
                }

#if DEBUG
                if (EndpointFactory.CurrentEndpoint != EndpointFactory.Env.Production)
                {
                    if (url.Contains("shop.example"))
                    {
                        url = "https://dev.shop.example/";
                    }
                    else if (url.ToLower().Contains("daily-deal"))
                    {
                        url = "https://dev.shop.example/daily-deal";
                    }
                    else if (url.ToLower().Contains("love-shop"))
                    {
                        url = "https://dev.shop.example/love-shop";
                    }
                    else if (url.ToLower().Contains("scratch-light"))
                    {
                        url = "https://dev.shop.example/scratch-light";
                    }
                    else if (url.ToLower().Contains("midori-brand"))
                    {
                        url = "https://dev.shop.example/brand-flash-sale";
                    }
                }
#endif

                await MidoriHelper.LaunchMidori(IsInHomePage, url, stackLayout?.BindingContext as MidoriHomeWidget);
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region Xamarin Properties

        public bool IsInHomePage
        {
            get => (bool)GetValue(IsInHomePageProperty);
            set => SetValue(IsInHomePageProperty, value);
        }

        #endregion

        #region Handle Event
        // Define the event
        public event ShowConsuptionMonitorInfoClickHandler ShowConsuptionMonitorInfo;

        // Define the delegate
        public delegate void ShowConsuptionMonitorInfoClickHandler(object sender, EventArgs e);

        private void ShowConsuptionMonitorInfo_Tapped(object sender, EventArgs e)
        {
            // Raise the event
            ShowConsuptionMonitorInfo?.Invoke(sender, e);

        }

        #endregion
    }
}
