/*
 * Gathers static helpers used across pages and view models. ConvertMonth maps month numbers to
 * Italian names, the Show methods display translated alerts, and Subscribe and Notify wrap
 * MessagingCenter with messages named after enumSmsData values. The PDF path runs from
 * DownloadPDFV2 to DownloadPDF, then ClearName and DownloadPdfFileAsync: iOS opens the link in the
 * browser, while other platforms save the file under app data and launch it. Other helpers open
 * the browser, dialer or WhatsApp, build a hashed single sign-on link, log analytics only when
 * TRACE_ACTIVE is "1", and clean or validate strings.
 */
using CalbeVio.Helpers;
using CalbeVio.Interfaces;
using CalbeVio.Model;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeVio.Utility
{
    public static class Utilities
    {
        /// <summary>
        /// Fixed sender for Notify; because Subscribe registers for sender type object, messages
        /// from it reach every subscriber of the same name and argument type.
        /// </summary>
        static readonly object cc = new object();
        //LIST OF COMMON CHARACTERS TO BE REMOVED
        public static string pattern = @"[^a-zA-Z0-9\s]";

        public static string NotificationChannelName = "FenrelioNotification";

        /// <summary>
        /// Reassigned from DependencyService on every active TraceAnalyticsPage call; stays null
        /// until the first one.
        /// </summary>
        public static IFirebaseAnalyticsService FirebaseServiceInstance;

        /// <summary>
        /// Months 1 to 12 map to Italian full names, or three-letter forms when small is true, and
        /// lower lowercases the result. Example: (3, true, true) gives "mar". Any other number
        /// returns a single space.
        /// </summary>
        public static string ConvertMonth(int month, bool lower, bool small)
        {
            string monthString = " ";
            switch (month)
            {
                case 1:
                    monthString = "Gennaio";
                    if (small)
                        monthString = "Gen";
                    break;
                case 2:
                    monthString = "Febbraio";
                    if (small)
                        monthString = "Feb";
                    break;
                case 3:
                    monthString = "Marzo";
                    if (small)
                        monthString = "Mar";
                    break;
                case 4:
                    monthString = "Aprile";
                    if (small)
                        monthString = "Apr";
                    break;
                case 5:
                    monthString = "Maggio";
                    if (small)
                        monthString = "Mag";
                    break;
                case 6:
                    monthString = "Giugno";
                    if (small)
                        monthString = "Giu";
                    break;
                case 7:
                    monthString = "Luglio";
                    if (small)
                        monthString = "Lug";
                    break;
                case 8:
                    monthString = "Agosto";
                    if (small)
                        monthString = "Ago";
                    break;
                case 9:
                    monthString = "Settembre";
                    if (small)
                        monthString = "Set";
                    break;
                case 10:
                    monthString = "Ottobre";
                    if (small)
                        monthString = "Ott";
                    break;
                case 11:
                    monthString = "Novembre";
                    if (small)
                        monthString = "Nov";
                    break;
                case 12:
                    monthString = "Dicembre";
                    if (small)
                        monthString = "Dic";
                    break;
            }

            if (lower)
                return monthString.ToLower();

            return monthString;
        }

        /// <summary>
        /// DisplayAlert's task is not awaited, so the method returns before the user dismisses the
        /// dialog; the title and text come from translation keys, as in the two methods below.
        /// </summary>
        public static void ShowGenericError(Page pageCaller)
        {
            pageCaller.DisplayAlert(TranslateHelper.GetTranslateByKey("Lbl_CommonErrorTitle"), TranslateHelper.GetTranslateByKey("Lbl_CommonErrorDescription"), "OK");
        }

        public static void ShowNotFoundError(Page pageCaller)
        {
            pageCaller.DisplayAlert(TranslateHelper.GetTranslateByKey("Lbl_CommonErrorTitle2"), TranslateHelper.GetTranslateByKey("Lbl_CommonErrorDescription2"), "OK");
        }

        public static void ShowAlreadyRequestError(Page pageCaller)
        {
            pageCaller.DisplayAlert(TranslateHelper.GetTranslateByKey("Lbl_CommonErrorRequestRunningTitle"), TranslateHelper.GetTranslateByKey("Lbl_CommonErrorRequestRunningDescription"), "OK");
        }

        #region --Events Global--
        /// <summary>
        ///  Subscribe event for common behaviors
        /// </summary>
        /// <typeparam name="TArgs"> Generics parameter for different events purpose </typeparam>
        /// <param name="subscriber"> Generics object for subscriber </param>
        /// <param name="eventSubscribed"> Enum of event </param>
        /// <param name="callBack"> CallBack event</param>
        public static void Subscribe<TArgs>(this object subscriber, enumSmsData eventSubscribed, Action<TArgs> callBack)
        {
            // MessagingCenter matches on message name, sender type and argument type, so the
            // callback fires only for Notify calls with the same enum value and the same TArgs;
            // the sender itself is discarded.
            MessagingCenter.Subscribe<object, TArgs>(subscriber, eventSubscribed.ToString(), (e, a) =>
            {
                callBack(a);
            });
        }

        /// <summary>
        /// Notification common event
        /// </summary>
        /// <typeparam name="TArgs"> Generics parameter for different events purpose </typeparam>
        /// <param name="eventNotified"> Enum of event </param>
        /// <param name="argument"> A parameter type based on the event notified</param>
        public static void Notify<TArgs>(enumSmsData eventNotified, TArgs argument)
        {
            MessagingCenter.Send(cc, eventNotified.ToString(), argument);
        }
        #endregion

        #region ---METHODS---
        public static async Task OpenBrowser(Uri uri)
        {
            try
            {
                // Any failure to open the browser is swallowed, so callers get no signal that
                // nothing opened.
                await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {
            }
        }

        public static async Task DownloadPDFV2(ViewModel.BaseViewModel ViewModel, Models.FenrelioApiResponses.InvoiceDocList item)
        {
            // The token's url becomes the last segment of the download path.
            var documentTokenCallResult = await ViewModel.getTokenForDownloadDocumentV2(item.DOC_ID);
            if (documentTokenCallResult.DataObject != null && !string.IsNullOrEmpty(documentTokenCallResult.DataObject.url))
            {
                // The loader is removed only after the download or browser launch finishes; a new
                // BaseContentPage serves as the page for error alerts.
                await DownloadPDF(new Uri(string.Format(FenrelioApiConstants.ApiUrl, "middleware/private/downloadV2/" + documentTokenCallResult.DataObject.url)), new Pages.BaseContentPage(), item.DOC_NAME);
                ViewModel.removeLoader();
            }
            else if (documentTokenCallResult.ErrorCode == HttpStatusCode.NotFound.ToString())
            {
                // A NotFound error code shows the not-found alert; every other failure, including
                // an empty url, shows the generic alert.
                ViewModel.removeLoader();
                Utilities.ShowNotFoundError(Application.Current.MainPage);
            }
            else
            {
                ViewModel.removeLoader();
                Utilities.ShowGenericError(Application.Current.MainPage);
            }
        }

        public static async Task DownloadPDF(Uri uri, Pages.BaseContentPage pageCaller, string filename = "")
        {
            bool TestMode = false;
            if (Device.RuntimePlatform == Device.iOS && !TestMode)
            {
                try
                {
                    // On iOS the PDF link is handed to the system browser and nothing is saved; a
                    // launch failure shows the generic alert on pageCaller.
                    await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
                }
                catch (Exception)
                {
                    Utilities.ShowGenericError(pageCaller);
                }
            }
            else
            {
                // Other platforms save the file under the name ClearName produces and open it with
                // the file launcher; a null path means the write failed, and nothing is opened.
                string savedFilePath = await DownloadPdfFileAsync(ClearName(filename), uri.AbsoluteUri);
                if (savedFilePath != null)
                {
                    await Launcher.OpenAsync(new OpenFileRequest()
                    {
                        File = new ReadOnlyFile(savedFilePath),
                    });
                }
            }
        }

        /// <summary>
        /// Null or empty names become a local timestamp in yyyyMMddHHmmss form plus .pdf. Other
        /// names gain .pdf only if they lack it, checked case-insensitively: "bill" becomes
        /// "bill.pdf", and "Bill.PDF" stays as it is.
        /// </summary>
        private static string ClearName(string filename)
        {
            string output = "";
            if (string.IsNullOrEmpty(filename))
            {
                output = DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf";
            }
            else
            {
                output = filename;

                if (!output.ToUpper().EndsWith(".PDF"))
                    output += ".pdf";
            }

            return output;
        }

        private static async Task<string> DownloadPdfFileAsync(string fileName, string url)
        {
            string filePath = Path.Combine(FileSystem.AppDataDirectory, fileName);

            // A file with the same name already in app data is returned without downloading, so
            // repeated requests for a same-named document get the earlier file.
            if (File.Exists(filePath))
            {
                return filePath;
            }
            // Exceptions while fetching the bytes are raised before the try block and propagate to
            // the caller.
            var client = new HttpClient();
            var response = await client.GetByteArrayAsync(url);
            try
            {
                // Write file to internal storage
                File.WriteAllBytes(filePath, response);
                return filePath;

            }
            catch (Exception e)
            {

                // A write failure shows the exception message in an alert and falls through to
                // return null.
                await Application.Current.MainPage.DisplayAlert("Error", e.Message, "Ok");
            }

            return null;
        }

        public static void openDialer()
        {
            try
            {
                // Every exception, including FeatureNotSupportedException on devices without a
                // dialer, is caught and ignored.
                var phoneNumber = ParameterHelper.GetParameteryKey("fenrelio_phone_number");
                PhoneDialer.Open(phoneNumber);
            }
            catch (FeatureNotSupportedException)
            {

            }
            catch (Exception)
            {

            }
        }

        public static void openWhatsApp()
        {
            try
            {
                var whatsappNumber = ParameterHelper.GetParameteryKey("fenrelio_whatsapp_number");
                // The Uri is opened later on the main thread, so the try covers only the parameter
                // lookup and the queueing of that work.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Device.OpenUri(new Uri($"https://wa.me/{whatsappNumber}"));
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Hashes, via GetMd5.CreateMD5, the lowercased last login, name and surname, each followed
        /// by a semicolon, plus the current UTC time as yyyy-MM-dd HH:mm:ss. The same timestamp
        /// goes into the date parameter beside the hash, account id and target Url. LastLogin,
        /// CurrentUserStatic, Name and Surname must be non-null, or ToLower throws.
        /// </summary>
        public static void SSO(string Url)
        {
            var loginDateString = Settings.LastLogin.ToLower() + ";";
            var loginNameString = SavedEntityInstance.CurrentUserStatic.Name.ToLower() + ";";
            var loginSurnameString = SavedEntityInstance.CurrentUserStatic.Surname.ToLower() + ";";
            var loginDateTimeNowString = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
            var toMd5 = $"{loginDateString}{loginNameString}{loginSurnameString}{loginDateTimeNowString}";
            var md5Resut = GetMd5.CreateMD5(toMd5);
            var fenrelioAccountId = SavedEntityInstance.Fenrelio_AccountId;

            // OpenBrowser's task is not awaited, so SSO returns before the browser opens.
            Utilities.OpenBrowser(new Uri(string.Format(FenrelioApiConstants.SsoUrl, "energia/login?" + $"authentication={md5Resut}&accountId={fenrelioAccountId}&date={loginDateTimeNowString}" + $"&url={Url}")));
        }

        public static void TraceAnalyticsPage(string eventname, Dictionary<string, string> dictionary = null)
        {
            var traceActive = ParameterHelper.GetParameteryKey("TRACE_ACTIVE");
            // A missing parameter counts as off; only the exact string "1" enables logging.
            if ((traceActive ?? "") == "1")
            {
                FirebaseServiceInstance = DependencyService.Get<IFirebaseAnalyticsService>();
                // Without a dictionary, the event is logged by name only; if no service resolves,
                // nothing is logged.
                if (dictionary != null)
                {
                    FirebaseServiceInstance?.LogEvent(eventname, dictionary);
                }
                else
                {
                    FirebaseServiceInstance?.LogEvent(eventname);
                }
            }
        }

        /// <summary>
        /// Null or empty input is returned unchanged. Otherwise every character that is not an
        /// ASCII letter, digit or whitespace is removed, then newline sequences, then the text is
        /// cut to maxLength: "Ciao, mondo!" with 8 gives "Ciao mon".
        /// </summary>
        public static string Truncate(string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value)) return value;
            value = Regex.Replace(value, pattern, "");
            value = value.Replace(Environment.NewLine, "");
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        /// <summary>
        /// Case-insensitive match on name that returns the first matching link, or a new empty
        /// CMS_Link rather than null when none matches.
        /// </summary>
        public static CMS_Link getCMSLink(string value)
        {
            foreach (var link in SavedEntityInstance.CMSLinks)
            {
                if (link.name.ToLower() == value.ToLower())
                    return link;
            }

            return new CMS_Link();
        }
        public static bool checkEmail(string text)
        {
            var regex = new Regex("^([\\w\\.\\-]+)@([\\w\\-]+)((\\.(\\w){2,})+)$");

            if (string.IsNullOrWhiteSpace(text))
                return false;

            if (regex.IsMatch(text))
                return true;

            return false;
        }

        /// <summary>
        /// The energy-meter VAS opens the supply's info page directly. Any other VAS builds an
        /// AddVas request from the supply's podPdr and id and the VAS subtitle, name and price,
        /// then opens the OTP offer page with it.
        /// </summary>
        public static Page GetOfferPageByVasType(CMS_Vas vas, Models.FenrelioApiResponses.InfoPunto supply)
        {
            if (vas.name == FenrelioApiConstants.VasEnergyMeter)
                return new Pages.Midori.MidoriInfoPage(supply, true, false);

            RequestJsonActiveDeactiveOffer request = new RequestJsonActiveDeactiveOffer();
            request.process = "AddVas";
            request.podPdr = supply.podPdr;
            request.assetId = supply.id;
            request.vasName = vas.VasSubtitle;
            request.vasCode = vas.name;
            request.vasPriceTagCode = vas.VasPrice;

            return new Pages.ProfilePages.SettingsPages.OfferOTPPage(request, false);
        }
        #endregion
    }
}
