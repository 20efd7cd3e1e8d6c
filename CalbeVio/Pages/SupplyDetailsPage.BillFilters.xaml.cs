/*
 * Builds the bill list and filter panel for one supply's detail page. Bills are sorted newest
 * first by BUDAT, and a copy of that list is bound as the visible list. Two bindable layouts are
 * filled: one from fixed period options, the other from the cached CMS statuses whose type
 * mentions billing. Each period row holds a radio button in one shared group, and each status is a
 * filter button, so changes reach the page's handlers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages.ProfilePages.SupportPages.MyRequestsPages;
using CalbeVio.ViewModels;
using CalbeVio.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Crashes;
using Xamarin.CommunityToolkit.UI.Views;

namespace CalbeVio.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplyDetailsPage : BaseContentPage {
        SupplyDetailViewModel ViewModel;
        List<Data0055> Bills;
        ObservableCollection<Filter> listStatusFilters;
        /// <summary>
        /// Created once per page; each title also becomes its radio button's Value, so a handler
        /// can tell the picked period by its text.
        /// </summary>
        ObservableCollection<PeriodFilter> listPeriodFilters = new ObservableCollection<PeriodFilter>(new[] { "Ultimi 3 mesi", "Ultimi 6 mesi", "Ultimi 12 mesi", "Periodo" }.Select(t => new PeriodFilter { title = t }));

        public SupplyDetailsPage(InfoPunto supply, string idFattura = null, string idFornitura = null, bool showBills = false) {
            BindingContext = ViewModel = new SupplyDetailViewModel(supply);
            InitializeComponent();
            // Bills keeps the full sorted list, while ListFiltered gets its own copy, so narrowing
            // the visible list never loses bills.
            Bills = ViewModel.ListFiltered.OrderByDescending(b => b.BUDAT).ToList();
            ViewModel.ListFiltered = Bills.ToList();
            // Status code goes into value and its display text into title.
            listStatusFilters = new ObservableCollection<Filter>(SavedEntityInstance.CMSStatus.Where(s => s.StatusType.Contains("BILLING")).Select(s => new Filter { value = s.StatusCode, title = s.StatusValue }));
            BindableLayout.SetItemTemplate(stackRadioButtonsFilters, new DataTemplate(CreateFilterOptionView));
            BindableLayout.SetItemsSource(stackRadioButtonsFilters, listPeriodFilters);
            BindableLayout.SetItemTemplate(stackStatusFilters, new DataTemplate(CreateFilterButtonView));
            BindableLayout.SetItemsSource(stackStatusFilters, listStatusFilters);
            signedLastElement();
            BindableLayout.SetItemsSource(BillsList, ViewModel.ListFiltered);
            ArePaymentsRegular();
            setActiveSelfReading();
            // The bills view opens at once when a bill id is passed or showBills is set.
            if (idFattura != null || showBills)
                Bills_TAPPED(null, null);
        }

        /// <summary>
        /// Page resources win over application resources; a key missing from both makes the
        /// application dictionary throw.
        /// </summary>
        private object GetStaticResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private View CreateFilterOptionView() {
            var layout = new StackLayout { Orientation = StackOrientation.Horizontal };

            var titleLabel = new Label {
                Style = (Style)GetStaticResource("labelSmall"),
                TextColor = (Color)GetStaticResource("Purple")
            };
            titleLabel.SetBinding(Label.TextProperty, "title");
            layout.Children.Add(titleLabel);

            var radioButton = new RadioButton();
            radioButton.CheckedChanged += RadioButton_CheckedChanged;
            radioButton.ControlTemplate = (ControlTemplate)GetStaticResource("CustomRadioTemplate");
            // The shared group makes the period buttons mutually exclusive.
            radioButton.GroupName = "filters";
            radioButton.HorizontalOptions = LayoutOptions.EndAndExpand;
            // TwoWay writes the checked state back into the PeriodFilter, keeping the model in
            // step with the UI.
            radioButton.SetBinding(RadioButton.IsCheckedProperty, "isChecked", BindingMode.TwoWay);
            radioButton.SetBinding(RadioButton.ValueProperty, "title");
            layout.Children.Add(radioButton);

            return layout;
        }

        private View CreateFilterButtonView() {
            var filterButton = new ButtonFilter();
            filterButton.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0, 0, 10, 10));
            filterButton.SetBinding(ButtonFilter.TitleTextProperty, "title");
            // TwoWay lets a selection change on the button flow back into the Filter's isSelected.
            filterButton.SetBinding(ButtonFilter.isSelectedProperty, "isSelected", BindingMode.TwoWay);

            var tapGesture = new TapGestureRecognizer();
            // Each button gets its own recognizer, but all of them share one handler.
            tapGesture.Tapped += TapGestureRecognizer_Tapped_5;
            filterButton.GestureRecognizers.Add(tapGesture);

            return filterButton;
        }
    }
}
