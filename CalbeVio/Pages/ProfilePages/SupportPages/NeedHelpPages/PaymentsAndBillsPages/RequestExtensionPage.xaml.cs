/*
 * Lists the view model's unpaid bills as selectable cells and lets the user pick one. It shows a
 * new payment date ten days after that bill's FAEDN date, then a slide-up signature popup. From
 * the popup it pushes an OTP page carrying a request built from the chosen bill. The selection
 * handlers store SelectedCell and newDate, and GoToPinPage reads both, so a bill must be selected
 * before continuing.
 */
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages.RequestExtensionPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;


namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RequestExtensionPage : BaseContentPage
	{

        /// <summary>
        /// Filled once by createCellsBills in the constructor and bound as the items source only
        /// when it is not empty.
        /// </summary>
        ObservableCollection<CellBills> list = new ObservableCollection<CellBills>();
        PaymentsAndBillsViewModel viewModel = new PaymentsAndBillsViewModel();
        CellBills SelectedCell = new CellBills();
        /// <summary>
        /// Assigned only in RadioButton_CheckedChanged, so it keeps default(DateTime) until a radio
        /// button is checked.
        /// </summary>
        DateTime newDate;
        public RequestExtensionPage()
        {
            InitializeComponent();
           
            BindingContext = viewModel;         

            // Must run before the count check, because list starts empty and the empty-state stack
            // would otherwise always be shown.
            createCellsBills();

            if(list.Count==0)
            {
                stackListBill.IsVisible = false;
                stackNothingBill.IsVisible = true;
            }
            else //Se ci sono bollette da visualizzare
            {
                //Aggiunta di tutti gli elementi alla stacklist
                BindableLayout.SetItemsSource(listBills, list);
            }
            Utilities.TraceAnalyticsPage("page_REQUESTEXTENSION", null);
        }

        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        public void createCellsBills()
        {
            //Definizione dei soli elementi che devono essere visualizzati nel listview
            foreach (var bill in viewModel.listUnpaidBills)
            {
                CellBills cell = new CellBills();
                cell.bill = bill;
                cell.isChecked = false;
                cell.id = bill.XBLNR;// Id bolletta
                cell.price = bill.TOTAL_AMNT; //Importo bolletta
                cell.podPdr = bill.EXT_UI;

                // Substring test: a podPdr containing "IT" anywhere is marked "luce", and any
                // other value becomes "gas".
                if(cell.podPdr.Contains("IT"))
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
            // Slides the popup frame back to its layout position over 500 ms;
            // HidePopupDigitalSignature reverses this.
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500);
        }

        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // The radio button's Value holds the bound CellBills, so the cast fails if a different
            // object is bound.
            var cell = ((RadioButton)sender).Value;
            CellBills newForm = (CellBills)cell;
            
            SelectedCell = newForm;

            // Ten calendar days after the bill's FAEDN date; the same value is shown in dateDLZ
            // and later sent as newPaymentDate.
            newDate = newForm.bill.FAEDN.AddDays(10);

            dateDLZ.Text = newDate.ToString("dd/MM/yyyy");

            stackNumberInstallments.IsVisible = true;
            stackContinueButton.IsVisible = true;
        }

        private async void GoToPinPage(object sender, EventArgs e)
        {
            // The push is discarded rather than awaited, so the handler returns before navigation
            // completes.
            _ = Navigation.PushAsync(new OTPRequestExtensionPage(new RequestJson0450 {
                accountId = SavedEntityInstance.Fenrelio_AccountId,
                invoiceNumber = SelectedCell.bill.XBLNR,
                company = "FENRELIO",
                process = "Credit",
                podPdr = SelectedCell.bill.EXT_UI,
                requestType = "DLZ",
                newPaymentDate = newDate
            }));
        }

        private async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            // Moves the frame 1000 units down before hiding the overlay so the slide-out stays
            // visible.
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The tap parameter is the tapped CellBills; only that cell is marked checked, and the
            // others are not cleared here.
            var view = ((TappedEventArgs)e).Parameter;
            view = view as CellBills;
            (view as CellBills).isChecked = true;

            SelectedCell = view as CellBills;
            stackNumberInstallments.IsVisible = true;
            stackContinueButton.IsVisible = true;
        }

    }
}
