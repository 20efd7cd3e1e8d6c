/*
 * Shows a list of translated technical-request labels and opens the matching request page when one
 * is tapped. The constructor builds the list from translation keys, binds it to the list view and
 * records an analytics page trace. The tap handler reads the tapped label and compares it with the
 * translations of the same keys to choose which page to push. The displayed strings and the
 * handler's comparisons both come from TranslateHelper, so both must use the same keys for a tap
 * to reach a page.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Helpers;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages;
using CalbeVio.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TechRequestsPage : BaseContentPage
    {
        public TechRequestsPage()
        {
            // Must run first so that the list control declared in the XAML exists before
            // ItemsSource is assigned below.
            InitializeComponent();

            // Rows appear in the order of this list. Each key here needs a matching branch in
            // element_Tapped, or tapping that row opens nothing.
            List<string> listUtilityService = new List<string>
            {
                TranslateHelper.GetTranslateByKey ("Lbl_Profilo_Support_NeedHelp_TechRequests_GasModificationQuote"),
                TranslateHelper.GetTranslateByKey ("Lbl_Profilo_Support_NeedHelp_TechRequests_MovingGroupLight"),
                TranslateHelper.GetTranslateByKey ("Lbl_Profilo_Support_NeedHelp_TechRequests_PowerVoltageVariation"),
                TranslateHelper.GetTranslateByKey ("Lbl_Profilo_Support_NeedHelp_TechRequests_CheckMeasurementGroup"),
                TranslateHelper.GetTranslateByKey ("Lbl_Profilo_Support_NeedHelp_TechRequests_CheckPressureGas"),
                TranslateHelper.GetTranslateByKey ("Lbl_Profilo_Support_NeedHelp_TechRequests_CheckVoltageLight"),
                TranslateHelper.GetTranslateByKey ("Lbl_Profilo_Support_NeedHelp_TechRequests_Termination"),
                TranslateHelper.GetTranslateByKey ("Lbl_Profilo_Support_NeedHelp_TechRequests_ChangeUseGas"),
                TranslateHelper.GetTranslateByKey ("Lbl_Profilo_Support_NeedHelp_TechRequests_BudgetApproval")
            };

            list.ItemsSource = listUtilityService;

            // Logs a visit under this page's analytics identifier each time the page is
            // constructed.
            Utilities.TraceAnalyticsPage(TranslateHelper.TraceAnalyticsPage.page_TECHREQUESTS.ToString());

        }

        /// <summary>
        /// Pops this page off the navigation stack, returning the user to the page that pushed it.
        /// </summary>
        async void backButton(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        void element_Tapped(System.Object sender, System.EventArgs e)
        {
            // The tap's parameter arrives typed as object and is expected to hold the tapped row's
            // label.
            var selectedFilter = ((TappedEventArgs)e).Parameter;

            // Branches are checked top to bottom, and the first label that matches decides the
            // page. If the label matches none of them, no page is pushed. Adding a request type
            // means adding its key to the constructor list and a branch here.
            if (selectedFilter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_TechRequests_GasModificationQuote"))
            {
                var page = new GasModificationQuotePage();
                Navigation.PushAsync(page);
            } else if (selectedFilter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_TechRequests_MovingGroupLight"))
            {
                var page = new MovingGroupLightPage();
                Navigation.PushAsync(page);
            } else if (selectedFilter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_TechRequests_PowerVoltageVariation"))
            {
                var page = new PowerVoltageVariationPage();
                Navigation.PushAsync(page);
            } else if (selectedFilter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_TechRequests_CheckMeasurementGroup"))
            {
                var page = new CheckMeasurementGroupPage();
                Navigation.PushAsync(page);
            } else if (selectedFilter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_TechRequests_CheckPressureGas"))
            {
                var page = new CheckPressureGasPage();
                Navigation.PushAsync(page);
            } else if (selectedFilter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_TechRequests_CheckVoltageLight"))
            {
                var page = new CheckVoltageLightPage();
                Navigation.PushAsync(page);
            }
            else if (selectedFilter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_TechRequests_Termination"))
            {
                var page = new TerminationPage();
                Navigation.PushAsync(page);
            }
            else if (selectedFilter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_TechRequests_ChangeUseGas"))
            {
                var page = new ChangeUseGasPage();
                Navigation.PushAsync(page);
            }
            else if (selectedFilter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_TechRequests_BudgetApproval"))
            {
                var page = new BudgetApprovalPage();
                Navigation.PushAsync(page);
            }
        }
    }
}
