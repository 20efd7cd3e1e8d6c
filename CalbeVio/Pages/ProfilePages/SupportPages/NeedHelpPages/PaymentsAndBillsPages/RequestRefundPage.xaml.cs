/*
 * Lists the bills that can be refunded and lets the user pick one, either with a radio button or
 * by tapping its row. The chosen bill is stored in a shared selected-cell field. Continuing slides
 * up a signature popup, and from there an OTP page opens with a refund request built from that
 * bill. When there are no bills, an empty-state panel replaces the list.
 */
using System;
using System.Linq;
using CalbeVio.Controls;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Helpers;
using System.Collections.ObjectModel;
using CalbeVio.Pages.ProfilePages.SettingsPages;
using CalbeVio.Utility;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestRefundPage : BaseContentPage
    {
        ObservableCollection<CellBills> list = new ObservableCollection<CellBills>();
        PaymentsAndBillsViewModel viewModel = new PaymentsAndBillsViewModel();
        /// <summary>
        /// Starts as a placeholder with no bill; the continue button only appears after one of the
        /// selection handlers replaces it.
        /// </summary>
        CellBills SelectedCell = new CellBills();
        public RequestRefundPage()
        {
            this.BindingContext = viewModel;
            InitializeComponent();
            // The cells are built from the view model's bills, so this relies on the viewModel
            // field having been initialised before the constructor body runs.
            createCellsBills();
            if (list.Count == 0)
            {
                stackListBill.IsVisible = false;
                stackNothingBill.IsVisible = true;
            }
            else
            {
                BindableLayout.SetItemsSource(listBills, list);
            }
            Utilities.TraceAnalyticsPage("page_REQUESTREFUND", null);
        }


        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            // Slides the popup 1000 units down over 500 ms, and only then hides the overlay, so
            // the exit animation stays visible.
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;
        }

        private async void GoToPinPage(object sender, EventArgs e)
        {
            // Fills the request from the selected bill: its invoice number, its pod/pdr code and
            // its date formatted as year-month-day.
            OTPRequestRefundPage page = new OTPRequestRefundPage(new RequestJson0450
            {
                accountId = SavedEntityInstance.Fenrelio_AccountId,
                invoiceNumber = SelectedCell.bill.XBLNR,
                company = "FENRELIO",
                process = "Credit",
                podPdr = SelectedCell.bill.EXT_UI,
                requestType = "RMB",
                invoiceDate = SelectedCell.bill.BUDAT.ToString("yyyy-MM-dd")
            });
            // The push is started but not awaited, so the handler returns at once.
            _ = Navigation.PushAsync(page);
        }

        public void createCellsBills()
        {
            foreach (Data0055 b in viewModel.listToBeRefundBills)
            {
                CellBills cell = new CellBills();
                cell.bill = b;
                cell.isChecked = false;
                cell.id = b.XBLNR;
                cell.price = b.TOTAL_AMNT;
                cell.podPdr = b.EXT_UI;
                // Any pod/pdr code containing "IT" is labelled "luce"; every other code is
                // labelled "gas".
                if (cell.podPdr.Contains("IT"))
                {
                    cell.commodityType = "luce";
                }
                else
                {
                    cell.commodityType = "gas";
                }
                list.Add(cell);
            }
        }

        private async void continueButton_Clicked(object sender, EventArgs e)
        {
            stackContinueButton.IsVisible = false;
            OverlayDigitalSignature.IsVisible = true;
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500);
        }

        void RadioButton_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            // Each radio button's Value holds its own CellBills, so the cast gives back the bill
            // it was bound to.
            CellBills cb = (CellBills)((Xamarin.Forms.RadioButton)sender).Value;
            SelectedCell = cb;
            stackContinueButton.IsVisible = true;
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            object parameter = ((Xamarin.Forms.TappedEventArgs)e).Parameter;
            parameter = parameter as CellBills;
            ((CellBills)parameter).isChecked = true;
            SelectedCell = parameter as CellBills;
            stackContinueButton.IsVisible = true;
        }
    }
}
