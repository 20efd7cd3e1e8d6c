/*
 * Shows a filter popup listing four period choices as radio buttons, and slides it into view as
 * soon as the page is built. Picking a period reveals the reset button and shows the calendar only
 * for the custom-period choice. Dismissing the popup slides it down before hiding its overlay.
 */
using CalbeVio.Controls;
using CalbeVio.Pages.ProfilePages.SupportPages.MyRequestsPages;
using CalbeVio.ViewModel;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountBalancePage : BaseContentPage
    {
        BaseViewModel viewModel = new BaseViewModel();
        /// <summary>
        /// Titles come from translation keys and each item starts unchecked; the collection becomes
        /// the item source of the radio button stack.
        /// </summary>
        readonly ObservableCollection<PeriodFilter> listPeriodFilters = new ObservableCollection<PeriodFilter>()
        {
            new PeriodFilter(){ title =  CalbeVio.Helpers.ZenvotecTranslateHelper.GetTranslateByKey("bills_page_private_area_period_select_3_month"), isChecked = false},
            new PeriodFilter(){ title = CalbeVio.Helpers.ZenvotecTranslateHelper.GetTranslateByKey("bills_page_private_area_period_select_6_month"), isChecked = false},
            new PeriodFilter(){ title = CalbeVio.Helpers.ZenvotecTranslateHelper.GetTranslateByKey("bills_page_private_area_period_select_12_month"), isChecked = false},
            new PeriodFilter(){ title = CalbeVio.Helpers.ZenvotecTranslateHelper.GetTranslateByKey("bills_page_private_area_period_select_period"), isChecked = false}
        };
        public AccountBalancePage()
        {
            // The binding context is assigned before the XAML loads, so its bindings resolve
            // against viewModel as the elements are created.
            BindingContext = viewModel;
            InitializeComponent();

            BindableLayout.SetItemsSource(stackRadioButtonsFilters, listPeriodFilters);

            // Null arguments are passed because the handler ignores them; the call is not awaited,
            // so the constructor returns while the slide-in runs.
            ShowPopUpFilters(null, null);
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
        private async void HideFilterPopup(object sender, EventArgs e)
        {
            // Moves the frame 1000 units down over 500 ms; the overlay is hidden only once this
            // finishes, so the slide stays visible.
            await FrameFilterPopUp.TranslateTo(0, 1000, 500);
            FilterBillsOverlay.IsVisible = false;
        } 
        async void ShowPopUpFilters(object sender, EventArgs e)
        {
            // The overlay is made visible first so the frame can be seen as it animates back to
            // its resting offset of 0,0.
            FilterBillsOverlay.IsVisible = true;
            await FrameFilterPopUp.TranslateTo(0, 0, 500);
        } 

        void applyFiltersButton_Clicked(object sender, EventArgs e)
        {

        }
        private void ResetFilters(object sender, EventArgs e)
        {

        }

        void RadioButton_CheckedChanged(Object sender, CheckedChangedEventArgs e)
        {
            var clickedRadioButton = sender as RadioButton;
            // Any check change shows the reset button; nothing in this handler hides it again.
            ResetButton.IsVisible = true;
            // Only "Periodo" shows the calendar; every other value hides it, including null when
            // Value is not a string.
            switch (clickedRadioButton.Value as string)
            {
                case "Ultimi 3 mesi":
                    CalendarFilter.IsVisible = false;
                    break;
                case "Ultimi 6 mesi":
                    CalendarFilter.IsVisible = false;
                    break;
                case "Ultimi 12 mesi":
                    CalendarFilter.IsVisible = false;
                    break;

                case "Periodo":
                    CalendarFilter.IsVisible = true;
                    break;
                default:
                    CalendarFilter.IsVisible = false;
                    break;
            }
        }
    }
}
