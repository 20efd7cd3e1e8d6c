/*
 * Lists the user's expired bills from the profile view model so one can be picked, then opens the
 * upload page with the chosen bill's id. The constructor binds the view model, builds the bill
 * cells, and shows either the list or an empty-state panel. Both the radio buttons and a tap on a
 * row set idSelectedBill and make the continue button visible.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using CalbeVio.Utility;
using CalbeVio.Models.FenrelioApiResponses;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProofPaymentPage : BaseContentPage
    {
        /// <summary>
        /// Filled once in the constructor and bound to listBills only when it has at least one
        /// cell.
        /// </summary>
        ObservableCollection<CellBills> listCellBills = new ObservableCollection<CellBills>();
        /// <summary>
        /// Stays empty until a bill is chosen; continueButton_Clicked passes it to
        /// UploadPaymentDocPage as it is.
        /// </summary>
        public string idSelectedBill = "";
        ViewModels.ProfileViewModel profileViewModel = new ViewModels.ProfileViewModel();
        public ProofPaymentPage( )
        {
            BindingContext = profileViewModel;
            InitializeComponent();
            // Must run after InitializeComponent and before the count check, because that check
            // reads the list this call fills.
            createListCellBills();

            if (listCellBills.Count == 0)
            {
                stackListBill.IsVisible = false;
                stackNothingBill.IsVisible = true;
            }
            else
            {
                BindableLayout.SetItemsSource(listBills, listCellBills);
            }
            Utilities.TraceAnalyticsPage("page_PROOFPAYMENTS");
        }
        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        void continueButton_Clicked(object sender, EventArgs e)
        {
            UploadPaymentDocPage page = new UploadPaymentDocPage(idSelectedBill);
            Navigation.PushAsync(page);
        }

        void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            Xamarin.Forms.RadioButton radioBtn = sender as Xamarin.Forms.RadioButton;
            // Keeps the checked button's value as text, so the selection is whatever id was bound
            // to that button.
            idSelectedBill = radioBtn.Value.ToString() ?? "";
            continueButton.IsVisible = true;

        }

        void createListCellBills() {
            foreach (Data0055 item in profileViewModel.listExpiredBill) {
                // The period shows both dates as day/month/year joined by " - ".
                string datePeriod = item.BUDAT.ToString("dd/MM/yyyy") + " - " + item.FAEDN.ToString("dd/MM/yyyy");
                CellBills cell = new CellBills {
                    date = datePeriod,
                    price = item.BETRH,
                    id = item.XBLNR,
                    isChecked = false
                };
                listCellBills.Add(cell);
            }
           
        }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // The tap parameter is the row's CellBills; it is marked checked and its id becomes
            // the selection.
            var stackLayout = (TappedEventArgs)e;
            var bill = stackLayout.Parameter;
            bill = bill as CellBills;
            ((CellBills)bill).isChecked = true;
            idSelectedBill = ((CellBills)bill).id;
            continueButton.IsVisible = true;
        }
    }
}
