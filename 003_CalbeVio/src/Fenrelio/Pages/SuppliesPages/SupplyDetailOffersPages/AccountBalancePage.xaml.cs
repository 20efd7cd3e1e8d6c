using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Interfaces;
using CalbeVio.Models;
using CalbeVio.Pages.DocsPages;
using CalbeVio.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountBalancePage : BaseContentPage
    {
        public AccountBalancePage()
        {
            InitializeComponent();
            var filters = new List<FilterTitle>()
            {
                new FilterTitle { title ="Todos", isChecked = true },
                new FilterTitle { title ="Débitos", isChecked = false },
                new FilterTitle { title ="Consumos", isChecked = false },
                new FilterTitle { title ="Recargas", isChecked = false },
                new FilterTitle { title ="Fenrelio", isChecked = false },
                new FilterTitle { title ="custom", isChecked = false },
            };
            // The template is set before the items source, so every item is built as a label and
            // radio row.
            BindableLayout.SetItemTemplate(stackRadioButtonsFilters, CreateFilterTemplate());
            BindableLayout.SetItemsSource(stackRadioButtonsFilters, filters);

            // Both pickers accept only today and the 90 days before it. Start-before-end ordering
            // is not enforced here but is checked later in GetFilter.
            StartDatePicker.MaximumDate = DateTime.Now;
            StartDatePicker.MinimumDate = DateTime.Now.AddDays(-90);
            EndDatePicker.MaximumDate = DateTime.Now;
            EndDatePicker.MinimumDate = DateTime.Now.AddDays(-90);

            // The popup starts hidden: the overlay is invisible and the frame is pushed 1000 units
            // down, which ShowFilterPopUp and HideFilterPopUp reverse.
            FilterBillsOverlay.IsVisible = false;
            FrameFilterPopUp.TranslationY = 1000;

            ResetButton.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(async () => await AplyFilterAsync(true)) });

            applyFiltersButton.Clicked += async (sender, e) =>
            {
                // The button is dimmed and disabled while a request runs. AplyFilterAsync restores
                // it even when GetFilter returns null after an invalid range.
                applyFiltersButton.IsEnabled = false;
                applyFiltersButton.Opacity = 0.5;
                await AplyFilterAsync(false);
            };

            // Blocks the constructor until secure storage answers. When a value is present, only
            // the "ExistsParameter" preference is removed and no filter is applied here.
            var existsParameterCode = SecureStorage.GetAsync("exists_parameter").Result;

            if (!string.IsNullOrEmpty(existsParameterCode))
                Preferences.Remove("ExistsParameter");
            else
            {
                var showFiltersCalendar = Preferences.Get("ShowFiltersCalendar", true);
                if (showFiltersCalendar)
                {
                    ShowFilterPopUp();
                    Preferences.Set("ShowFiltersCalendar", false);
                }
                else
                    Device.BeginInvokeOnMainThread(async () => await AplyFilterAsync(true));
            }
        }

        /// <summary>
        /// Each row holds the label at index 0 and the radio at index 1. GetFilter and
        /// AplyFilterAsync read LogicalChildren[1], so changing the child order breaks them. All
        /// radios share the group "filters", so checking one unchecks the others.
        /// </summary>
        private DataTemplate CreateFilterTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label { Style = (Style)FindResource("labelSmall"), TextColor = (Color)FindResource("Purple") };
                label.SetBinding(Label.TextProperty, new Binding("title"));

                var radioButton = new RadioButton { GroupName = "filters", HorizontalOptions = LayoutOptions.EndAndExpand, ControlTemplate = (ControlTemplate)FindResource("CustomRadioTemplate") };
                radioButton.SetBinding(RadioButton.ValueProperty, new Binding("title"));
                radioButton.SetBinding(RadioButton.IsCheckedProperty, new Binding("isChecked", mode: BindingMode.TwoWay));
                radioButton.CheckedChanged += RadioButton_CheckedChanged;

                return new StackLayout { Orientation = StackOrientation.Horizontal, Children = { label, radioButton } };
            });
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// This fires for both the unchecked and the newly checked button; only the checked one
        /// decides, so the calendar is visible exactly while "custom" is selected.
        /// </summary>
        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (sender is RadioButton radioButton)
            {
                if (radioButton.IsChecked)
                {
                    CalendarFilter.IsVisible = radioButton.Value.ToString().Equals("custom", StringComparison.OrdinalIgnoreCase);
                }
            }
        }

        /// <summary>
        /// Substring tests run in order, gas then electricity then water, so the first match wins.
        /// Null is returned when the preference is missing or matches none, which leaves "product="
        /// empty in the custom query.
        /// </summary>
        private string GetProduct()
        {
            string suppliesType = Preferences.Get("TypeSupply", null);
            if (string.IsNullOrEmpty(suppliesType)) return null;
            if (suppliesType.Contains("Gas Domiciliario")) return "gas";
            if (suppliesType.Contains("Electricidad")) return "energy";
            if (suppliesType.Contains("Agua")) return "water";
            return null;
        }

        /// <summary>
        /// Returns the title of the checked radio. For "custom", a start date after the end date
        /// shows an alert and yields null, so no request is made. Otherwise it tracks analytics,
        /// where a failure is only logged, and returns the query at once.
        /// </summary>
        private async Task<string> GetFilter()
        {
            string nameFilter = null;
            foreach (var viewFilter in stackRadioButtonsFilters.Children)
            {
                var radioButton = (RadioButton)viewFilter.LogicalChildren[1];
                if (radioButton.IsChecked)
                    nameFilter = radioButton.Value.ToString();
                if (radioButton.Value.ToString() == "custom")
                {
                    if (radioButton.IsChecked)
                    {
                        // Validate corrext date
                        if (StartDatePicker.Date > EndDatePicker.Date)
                        {
                            await DisplayAlert("Fechas incorrectas", "La fecha de inicio es mayor a la fecha de término", "OK");
                            nameFilter = null;
                        }
                        else
                        {
                            try
                            {
                                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Calendario_Rango_Fechas", new Dictionary<string, string>() {
                                {"Fecha_inicio", StartDatePicker.Date.ToString()},
                                { "Fecha_fin", EndDatePicker.Date.ToString()} });
                            }
                            catch (Exception e)
                            {
                                Manager.CreateNewLog(Tag: "AccountBalancePage", Details: "Analytics.TrackEvent (Calendario_Rango_Fechas)-> Method Name: GetFilter" + e.Message + e.StackTrace);
                            }
                            var product = GetProduct();
                            // Dates are written day-month-year with the day and month padded to
                            // two digits; for example, day 5 of month 3 starts with "05-03-".
                            return $"{"custom"}&product={product}&start_date={StartDatePicker.Date.Day.ToString("00")}-{StartDatePicker.Date.Month.ToString("00")}-{StartDatePicker.Date.Year}&end_date={EndDatePicker.Date.Day.ToString("00")}-{EndDatePicker.Date.Month.ToString("00")}-{EndDatePicker.Date.Year}";
                        }
                    }
                }
            }
            return nameFilter;
        }
        private async Task AplyFilterAsync(bool isReset)
        {
            if (isReset)
            {
                foreach (var viewFilter in stackRadioButtonsFilters.Children)
                    ((RadioButton)viewFilter.LogicalChildren[1]).IsChecked = (((RadioButton)viewFilter.LogicalChildren[1]).GroupName == "filters" && ((RadioButton)viewFilter.LogicalChildren[1]).Value.ToString() == "Todos");
            }

            var nameFilter = await GetFilter();
            if (!String.IsNullOrEmpty(nameFilter))
                (BindingContext as BillsViewModel).ExecuteAccountBalanceAll(nameFilter);

            applyFiltersButton.IsEnabled = true;
            applyFiltersButton.Opacity = 1;

            // The slide-out animation is started without awaiting it, so this method returns
            // before the popup has finished hiding.
            HideFilterPopUp();
        }
        private void ShowFilterPopUp()
        {
            FrameFilterPopUp.TranslationY = 0;
            FilterBillsOverlay.IsVisible = true;
        }

        /// <summary>
        /// The overlay is hidden only after the 1000-unit slide-down animation completes.
        /// </summary>
        private async Task HideFilterPopUp()
        {
            await FrameFilterPopUp.TranslateTo(0, 1000);
            FilterBillsOverlay.IsVisible = false;
        }
    }
}
