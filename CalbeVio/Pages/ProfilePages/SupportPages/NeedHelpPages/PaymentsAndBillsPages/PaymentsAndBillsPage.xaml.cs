/*
 * Shows the payments-and-bills help topics as a list of six translated labels and opens a detail
 * page for the one tapped. The constructor binds the labels to the list and records an analytics
 * page view. The tap handler compares the tapped text with the same translations to pick which
 * page to push onto the navigation stack. The back button pops this page.
 */
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Utility;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentsAndBillsPage : BaseContentPage
    {
        public PaymentsAndBillsPage()
        {
            InitializeComponent();

            // Items are the translated texts themselves, not keys, so the tap handler must look up
            // the same keys to recognise them; a label added here needs a matching branch below.
            List<string> items = new List<string>()
            {
                TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_ProofPayment"),
                TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_ChangeSendingMode"),
                TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_installmentPayments"),
                TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_ChangeMethodPayment"),
                TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestExtension"),
                TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestRefund"),
            };
            // list is the list control declared in the page's XAML.
            list.ItemsSource = items;

            // The page name passed here is the identifier reported to analytics for this screen.
            Utilities.TraceAnalyticsPage("page_PAYMENTSANDBILLS");
        }

        async void backButton(object sender, EventArgs e)
        {
            // Removes this page from the stack, returning to the page that pushed it.
            await Navigation.PopAsync();
        }

        void element_Tapped(object sender, EventArgs e)
        {
            // The tap parameter is cast to string and compared with each key's current translation
            // in turn; text matching none of the six falls through all branches and nothing is
            // pushed.
            if ((string)((TappedEventArgs)e).Parameter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_ProofPayment"))
            {
                ProofPaymentPage proofPaymentPage = new ProofPaymentPage();
                // PushAsync is not awaited, so the handler returns before the navigation finishes.
                Navigation.PushAsync(proofPaymentPage);
                return;
            }
            else if ((string)((TappedEventArgs)e).Parameter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_ChangeSendingMode"))
            {
                ModifyModeBillsPage modifyModeBillsPage = new ModifyModeBillsPage();
                Navigation.PushAsync(modifyModeBillsPage);
                return;
            }
            else if ((string)((TappedEventArgs)e).Parameter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_installmentPayments"))
            {
                InstallmentPaymentsPage installmentPaymentsPage = new InstallmentPaymentsPage();
                Navigation.PushAsync(installmentPaymentsPage);
                return;
            }
            else if ((string)((TappedEventArgs)e).Parameter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_ChangeMethodPayment"))
            {
                MethodPaymentPage methodPaymentPage = new MethodPaymentPage();
                Navigation.PushAsync(methodPaymentPage);
                return;
            }
            else if ((string)((TappedEventArgs)e).Parameter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestExtension"))
            {
                Navigation.PushAsync(new RequestExtensionPage());
                return;
            }
            else if ((string)((TappedEventArgs)e).Parameter == TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestRefund"))
            {
                Navigation.PushAsync(new RequestRefundPage());
                return;
            }


        }
    }
}
