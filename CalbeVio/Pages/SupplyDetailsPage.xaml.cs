/*
 * Drives a supply-detail screen. From the Bills list it sets a payment-status banner. It runs a
 * filter popup that combines bill-status and period choices into ViewModel.ListFiltered, switches
 * the Dettagli/Bollette/Consumi tab visuals, and opens detail pages and PDF downloads. The filter
 * handlers share listStatusFilters, listPeriodFilters and the ViewModel lists, and they run in a
 * fixed order: rebuild ListFiltered, count filters, mark the last row, then rebind the list. Each
 * popup has an overlay that is made visible before its frame slides in to y 0, and hidden only
 * after the frame has slid out to y 1000.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Utility;
using CalbeVio.Helpers;
using static CalbeVio.ViewModels.SupplyDetailViewModel;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Controls;
using CalbeVio.Model;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.Pages.ProfilePages.SupportPages.MyRequestsPages;

namespace CalbeVio.Pages
{
    public partial class SupplyDetailsPage : BaseContentPage
    {
        /// <summary>
        /// Controlla se le bollette sono state pagate. 
        /// </summary>
        public void ArePaymentsRegular()
        {
            // With a null or empty Bills list the method returns without touching the banner, so
            // it keeps whatever it showed before.
            if (Bills != null && Bills.Count > 0)
            {
                // Only the first entry of Bills decides the expired case below; the rest of the
                // list feeds only the sum.
                Models.FenrelioApiResponses.Data0055 lastBill = Bills[0];
                double sum = 0;
                var billsNotPaid = Bills.Where(b => (Convert.ToDouble(b.TOTAL_AMNT, System.Globalization.CultureInfo.InvariantCulture) > 0
                    && b.FAEDN < DateTime.Now
                    && b.ZRATEIZ?.ToUpper() != "X"))
                .ToList();

                //Get sum of the bills amount
                foreach (var bill in billsNotPaid)
                {
                    // The selection above tests TOTAL_AMNT, but the total adds BETRH. A negative
                    // BETRH therefore lowers the sum: BETRH values 30 and -50 give -20.
                    sum += Convert.ToDouble(bill.BETRH, System.Globalization.CultureInfo.InvariantCulture);
                }

                // The absolute value is the credit shown in the credit message, so a sum of -20
                // displays 20.
                var creditRemaining = Math.Abs(sum);

                //If last bill is expired then SHOW EXPIRED STATUS
                if (lastBill.CMSStatus.StatusCode == "EXPIRED")
                {
                    PaymentIcon.ResourceId = "home_supply_document_err.svg";
                    PaymentStatusTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_Bills_BillsNotPaid_Title");
                    PaymentStatusSubtitle.Text = TranslateHelper.GetTranslateByKey("bills_page_last_bill_last_bill_error");
                    PaymentStatusTitle.TextColor = (Color)Application.Current.Resources["Red"];
                }

                //If there is an amount still to pay then SHOW NOT PAID STATUS
                else if (sum > 0)
                {
                    PaymentIcon.ResourceId = "home_supply_document_err.svg";
                    PaymentStatusTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_Bills_BillsNotPaid_Title");
                    // sum.ToString() uses the current culture, and the currency label is appended
                    // with no space before it.
                    PaymentStatusSubtitle.Text = TranslateHelper.GetTranslateByKey("Lbl_bills_page_last_bill_insolved_payments") + " " + sum.ToString() + TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_PopUpDetailsBill_EUR");
                    PaymentStatusTitle.TextColor = (Color)Application.Current.Resources["Red"];
                }

                //If there is a credit then payments are regular with credit
                else if (sum < 0 && creditRemaining != 0)
                {
                    PaymentIcon.ResourceId = "home_supply_document_ok.svg";
                    PaymentStatusTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_Bills_BillsPaid_Title");
                    PaymentStatusSubtitle.Text = TranslateHelper.GetTranslateByKey("Lbl_bills_page_last_bill_regular_payments_with_credit").Replace("@", creditRemaining.ToString());
                    PaymentStatusTitle.TextColor = (Color)Application.Current.Resources["GreenEntry"];
                }
                //If sum = 0 && credit = 0 then payments are regular
                else if (sum == 0 && creditRemaining == 0)
                {
                    PaymentIcon.ResourceId = "home_supply_document_ok.svg";
                    PaymentStatusTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_Bills_BillsPaid_Title");
                    PaymentStatusSubtitle.Text = TranslateHelper.GetTranslateByKey("Lbl_bills_page_last_bill_regular_payments");
                    PaymentStatusTitle.TextColor = (Color)Application.Current.Resources["GreenEntry"];
                }
            }
        }

        /// <summary>
        /// Runs for every period radio button. Only the "Periodo" choice shows the calendar range
        /// pickers; any other value, including null, hides them.
        /// </summary>
        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            // EnableButton at the end may hide the reset button again, so this line only decides
            // visibility when a filter is active.
            ResetButton.IsVisible = true;
            string selected = radioButton.Value as string;
            switch (selected)
            {
                case "Ultimi 3 mesi":
                    CalendarFilter.IsVisible = false;
                    break;
                case "Ultimi 6 mesi":
                    CalendarFilter.IsVisible = false;
                    break;
                case "Ultimi 12 mesi":
                    CalendarFilter.IsVisible = false;
                    break;
                case "Periodo":
                    CalendarFilter.IsVisible = true;
                    break;
                default:
                    CalendarFilter.IsVisible = false;
                    break;
            }

            EnableButton();
        }

        /// <summary>
        /// Clears every status and period selection and restores the full bill list, then closes
        /// the popup.
        /// </summary>
        private void ResetFilters(object sender, EventArgs e)
        {
            foreach (Filter filter in listStatusFilters)
            {
                filter.isSelected = false;
            }

            foreach (PeriodFilter periodFilter in listPeriodFilters)
            {
                periodFilter.isChecked = false;
            }

            ViewModel.ListFiltered.Clear();
            // The fresh list replaces the one just cleared, and it is then refilled with a copy of
            // every entry in Bills.
            ViewModel.ListFiltered = new List<Data0055>();
            foreach (var bill in Bills)
            {
                ViewModel.ListFiltered.Add(bill);
            }
            signedLastElement();

            // The radio stack is rebound so the now unchecked period filters are redrawn. Setting
            // null first forces a rebuild even though the same list instance is passed back.
            BindableLayout.SetItemsSource(stackRadioButtonsFilters, null);
            BindableLayout.SetItemsSource(stackRadioButtonsFilters, listPeriodFilters);
            BindableLayout.SetItemsSource(BillsList, null);
            BindableLayout.SetItemsSource(BillsList, ViewModel.ListFiltered);
            ViewModel.FiltersNumber = 0;
            ViewModel.AnyFilter = false;
            ResetButton.IsVisible = false;
            // With nothing selected, EnableButton greys out and disables the apply button.
            EnableButton();
            HideFilterPopup(sender, e);
        }

        /// <summary>
        /// Rebuilds ListFiltered from ViewModel.CurrentSupply0060.Bills using the status and period
        /// selections in the popup, then updates the counters and rebinds the list.
        /// </summary>
        private void applyFiltersButton_Clicked(object sender, EventArgs e)
        {
            //Empty Filters Array
            ViewModel.ListFiltered.Clear();
            ViewModel.BillsFilteredByPeriod.Clear();
            ViewModel.BillsFilteredByStatus.Clear();
            ViewModel.FiltersNumber = 0;

            //Filter By Status
            for (int i = 0; i < listStatusFilters.Count; i++)
            {
                // A bill is added once for each selected status filter whose value equals its
                // realStatus.
                if (listStatusFilters[i].isSelected)
                {
                    for (int s = 0; s < ViewModel.CurrentSupply0060.Bills.Count; s++)
                    {
                        if (ViewModel.CurrentSupply0060.Bills.ElementAt(s).realStatus == listStatusFilters[i].value)
                        {
                            ViewModel.BillsFilteredByStatus.Add(ViewModel.CurrentSupply0060.Bills.ElementAt(s));
                        }
                    }
                }
            }

            //Filter By Period
            for (int i = 0; i < listPeriodFilters.Count; i++)
            {
                // With several period filters checked, a bill inside more than one window is added
                // once per window. The Intersect below removes such repeats, but the concatenation
                // branch keeps them.
                if (listPeriodFilters[i].isChecked)
                {
                    for (int s = 0; s < ViewModel.CurrentSupply0060.Bills.Count; s++)
                    {
                        switch (listPeriodFilters[i].title)
                        {
                            case "Periodo":
                                // Both ends are inclusive. Picker dates fall at midnight, so a
                                // BUDAT with a time later on the end date falls outside the range.
                                if (ViewModel.CurrentSupply0060.Bills.ElementAt(s).BUDAT >= StartDatePicker.Date && ViewModel.CurrentSupply0060.Bills.ElementAt(s).BUDAT <= EndDatePicker.Date)
                                {
                                    ViewModel.BillsFilteredByPeriod.Add(ViewModel.CurrentSupply0060.Bills.ElementAt(s));
                                }
                                break;
                            case "Ultimi 3 mesi":
                                // The cutoff keeps the current time of day: at 10:00 on the 15th,
                                // three months back is 10:00 on the 15th three months earlier.
                                if (ViewModel.CurrentSupply0060.Bills.ElementAt(s).BUDAT >= DateTime.Now.AddMonths(-3))
                                {
                                    ViewModel.BillsFilteredByPeriod.Add(ViewModel.CurrentSupply0060.Bills.ElementAt(s));
                                }
                                break;
                            case "Ultimi 6 mesi":
                                if (ViewModel.CurrentSupply0060.Bills.ElementAt(s).BUDAT >= DateTime.Now.AddMonths(-6))
                                {
                                    ViewModel.BillsFilteredByPeriod.Add(ViewModel.CurrentSupply0060.Bills.ElementAt(s));
                                }
                                break;
                            case "Ultimi 12 mesi":
                                if (ViewModel.CurrentSupply0060.Bills.ElementAt(s).BUDAT >= DateTime.Now.AddMonths(-12))
                                {
                                    ViewModel.BillsFilteredByPeriod.Add(ViewModel.CurrentSupply0060.Bills.ElementAt(s));
                                }
                                break;
                        }
                    }
                }
            }

            // When both lists have matches, only bills chosen by both a status and a period are
            // shown.
            if (ViewModel.BillsFilteredByPeriod.Count > 0 && ViewModel.BillsFilteredByStatus.Count > 0)
            {
                ViewModel.ListFiltered.AddRange(ViewModel.BillsFilteredByStatus.Intersect(ViewModel.BillsFilteredByPeriod).ToList());
            }
            else // if only one list has results we can show only those
            {
                // If both kinds of filter are active but one found nothing, the intersection is
                // empty, so no bills are shown.
                if (checkFiltersPeriodIsActive() && checkFiltersStatusIsActive())
                    ViewModel.ListFiltered.AddRange(ViewModel.BillsFilteredByStatus.Intersect(ViewModel.BillsFilteredByPeriod).ToList());
                else
                {
                    // Only one kind of filter is active here, so one list is empty, and the
                    // concatenation yields just the active kind's matches. For example, a
                    // status-only selection shows every bill with that realStatus.
                    ViewModel.BillsFilteredByStatus.AddRange(ViewModel.BillsFilteredByPeriod);
                    ViewModel.ListFiltered.AddRange(ViewModel.BillsFilteredByStatus);
                }
            }

            // UpdateFiltersNumber relies on FiltersNumber having been zeroed at the top of this
            // handler.
            UpdateFiltersNumber();
            // The list is re-marked and rebound after every rebuild so the new contents and the
            // last-row flag are drawn.
            signedLastElement();
            BindableLayout.SetItemsSource(BillsList, null);
            BindableLayout.SetItemsSource(BillsList, ViewModel.ListFiltered);

            HideFilterPopup(sender, e);
        }

        /// <summary>
        /// Returns true as soon as any status filter is selected and false when none is selected or
        /// the list is empty.
        /// </summary>
        public bool checkFiltersStatusIsActive()
        {
            foreach (Filter filter in listStatusFilters)
            {
                if (filter.isSelected)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same check as above for the period radio filters, using isChecked.
        /// </summary>
        public bool checkFiltersPeriodIsActive()
        {
            foreach (PeriodFilter periodFilter in listPeriodFilters)
            {
                if (periodFilter.isChecked)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds one for each selected status filter and each checked period filter. It increments
        /// instead of assigning, so the total only matches the active filters when FiltersNumber
        /// was zeroed first.
        /// </summary>
        private void UpdateFiltersNumber()
        {
            foreach (Filter filter in listStatusFilters)
            {
                if (filter.isSelected)
                {
                    ViewModel.FiltersNumber += 1;
                }
            }

            foreach (PeriodFilter periodFilter in listPeriodFilters)
            {
                if (periodFilter.isChecked)
                {
                    ViewModel.FiltersNumber += 1;
                }
            }
            ViewModel.FilteredBillsNumber = ViewModel.ListFiltered.Count;
            // AnyFilter stays true while either results are listed or any filter is counted.
            ViewModel.AnyFilter = ViewModel.ListFiltered.Count > 0 || ViewModel.FiltersNumber > 0;
        }

        /// <summary>
        /// Enables the apply button and shows the reset button when at least one period or status
        /// filter is selected; otherwise it disables and greys the button and hides reset.
        /// </summary>
        public void EnableButton()
        {
            bool periodIsChecked = false;

            foreach (PeriodFilter filter in listPeriodFilters)
            {
                if (filter.isChecked)
                {
                    periodIsChecked = true;
                    break;
                }
                else
                {
                    if (!filter.isChecked)
                    {
                        periodIsChecked = false;
                    }
                }
            }


            // The status filters are scanned only when no period is checked. Despite its name, the
            // flag ends up meaning "any filter selected".
            if (!periodIsChecked)
            {
                foreach (Filter filter in listStatusFilters)
                {
                    if (filter.isSelected)
                    {
                        periodIsChecked = true;
                        break;
                    }
                    else
                    {
                        if (!filter.isSelected)
                        {
                            periodIsChecked = false;
                        }
                    }
                }
            }

            if (periodIsChecked)
            {
                applyFiltersButton.IsEnabled = true;
                applyFiltersButton.Style = (Style)Application.Current.Resources["PurpleButton"];
                ResetButton.IsVisible = true;
            }
            else
            {
                applyFiltersButton.IsEnabled = false;
                applyFiltersButton.Style = (Style)Application.Current.Resources["GrayButton"];
                ResetButton.IsVisible = false;
            }
        }

        /// <summary>
        /// Returns to the previous page on the navigation stack.
        /// </summary>
        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Toggles the tapped filter's title in SelectedFilters: it is removed if present and
        /// otherwise handed to SaveTypeFilter, then the counters are refreshed.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            string titleText = (sender as Controls.ButtonFilter).TitleText;
            if (ViewModel.SelectedFilters.Contains(titleText))
            {
                ViewModel.SelectedFilters.Remove(titleText);
            }
            else
            {
                ViewModel.SaveTypeFilter(titleText);
            }
            UpdateFiltersNumber();
        }

        /// <summary>
        /// Tab handlers first update the tab visuals, then tell the ViewModel which section is
        /// selected.
        /// </summary>
        private void Details_TAPPED(object sender, EventArgs e)
        {
            DetailsSelected();
            ViewModel.ChangedButtonSelected(SupplyButton.Dettagli);
        }
        
        /// <summary>
        /// The busy flag is raised before the PDF download and cleared through removeLoader once
        /// the awaited download returns.
        /// </summary>
        private async void TermCond_Tapped(object sender, EventArgs e) 
        {
            ViewModel.IsBusy = true;
            await Utilities.DownloadPDF(new Uri(Utilities.getCMSLink("PROMO_PortaUnAmico").Url), this, "");
            ViewModel.removeLoader();
        }

        private void Bills_TAPPED(object sender, EventArgs e)
        {
            BolletteSelected();
            ViewModel.ChangedButtonSelected(SupplyButton.Bollette);
        }

        private void Consumption_TAPPED(object sender, EventArgs e)
        {
            ConsumiSelected();
            ViewModel.ChangedButtonSelected(SupplyButton.Consumi);
        }

        /// <summary>
        ///  Mostra il pup up informazioni
        /// </summary>
        private void selectBill_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The tapped bill arrives as the gesture's parameter. A failed cast throws and
                // ends in the generic error shown by the catch.
                Models.FenrelioApiResponses.Data0055 bill = (Models.FenrelioApiResponses.Data0055)((TappedEventArgs)e).Parameter;
                string[] strValues = { };
                // ZCOMP is split on spaces and blank and "-" tokens are dropped. It is rebuilt
                // with a trailing space after each token and "- " after the second token: "A B -
                // C" becomes "A B - C ".
                if (!string.IsNullOrEmpty(bill.ZCOMP))
                    strValues = bill.ZCOMP.Split(' ').Where(s => s != "" && s != "-").ToArray();

                // The bill object itself is rewritten. A repeat tap yields the same text, since
                // the "-" token is dropped and re-inserted at the same place.
                bill.ZCOMP = "";
                for (int i = 0; i < strValues.Length; i++)
                {
                    bill.ZCOMP = bill.ZCOMP + strValues[i] + " ";
                    if (i == 1)
                        bill.ZCOMP += "- ";
                }

                ViewModel.SelectedBill = bill;

                DetailsBillOverlay.IsVisible = true;

                // The slide-in animation is not awaited, so the handler returns while the frame is
                // still moving.
                FrameDetailsBillPopUp.TranslateTo(0, 0, 500);
            }
            catch (Exception)
            {
                Utilities.ShowGenericError(this);
            }
        }

        /// <summary>
        /// The frame slides off-screen before the overlay is hidden, so the exit animation stays
        /// visible.
        /// </summary>
        private async void HidePopupDetailsBill(object sender, EventArgs e)
        {
            await FrameDetailsBillPopUp.TranslateTo(0, 1000, 500);
            DetailsBillOverlay.IsVisible = false;

        }

        /// <summary>
        /// Closing this popup also clears PromoBenvenuto on the ViewModel.
        /// </summary>
        private async void HidePopup(object sender, EventArgs e)
        {

            await FramePopUp.TranslateTo(0, 1000, 500);
            ViewModel.PromoBenvenuto = false;
            DetailsOverlay.IsVisible = false;
        }

        public async void ShowPopup(object sender, EventArgs e)
        {
            // The overlay is shown before the frame slides in from its off-screen position.
            DetailsOverlay.IsVisible = true;

            await FramePopUp.TranslateTo(0, 0, 500);

        }

        private async void HidePopupPromo(object sender, EventArgs e)
        {
            await PromoPopUp.TranslateTo(0, 1000, 500);
            ViewModel.PromoBenvenuto = false;
            PromoOverlay.IsVisible = false;
        }

        private async void HidePopupHowWork(object sender, EventArgs e)
        {
            await FramePopUpHowWork.TranslateTo(0, 1000, 500);
            OverlayHowWork.IsVisible = false;
        }

        public async void ShowPopupHowWork(object sender, EventArgs e)
        {
            OverlayHowWork.IsVisible = true;
            await FramePopUpHowWork.TranslateTo(0, 0, 500);
        }

        /// <summary>
        ///  Mostra il pup up informazioni promozioni
        /// </summary>
        public async void ShowPromoPopup(object sender, EventArgs e)
        {
            // Fills the promotion popup from the tapped Promotion, then opens it.
            Promotion promo = (Promotion)((TappedEventArgs)e).Parameter;

            popUpPromoTitle.Text = promo.title;
            // Only the exact string "0.00" hides the discount row; a value such as "0" still shows
            // it.
            if (promo.discountValue == "0.00")
            {
                stackPopUpPromoDiscount.IsVisible = false;
            }
            else
            {
                stackPopUpPromoDiscount.IsVisible = true;
            }

            string discountType = promo.discountType;
            double discountValue;
            // If parsing fails, discountValue stays 0 and the label shows "0".
            double.TryParse(promo.discountValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out discountValue);

            // Known discount types get an Italian unit suffix; any other type shows the bare
            // number.
            if (discountType == "€/month")
            {
                popUpPromoDiscount.Text = discountValue.ToString() + " euro al mese";
            }
            else if (discountType == "€/year")
            {
                popUpPromoDiscount.Text = discountValue.ToString() + " euro all'anno";
            }
            else if (discountType == "% on PE")
            {
                popUpPromoDiscount.Text = discountValue.ToString() + " % prezzo energia";
            }
            else
            {
                popUpPromoDiscount.Text = discountValue.ToString();
            }

            popUpPromoActivationDate.Text = promo.validityStart;
            popUpPromoExpirationDate.Text = promo.discountDuration;
            // The labels are filled either way, but the popup opens only when discountDuration is
            // not null.
            if (promo.discountDuration != null)
            {
                PromoOverlay.IsVisible = true;
                await PromoPopUp.TranslateTo(0, 0, 500);
            }
        }

        private async void OfferCard_Tapped(object sender, EventArgs e)
        {
            // A parameter that is not a CMS_Vas reaches the detail page as null because of the
            // "as" cast.
            var offerDetailsPage = new OfferForSupplyDetailsPage(((TappedEventArgs)e).Parameter as CMS_Vas, ViewModel.CurrentSupply0060);
            await Navigation.PushAsync(offerDetailsPage);
        }

        private async void TapGestureRecognizer_Tapped_CadastralData(object sender, EventArgs e)
        {
            // Opens the cadastral data page for the ViewModel's current address and supply.
            var cadastralDataPage = new CadastralDataPage(ViewModel.CurrentAddress, ViewModel.CurrentSupply0060);
            await Navigation.PushAsync(cadastralDataPage);
        }

        private async void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            // The apply and reset buttons are refreshed before the filter popup appears, so they
            // match the current selections.
            EnableButton();
            FilterBillsOverlay.IsVisible = true;

            await FrameFilterPopUp.TranslateTo(0, 0, 500);
        }

        private async void HideFilterPopup(object sender, EventArgs e)
        {
            // The overlay is hidden only after the slide-out finishes, including when ResetFilters
            // and applyFiltersButton_Clicked call this.
            await FrameFilterPopUp.TranslateTo(0, 1000, 500);
            FilterBillsOverlay.IsVisible = false;
        }

        /// <summary>
        /// Flips the tapped status chip's selection, then re-evaluates whether apply can be
        /// pressed.
        /// </summary>
        private void TapGestureRecognizer_Tapped_5(object sender, EventArgs e)
        {
            (sender as Controls.ButtonFilter).isSelected = !(sender as Controls.ButtonFilter).isSelected;
            EnableButton();
        }

        /// <summary>
        ///  Serve per navigare verso la schermata del detaglio offerta quando clicclo l'offerta attiva
        /// </summary>
        void vasActivedTapped(object sender, System.EventArgs e)
        {
            // The push is not awaited, so the handler returns before navigation completes.
            OfferForSupplyDetailsPage offer = new OfferForSupplyDetailsPage((CMS_Vas)((TappedEventArgs)e).Parameter, ViewModel.CurrentSupply0060);
            Navigation.PushAsync(offer);
        }

        /// <summary>
        ///  Scarica il pdf del plico
        /// </summary>
        private async void DocumentTapped_Plico(object sender, EventArgs e)
        {
            // The tapped DocIdList is wrapped in an InvoiceDocList before the download.
            var invoiceDoc = (DocIdList)((TappedEventArgs)e).Parameter;

            ViewModel.IsBusy = true;

            await Utilities.DownloadPDFV2(ViewModel, new InvoiceDocList(invoiceDoc));
        }

        private void DocumentTapped_Conditions(object sender, EventArgs e)
        {
        }

        /// <summary>
        ///  Scarica il pdf della sintesi
        /// </summary>
        private async void DocumentTapped_GlanceBill(object sender, EventArgs e)
        {
            // Downloads every attached document typed "Sintesi", one after another. If none
            // matches, nothing happens and the busy flag is not raised.
            var tapeedGestureRecognizer = e as TappedEventArgs;
            var bill = (Data0055)tapeedGestureRecognizer.Parameter;

            foreach (var invoiceDocList in bill.INVOICE_DOC_LIST)
            {
                if (invoiceDocList.DOC_TYPE == "Sintesi")
                {
                    ViewModel.IsBusy = true;
                    await Utilities.DownloadPDFV2(ViewModel, invoiceDocList);
                }
            }

        }

        /// <summary>
        ///  Scarica il pdf del dettaglio
        /// </summary>
        private async void DocumentTapped_DetailsBill(object sender, EventArgs e)
        {
            // Same pattern as above for documents typed "Dettaglio".
            var tapeedGestureRecognizer = e as TappedEventArgs;
            var bill = (Data0055)tapeedGestureRecognizer.Parameter;

            foreach (var invoiceDocList in bill.INVOICE_DOC_LIST)
            {
                if(invoiceDocList.DOC_TYPE == "Dettaglio")
                {
                    ViewModel.IsBusy = true;
                    await Utilities.DownloadPDFV2(ViewModel, invoiceDocList);
                }
            }
        }

        /// <summary>
        ///  Scarica il pdf completo
        /// </summary>
        private async void DocumentTapped_CompleteBill(object sender, EventArgs e)
        {
            // Same pattern as above for documents typed "Completo".
            var tapeedGestureRecognizer = e as TappedEventArgs;
            var bill = (Data0055)tapeedGestureRecognizer.Parameter;

            foreach (var invoiceDocList in bill.INVOICE_DOC_LIST)
            {
                if (invoiceDocList.DOC_TYPE == "Completo")
                {
                    ViewModel.IsBusy = true;
                    await Utilities.DownloadPDFV2(ViewModel, invoiceDocList);
                }
            }
        }

        /// <summary>
        /// Meothod used to avoid divider line in bills list 
        /// </summary>
        public void signedLastElement()
        {
            // Only the final row is flagged; an empty list is left untouched.
            if (ViewModel.ListFiltered.Count > 0)
            {
                ViewModel.ListFiltered.Last().isLast = true;
            }
        }

        /// <summary>
        /// Highlights the Details tab in Pink with its circle shown, and resets the other two tabs
        /// to Dark with hidden circles.
        /// </summary>
        void DetailsSelected()
        {
            DetailsButtonCircle.IsVisible = true;
            DetailsButtonLabel.TextColor = (Color)Application.Current.Resources["Pink"];

            BolletteButtonLabel.TextColor = (Color)Application.Current.Resources["Dark"];
            ConsumiButtonLabel.TextColor = (Color)Application.Current.Resources["Dark"];

            BolletteButtonCircle.IsVisible = false;
            ConsumiButtonCircle.IsVisible = false;            
        }
        
        /// <summary>
        /// Highlights the Bollette tab the same way.
        /// </summary>
        void BolletteSelected()
        {
            DetailsButtonCircle.IsVisible = false;
            DetailsButtonLabel.TextColor = (Color)Application.Current.Resources["Dark"];

            BolletteButtonLabel.TextColor = (Color)Application.Current.Resources["Pink"];
            ConsumiButtonLabel.TextColor = (Color)Application.Current.Resources["Dark"];

            BolletteButtonCircle.IsVisible = true;
            ConsumiButtonCircle.IsVisible = false;
        }

        /// <summary>
        /// Highlights the Consumi tab the same way.
        /// </summary>
        void ConsumiSelected()
        {
            DetailsButtonCircle.IsVisible = false;
            DetailsButtonLabel.TextColor = (Color)Application.Current.Resources["Dark"];

            BolletteButtonLabel.TextColor = (Color)Application.Current.Resources["Dark"];
            ConsumiButtonLabel.TextColor = (Color)Application.Current.Resources["Pink"];

            BolletteButtonCircle.IsVisible = false;
            ConsumiButtonCircle.IsVisible = true;
        }
    }
}
