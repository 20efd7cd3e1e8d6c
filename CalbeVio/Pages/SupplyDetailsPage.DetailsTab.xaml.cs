/*
 * Code-behind for the details tab of a supply page. It shows the self-reading status, opens
 * self-reading, bill and afterthought pages, and downloads remote files. The status comes from the
 * view model in up to two steps: first whether self-reading is permanently open, then, if it is
 * not, whether a reading window is open now. Each handler reads the current supply from
 * ViewModel.CurrentSupply0060, so that supply must be set before any of them runs.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using CalbeVio.Utility;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Helpers;

namespace CalbeVio.Pages
{
    public partial class SupplyDetailsPage : BaseContentPage
    {

        /// <summary>
        /// Shows one of two stacks, active or not active, and fills its label. Nothing changes when
        /// the first call returns null. The second call is made only when self-reading is not
        /// always open.
        /// </summary>
        public async void setActiveSelfReading()
        {
            SelfReadingAlwaysActiveResponse response = await ViewModel.retrieveExtendWindowSelfReport(ViewModel.CurrentSupply0060.podPdr);
            if (response != null && !response.isWindowSelfReport)
            {
                // A null result here counts as no open window. The not-active stack is shown and
                // the generic description is used.
                CheckWindowSelfReportResponse windIsSelfReport = await ViewModel.getWindowsSelfReading();
                if (windIsSelfReport != null && windIsSelfReport.isWindow)
                {
                    stackSelfReadingNoActive.IsVisible = false;
                    stackSelfReadingActive.IsVisible = true;
                    string text = windIsSelfReport.to.ToString("dd MMMM yyyy");
                    // The translated text is split on '@', and the date goes between the two
                    // parts. For example, "A @ B" gives "A " and " B", so the label reads "A
                    // <date> B". The text must contain at least one '@', or labelText[1] throws.
                    string[] labelText = TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_SelfReading_TimeToSelfReading").Split('@');
                    Span startSpan = new Span
                    {
                        Text = labelText[0]
                    };
                    Span midSpan = new Span
                    {
                        Text = text,
                        TextColor = (Color)Application.Current.Resources["Purple"],
                        Style = (Style)Application.Current.Resources["labelSmall"]
                    };
                    Span finishSpan = new Span
                    {
                        Text = labelText[1]
                    };
                    // A new FormattedString replaces any spans from an earlier call, so calling
                    // this again does not add the spans twice.
                    timeToSelfReadingLabel.FormattedText = new FormattedString();
                    timeToSelfReadingLabel.FormattedText.Spans.Add(startSpan);
                    timeToSelfReadingLabel.FormattedText.Spans.Add(midSpan);
                    timeToSelfReadingLabel.FormattedText.Spans.Add(finishSpan);
                }
                else
                {
                    stackSelfReadingNoActive.IsVisible = true;
                    stackSelfReadingActive.IsVisible = false;
                    // The dated message needs both an active supply and a window result. It needs
                    // two '@' markers, giving three parts. The window's start date goes after the
                    // first part and its end date after the second.
                    if (ViewModel.IsActive && windIsSelfReport != null)
                    {
                        string[] willselfLabelText = TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_SelfReading_WillActiveSelfReading").Split('@');
                        string willselfText = windIsSelfReport.to.ToString("dd MMMM yyyy");
                        string midselfText = windIsSelfReport.from.ToString("dd MMMM yyyy");
                        Span startselfSpan = new Span
                        {
                            Text = willselfLabelText[0]
                        };
                        Span midselfSpan = new Span
                        {
                            Text = midselfText,
                            TextColor = (Color)Application.Current.Resources["Purple"],
                            Style = (Style)Application.Current.Resources["labelSmall"]
                        };
                        Span finishselfSpan = new Span
                        {
                            Text = willselfLabelText[1]
                        };
                        Span midself2Span = new Span
                        {
                            Text = willselfText,
                            TextColor = (Color)Application.Current.Resources["Purple"],
                            Style = (Style)Application.Current.Resources["labelSmall"]
                        };
                        Span finishself2Span = new Span
                        {
                            Text = willselfLabelText[2]
                        };
                        WillActiveSelfReadingLabel.FormattedText = new FormattedString();
                        WillActiveSelfReadingLabel.FormattedText.Spans.Add(startselfSpan);
                        WillActiveSelfReadingLabel.FormattedText.Spans.Add(midselfSpan);
                        WillActiveSelfReadingLabel.FormattedText.Spans.Add(finishselfSpan);
                        WillActiveSelfReadingLabel.FormattedText.Spans.Add(midself2Span);
                        WillActiveSelfReadingLabel.FormattedText.Spans.Add(finishself2Span);
                    }
                    else
                    {
                        // Only the first part of the split text is used, so any '@' in this text
                        // ends the text shown.
                        string[] willselfLabelText = TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_SelfReadingNoActiveDescription").Split('@');
                        Span startselfSpan = new Span
                        {
                            Text = willselfLabelText[0]
                        };
                        WillActiveSelfReadingLabel.FormattedText = new FormattedString();
                        WillActiveSelfReadingLabel.FormattedText.Spans.Add(startselfSpan);
                    }
                }
            }
            else if(response != null)
            {
                stackSelfReadingNoActive.IsVisible = false;
                stackSelfReadingActive.IsVisible = true;
                string text = TranslateHelper.GetTranslateByKey("Lbl_SelfReadingAvailable");
                Span startSpan = new Span
                {
                    Text = text
                };

                timeToSelfReadingLabel.FormattedText = new FormattedString();
                timeToSelfReadingLabel.FormattedText.Spans.Add(startSpan);
            }
        }

        /// <summary>
        /// Returns the body bytes only for HTTP 200. Any other status returns null, and so does any
        /// exception, including the 15-second timeout. Callers can't tell an error status from a
        /// network failure.
        /// </summary>
        private async Task<byte[]> DownloadObjectAsync(string url)
        {
            var client = new HttpClient() { Timeout = TimeSpan.FromSeconds(15) };
            try
            {
                using (HttpResponseMessage httpResponse = await client.GetAsync(url))
                {
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        return await httpResponse.Content.ReadAsByteArrayAsync();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private async void SendSelfReading_Clicked(object sender, EventArgs e)
        {
            // If the request returns null, the earlier ViewModel.SelfReading is kept. That way the
            // fields below are read from the last known data.
            ViewModel.SelfReading = (await ViewModel.SetGetSelfReading(ViewModel.CurrentSupply0060.podPdr, 1, null))?.data.responseJson ?? ViewModel.SelfReading;
            // Defaults passed to the send page when the stored reading or code is missing. The
            // reading becomes "0" when Y_LET_MIS is null, and the code becomes empty when
            // Y_MATR_MIS is null or empty.
            string lastSelfReading = "0";
            string personalCode = "";
            if (ViewModel.SelfReading.Y_LET_MIS != null)
            {
                lastSelfReading = ViewModel.SelfReading.Y_LET_MIS;
            }
            if (!string.IsNullOrEmpty(ViewModel.SelfReading.Y_MATR_MIS))
            {
                personalCode = ViewModel.SelfReading.Y_MATR_MIS;
            }
            SendSelfReadingPage sendSelfReadingPage = new SendSelfReadingPage(lastSelfReading, ViewModel.CurrentSupply0060, personalCode);
            Navigation.PushAsync(sendSelfReadingPage);
        }

        private async void ShowAllSelfReading(object sender, EventArgs e)
        {
            // The load is awaited before the history page is created and pushed, so the page opens
            // after the data request has finished.
            await ViewModel.getAllSelfReading(ViewModel.CurrentSupply0060.podPdr, "1");
            Pages.SuppliesPages.SupplyDetailOffersPages.SelfReadingPages.HistoricalSelfReadingPage historicalSelfReading = new Pages.SuppliesPages.SupplyDetailOffersPages.SelfReadingPages.HistoricalSelfReadingPage();
            Navigation.PushAsync(historicalSelfReading);
        }

        private void DownloadBillGuide_Clicked(object sender, EventArgs e)
        {
            // The CMS key is "CodeProduct_" followed by the supply's product code. The Uri
            // constructor throws if the returned Url is null or not a valid absolute URI.
            Uri myUrl = new Uri(Utilities.getCMSLink("CodeProduct_"+ ViewModel.CurrentSupply0060.infoOffer.product.productCode).Url);
            Utilities.DownloadPDF(myUrl, this, "");
        }

        private void modifySendingBills_Tapped(object sender, EventArgs e)
        {
            // When the supply has no payment method, the tap does nothing.
            if (ViewModel.CurrentSupply0060.infoPaymentMethod != null)
            {
                // The flag is false only for the shipping method "PST". Every other value,
                // including null, opens the page with true.
                if (ViewModel.CurrentSupply0060.infoPaymentMethod.shippingMethod == "PST")
                {
                    ChangeSendingDataPage changeSendingDataPage = new ChangeSendingDataPage(false, ViewModel.CurrentSupply0060);
                    Navigation.PushAsync(changeSendingDataPage);
                }
                else
                {
                    ChangeSendingDataPage changeSendingDataPage = new ChangeSendingDataPage(true, ViewModel.CurrentSupply0060);
                    Navigation.PushAsync(changeSendingDataPage);
                }
            }
        }

        private void alertFrame_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the afterthought page without passing any supply data.
        /// </summary>
        private void AfterthoughtModifyTapped(object sender, EventArgs e)
        {
            Pages.ProfilePages.SupportPages.NeedHelpPages.OfferAndServicePages.AfterthoughtPage afterthoughtPage = new Pages.ProfilePages.SupportPages.NeedHelpPages.OfferAndServicePages.AfterthoughtPage();
            Navigation.PushAsync(afterthoughtPage);
        }

        /// <summary>
        /// Receives a tap and performs no action.
        /// </summary>
        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {

        }
    }
}
