/*
 * Shows five translated offer-and-service help options in a list and opens the matching help page
 * when one is tapped. RefreshListItems builds the labels from translation keys Option0 to Option4
 * and binds them to the list. element_Tapped looks up the same keys again to tell which option the
 * tap parameter carries, then pushes the page for it. The back button pops this page off the
 * navigation stack.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Helpers;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.OfferAndServicePages;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.OfferAndServicePages.PromoActivationPages;
using CalbeVio.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferAndServicePage : BaseContentPage
    {
        public OfferAndServicePage()
        {
            // InitializeComponent has to run before RefreshListItems, because that method sets
            // ItemsSource on the list control created from the XAML.
            InitializeComponent();
            RefreshListItems();
            Utilities.TraceAnalyticsPage("page_OFFERANDSERVICE", null);
        }

        protected void RefreshListItems()
        {
            // Labels are added in key order Option0 to Option4, so the list shows them in that
            // order, and element_Tapped keys its branches on the same translations.
            List<string> offContents = new List<string>();
            offContents.Add(TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_OfferAndService_Option0"));
            offContents.Add(TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_OfferAndService_Option1"));
            offContents.Add(TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_OfferAndService_Option2"));
            offContents.Add(TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_OfferAndService_Option3"));
            offContents.Add(TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_OfferAndService_Option4"));
            // Assigning a new list replaces whatever items were bound before.
            list.ItemsSource = offContents;
        }

        private async void backButton(System.Object sender, EventArgs e)
        {
            // Removes this page so the page that pushed it shows again.
            await Navigation.PopAsync();
        }

        /// <summary>
        /// method used by the 'TapGestureRecognizer' Tapped event to handle redirection
        /// </summary>
        /// <param name="sender">the view clicked by user</param>
        /// <param name="e">the tap event data, carrying the clicked option as parameter</param>
        private void element_Tapped(System.Object sender, EventArgs e)
        {
            // The tap parameter is checked against each translated label in turn, and the first
            // match picks the page to open. A parameter that matches none of the five labels
            // leaves navigation unchanged.
            if (((TappedEventArgs)e).Parameter == (object)TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_OfferAndService_Option0"))
            {
                PromoActivationPage page = new PromoActivationPage();
                Navigation.PushAsync(page);
            }
            else if (((TappedEventArgs)e).Parameter == (object)TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_OfferAndService_Option1"))
            {
                AdditionalServicePage page = new AdditionalServicePage();
                Navigation.PushAsync(page);
            }
            else if (((TappedEventArgs)e).Parameter == (object)TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_OfferAndService_Option2"))
            {
                AfterthoughtPage page = new AfterthoughtPage();
                Navigation.PushAsync(page);
            }
            else if (((TappedEventArgs)e).Parameter == (object)TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_OfferAndService_Option3"))
            {
                RequestInfo page = new RequestInfo();
                Navigation.PushAsync(page);
            }
            else if (((TappedEventArgs)e).Parameter == (object)TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_OfferAndService_Option4"))
            {
                SendComplaint page = new SendComplaint();
                Navigation.PushAsync(page);
            }
        }
    }
}
