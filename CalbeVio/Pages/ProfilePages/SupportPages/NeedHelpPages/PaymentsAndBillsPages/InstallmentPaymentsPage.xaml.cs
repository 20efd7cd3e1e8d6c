/*
 * Shows the account's installment-eligible bills, lets the user choose one and an installment
 * count, and sends an installment request to the OTP page. The constructor copies
 * `viewModel.listInstallmentBills` into `CellBills` rows before binding them, and shows the
 * empty-state stack when there are none. A radio button or a tap stores the chosen row in
 * `viewModel.SelectedCell`. `GoToPinPage` later reads that row, so a bill must be selected before
 * the signature popup leads there. The plus and minus handlers keep `numberInstallment` between 2
 * and 3.
 */
using System;
using System.Collections.ObjectModel;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages.InstallmentPaymentsPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.ViewModels;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallmentPaymentsPage : BaseContentPage
    {
        /// <summary>
        /// Rows bound to `listBills`; filled only once, by `createCellsBills` in the constructor.
        /// </summary>
        ObservableCollection<CellBills> list = new ObservableCollection<CellBills>();
        PaymentsAndBillsViewModel viewModel = new PaymentsAndBillsViewModel();
        /// <summary>
        /// Installment count used for "libera" bills; starts at the lower bound of 2.
        /// </summary>
        int numberInstallment = 2;


        public InstallmentPaymentsPage()
        {
            InitializeComponent();
            BindingContext = viewModel;
            // Must run before the count check below, since it is the only thing that fills `list`.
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
            Utility.Utilities.TraceAnalyticsPage("page_INSTALLMENTPAYMENTS", null);
        }

        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
        private async void GoToPinPage(object sender, EventArgs e)
        {
            RequestJson0450 requestJson0450 = new RequestJson0450();
            requestJson0450.accountId = SavedEntityInstance.Fenrelio_AccountId;
            // Dereferences `SelectedCell`, so a row must have been selected through
            // `RadioButton_CheckedChanged` or `TapGestureRecognizer_Tapped` first.
            requestJson0450.invoiceNumber = viewModel.SelectedCell.bill.XBLNR;
            requestJson0450.company = "FENRELIO";
            requestJson0450.process = "Credit";
            requestJson0450.podPdr = viewModel.SelectedCell.bill.EXT_UI;
            requestJson0450.requestType = "PRT";
            // The request date uses ISO order (for example 2024-03-05), while rows display it as
            // 05/03/2024.
            requestJson0450.invoiceDate = viewModel.SelectedCell.bill.BUDAT.ToString("yyyy-MM-dd");
            requestJson0450.planCategory = "RTZ";
            // Non-"libera" bills send the fixed label text, while "libera" bills send the counter
            // chosen with plus and minus.
            if (viewModel.SelectedCell.typeInstallment != "libera")
            {
                requestJson0450.installments = installmentFreeLabel.Text;
            }
            else
            {
                requestJson0450.installments = numberInstallment.ToString();
            }
            requestJson0450.newPaymentDate = null;
            OTPInstallmentPage oTPInstallmentPage = new OTPInstallmentPage(requestJson0450);
            // The push is not awaited, so this handler returns before navigation finishes.
            _ = Navigation.PushAsync(oTPInstallmentPage);
        }

        public void createCellsBills()
        {
            foreach (Data0055 bill in viewModel.listInstallmentBills)
            {
                CellBills cellBills = new CellBills();
                cellBills.isChecked = false;
                cellBills.bill = bill;
                cellBills.id = bill.XBLNR;
                cellBills.date = bill.BUDAT.ToString("dd/MM/yyyy");
                cellBills.price = bill.TOTAL_AMNT;
                cellBills.podPdr = bill.EXT_UI;

                // When both fields are set, `ZRATEB` is assigned last and wins. When neither is
                // set, `typeInstallment` keeps whatever value `CellBills` starts with.
                if (bill.ZRATEIZ != null)
                {
                    cellBills.typeInstallment = bill.ZRATEIZ;
                }
                if (bill.ZRATEB != null)
                {
                    cellBills.typeInstallment = bill.ZRATEB;
                }
                list.Add(cellBills);
            }
            // Shows the starting count of 2 before the user touches the counter.
            installmentBonusLabel.Text = numberInstallment.ToString();
        }
        private async void continueButton_Clicked(object sender, EventArgs e)
        {
            stackContinueButton.IsVisible = false;
            OverlayDigitalSignature.IsVisible = true;
            // Slides the signature popup from its offset back to position 0 over 500 ms.
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500);
        }

        void RadioButton_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            // The radio button's `Value` carries the `CellBills` row it was bound to.
            CellBills cellBill = (CellBills)(((Xamarin.Forms.RadioButton)sender)).Value;
            viewModel.SelectedCell = cellBill;

            // This is the same "libera" test `GoToPinPage` uses: "libera" shows the adjustable
            // counter, and any other type shows the fixed label.
            if (cellBill.typeInstallment != "libera")
            {
                stackBonus.IsVisible = false;
                installmentFreeLabel.IsVisible = true;
                categoryLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_installmentPayments_Free");
            }
            else
            {
                stackBonus.IsVisible = true;
                installmentFreeLabel.IsVisible = false;
                categoryLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_installmentPayments_Bonus"); ;
            }
            stackNumberInstallments.IsVisible = true;
            stackContinueButton.IsVisible = true;

        }

        void minus_Tapped(System.Object sender, System.EventArgs e)
        {
            numberInstallment -= 1;
            installmentBonusLabel.Text = numberInstallment.ToString();
            // Reaching the lower bound disables minus. For example, going from 3 to 2 greys out
            // minus and re-enables plus.
            if(numberInstallment == 2)
            {
                minusButton.IsEnabled = false;
                minusButton.ColorSVG = (Color)Application.Current.Resources["GrayLight"];
            }
            plusButton.IsEnabled = true;
            plusButton.ColorSVG = (Color)Application.Current.Resources["Purple"];
        }

        void plus_Tapped(System.Object sender, System.EventArgs e)
        {
            numberInstallment += 1;
            installmentBonusLabel.Text = numberInstallment.ToString();
            // Reaching the upper bound of 3 disables plus, so the count can only be 2 or 3.
            if (numberInstallment == 3)
            {
                plusButton.IsEnabled = false;
                plusButton.ColorSVG = (Color)Application.Current.Resources["GrayLight"];
            }
            minusButton.IsEnabled = true;
            minusButton.ColorSVG = (Color)Application.Current.Resources["Purple"];
        }

        private async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            // Animates the popup down by 1000 units first, so the slide is seen before the overlay
            // disappears.
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;
        }
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // The tapped row arrives as the gesture's `CommandParameter`. It is flagged as checked
            // here, but no other row's flag is changed.
            var elem = ((Xamarin.Forms.TappedEventArgs)(e)).Parameter;
            var checkedStatus = elem as CellBills;
            ((CellBills)(((object)checkedStatus))).isChecked = true;
            viewModel.SelectedCell = checkedStatus as CellBills;

            stackContinueButton.IsVisible = true;
            stackNumberInstallments.IsVisible = true;
        }
    }
}
