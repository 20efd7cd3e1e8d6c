/*
 * Shows a single-entry help list for consumption topics, labelled with the translated self-reading
 * text, and records a page view for analytics. The back button pops this page off the navigation
 * stack, and tapping the list entry pushes a new SelfReadingPage when the tap's parameter matches
 * that same translated label.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Helpers;
using Microsoft.AppCenter.Analytics;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using CalbeVio.Utility;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsumptionPage : BaseContentPage
    {
        public ConsumptionPage()
        {
            InitializeComponent();
            // The entry text comes from the same translation key that element_Tapped compares
            // against, so changing one key means changing both.
            List<String> _list = new List<string>
            {
                TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_Consumption_Self-reading")
            };
            list.ItemsSource = _list;
            Utilities.TraceAnalyticsPage("page_CONSUMPTION");
        }


        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        void element_Tapped(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if the handler receives event args that are not
            // TappedEventArgs.
            TappedEventArgs _tapped = (TappedEventArgs)e;
            if (_tapped.Parameter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_Consumption_Self-reading"))
            {
                SelfReadingPage _page = new SelfReadingPage();
                Navigation.PushAsync(_page);
            }
        }
    }
}
