/*
 * Displays one bill's payment status and period inside a StackLayout. Setting BillObj runs
 * BillObjPropertyChanged, which first hides all three status icons. If the value is a Data0055, it
 * picks an ok, alert or error look from realStatus and fills LabelStatus, in some cases adding a
 * translated expiry phrase with the day and month of FAEDN. It then writes a shortened period
 * built from ZCOMP into BillTerm. The colors are read from Application.Current.Resources by key,
 * so those keys must be defined there.
 */
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using System;
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    public partial class BillButtonTemplate : StackLayout
    {
        /// <summary>
        /// Two-way bindable property with a null default; every change of value is routed to
        /// BillObjPropertyChanged.
        /// </summary>
        public static readonly BindableProperty BillObjProperty = BindableProperty.Create("BillObj", typeof(object), typeof(BillButtonTemplate), null, BindingMode.TwoWay, null, BillObjPropertyChanged);

        public BillButtonTemplate()
        {
            InitializeComponent();
        }

        private static void BillObjPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            BillButtonTemplate control = (BillButtonTemplate)bindable;
            control.BillObj = newValue;
            Data0055 item = control.BillObj as Data0055;

            // Icons are reset before the null check, so a null or non-Data0055 value shows no icon
            // while the frame color, LabelStatus and BillTerm keep whatever the previous bill set.
            control.IconErr.IsVisible = false;
            control.IconOk.IsVisible = false;
            control.IconWaiting.IsVisible = false;
            if (item == null)
                return;
            // Status strings are matched exactly and case-sensitively; an unmatched status takes
            // the default branch, which applies the ok colors but leaves LabelStatus.Text
            // unchanged.
            switch (item.realStatus)
            {
                case "PAID":
                    control.SetOkStatus(control);
                    control.LabelStatus.Text = item.CMSStatus.StatusValue;
                    break;
                case "REFOUNDED":
                    control.SetOkStatus(control);
                    control.LabelStatus.Text = item.CMSStatus.StatusValue;
                    break;
                case "INCHARGE":
                    control.SetOkStatus(control);
                    control.LabelStatus.Text = item.CMSStatus.StatusValue;
                    break;
                case "INSTALLMENTS":
                    control.SetOkStatus(control);
                    control.LabelStatus.Text = item.CMSStatus.StatusValue;
                    break;
                case "TOBEPAY":
                    control.SetAlertStatus(control);
                    // Unlike the other alert cases, TOBEPAY shows a translated status label
                    // instead of CMSStatus.StatusValue, followed by the expiry phrase and date.
                    control.LabelStatus.Text = ZenvotecTranslateHelper.GetTranslateByKey("bills_page_private_area_bill_status_select_tobepay") + " - " + ZenvotecTranslateHelper.GetTranslateByKey("bills_page_last_bill_expire") + " " + control.ConvertDate(((Data0055)control.BillObj).FAEDN);
                    break;
                case "PARTIALPAID":
                    control.SetAlertStatus(control);
                    control.LabelStatus.Text = item.CMSStatus.StatusValue + " - " + ZenvotecTranslateHelper.GetTranslateByKey("bills_page_last_bill_expire") + " " + control.ConvertDate(((Data0055)control.BillObj).FAEDN);
                    break;
                case "TOBEREFOUND":
                    control.SetAlertStatus(control);
                    control.LabelStatus.Text = item.CMSStatus.StatusValue + " - " + ZenvotecTranslateHelper.GetTranslateByKey("bills_page_last_bill_expire") + " " + control.ConvertDate(((Data0055)control.BillObj).FAEDN);
                    break;
                case "EXPIRING":
                    control.SetAlertStatus(control);
                    control.LabelStatus.Text = item.CMSStatus.StatusValue;
                    break;
                case "DELAY":
                    control.SetErrorStatus(control);
                    control.LabelStatus.Text = item.CMSStatus.StatusValue;
                    break;
                case "EXPIRED":
                    control.SetErrorStatus(control);
                    // EXPIRED appends its own translation key before the date, not the expiry key
                    // used by the alert cases.
                    control.LabelStatus.Text = item.CMSStatus.StatusValue + " - " + ZenvotecTranslateHelper.GetTranslateByKey("bills_page_private_area_bill_status_select_expired") + " " + control.ConvertDate(((Data0055)control.BillObj).FAEDN);
                    break;
                default:
                    control.SetOkStatus(control);
                    break;
            }

            control.SetCompetenceText(control, item.ZCOMP);
        }

        public object BillObj
        {
            // The getter casts to Data0055, so only null or Data0055 values can be read back
            // through this property.
            get { return (Data0055)GetValue(BillObjProperty); }
            set { SetValue(BillObjProperty, value); }
        }

        /// <summary>
        /// Each of the three status setters makes exactly one icon visible and sets the frame
        /// background and label text colors; the Color cast fails if the resource is missing or is
        /// not a Color.
        /// </summary>
        private void SetOkStatus(BillButtonTemplate control)
        {
            control.IconOk.IsVisible = true;
            control.IconErr.IsVisible = false;
            control.IconWaiting.IsVisible = false;
            control.FrameStatus.BackgroundColor = ((Color)Application.Current.Resources["UltraLightGreen"]);
            control.LabelStatus.TextColor = ((Color)Application.Current.Resources["GreenEntry"]);
        }

        private void SetErrorStatus(BillButtonTemplate control)
        {
            control.IconOk.IsVisible = false;
            control.IconErr.IsVisible = true;
            control.IconWaiting.IsVisible = false;
            control.FrameStatus.BackgroundColor = ((Color)Application.Current.Resources["LightRed"]);
            control.LabelStatus.TextColor = ((Color)Application.Current.Resources["Red"]);
        }

        private void SetAlertStatus(BillButtonTemplate control)
        {
            control.IconOk.IsVisible = false;
            control.IconErr.IsVisible = false;
            control.IconWaiting.IsVisible = true;
            control.FrameStatus.BackgroundColor = ((Color)Application.Current.Resources["UltraLightOrange"]);
            control.LabelStatus.TextColor = ((Color)Application.Current.Resources["Orange"]);
        }

        private string ConvertDate(DateTime dateToConvert)
        {
            // Only the day number and the month text from ConvertMonth are used, with the year
            // left out; day 5 of month 3 gives "5 " followed by that month's text.
            return dateToConvert.Day.ToString() + " " + Utility.Utilities.ConvertMonth(dateToConvert.Month, true, false);
        }

        /// <summary>
        /// Treats a four-token ZCOMP as start, start year, end, end year, and drops repeated parts;
        /// "M1 Y1 M2 Y1" becomes "M1 - M2 Y1", "M1 Y1 M1 Y1" becomes "M1 Y1", and "M1 Y1 M2 Y2"
        /// stays "M1 Y1 - M2 Y2".
        /// </summary>
        private void SetCompetenceText(BillButtonTemplate control, string ZCOMP)
        {
            string dateToUse = string.Empty;
            if (!string.IsNullOrEmpty(ZCOMP))
            {
                string[] date = ZCOMP.Split(' ');
                // Any other token count, including extra empty tokens from doubled spaces, shows
                // ZCOMP unchanged; a null or empty ZCOMP clears BillTerm.
                if (date.Length == 4)
                {
                    dateToUse = date[0];
                    if (date[1] != date[3])
                    {
                        dateToUse += " " + date[1];
                    }
                    if (date[0] != date[2])
                    {
                        dateToUse += " - " + date[2];
                    }
                    dateToUse += " " + date[3];
                }
                else
                {
                    dateToUse = ZCOMP;
                }
            }
            control.BillTerm.Text = dateToUse;
        }
    }
}
