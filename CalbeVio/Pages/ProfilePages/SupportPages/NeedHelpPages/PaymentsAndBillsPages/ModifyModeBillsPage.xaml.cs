/*
 * Shows the supply list held by PaymentsAndBillsViewModel and opens ChangeSendingDataPage for a
 * tapped supply. On construction it queries the Web0061 service. If any ModifyPaymentData case has
 * one of the listed statuses, it shows an alert and leaves the page. The check is started without
 * being awaited, so the list binding and analytics call run while the request is pending.
 */
using System;
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WebPml5 = CalbeVio.Models.FenrelioApiResponses.Web0061Response;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    public partial class ModifyModeBillsPage : BaseContentPage
    {
        PaymentsAndBillsViewModel viewModel = new PaymentsAndBillsViewModel();
        public ModifyModeBillsPage()
        {
            // Setting the context before InitializeComponent lets the XAML bindings resolve
            // against viewModel as soon as they load.
            BindingContext = viewModel;
            InitializeComponent();
            // async void and not awaited: the constructor carries on, and an exception from the
            // request is not caught here.
            checkIsRunningProcess();
            
            BindableLayout.SetItemsSource(list, viewModel.listSupplies);
            
            Utilities.TraceAnalyticsPage("page_MODIFICYMODEBILLS", null);
        }
        

        async void backButton(object sender, EventArgs e) {
            await Navigation.PopAsync();
        }

        private async void checkIsRunningProcess() {

            viewModel.IsBusy = true;
            WebPml5 result = await viewModel.GetWeb0061Data();

            if (result != null) {
                viewModel.removeLoader();
                foreach (Responsejson0061 c in result.data.responseJson)
                {
                    if (c.caseType == "ModifyPaymentData") {
                        // The first matching case ends the method; later cases are not examined.
                        if (c.caseStatus == "WKNG" || c.caseStatus == "DRFT" || c.caseStatus == "Working" || c.caseStatus == "Working" || c.caseStatus == "ADJS")
                        {
                            await this.DisplayAlert(TranslateHelper.GetTranslateByKey("Lbl_RunningProcessErrorTitle"), "", "OK");
                            // Not awaited, and the method returns right after.
                            Navigation.PopAsync();
                            return;
                        }
                    }
                }
            } else {
                viewModel.removeLoader();
                Utilities.ShowGenericError(this);
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Tapped items with no payment info do nothing.
            if (((InfoPunto)((TappedEventArgs)e).Parameter).infoPaymentMethod != null)
            {

                // The first argument is false for "PST" and true for any other shipping method,
                // including null.
                if (((InfoPunto)((TappedEventArgs)e).Parameter).infoPaymentMethod.shippingMethod == "PST")
                {
                    ChangeSendingDataPage ChangeSendingDataPage = new ChangeSendingDataPage(false, (InfoPunto)((TappedEventArgs)e) .Parameter);
                    Navigation.PushAsync(ChangeSendingDataPage);
                } else {
                    ChangeSendingDataPage ChangeSendingDataPage = new ChangeSendingDataPage(true, (InfoPunto)((TappedEventArgs)e).Parameter);
                    Navigation.PushAsync(ChangeSendingDataPage);
                }
            }
        }
    }
}
