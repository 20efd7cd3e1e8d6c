/*
 * Shows three translated help topics in a list and opens the matching page when one is tapped. The
 * constructor fills the list from three translation keys and logs a page view. The tap handler
 * looks up the same keys again to choose which page to push, so the labels and the comparisons
 * must use identical keys. The back handler returns to the previous page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Helpers;
using CalbeVio.Pages.ProfilePages.SettingsPages;
using CalbeVio.Utility;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistryPage : BaseContentPage
    {
        public RegistryPage()
        {
            InitializeComponent();
            // These strings are both the visible row text and the values element_Tapped compares
            // against. Row order follows this list.
            List<String> registry = new List<String> { TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_Registry_CadastalData"), TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_Registry_InfoContact"), TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_Registry_ChangePass") };
            list.ItemsSource = registry;
            Utilities.TraceAnalyticsPage("page_REGISTRY");
        }
        private async  void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
        void element_Tapped(object sender, EventArgs e)
        {
            // If the parameter matches none of the three labels, no page is opened.
            object Parameter = (e as TappedEventArgs).Parameter;
            // tipo de tag que chegou
            if (Parameter == (object)TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_Registry_CadastalData"))
            {
                CadastalDataPage cadastalDataPage = new CadastalDataPage();
                Navigation.PushAsync(cadastalDataPage);
            }
            else if (Parameter == (object)TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_Registry_InfoContact"))
            {
                PersonalDataPage personalDataPage = new PersonalDataPage();
                Navigation.PushAsync(personalDataPage);
            }
            else if (Parameter == (object)TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_Registry_ChangePass"))
            {
                ChangePasswordPage changePasswordPage = new ChangePasswordPage();
                Navigation.PushAsync(changePasswordPage);
            }
        }
    }
}
