/*
 * Classifies a Data0055 bill record into a status code and maps status codes to icon keys.
 * GetStatusBill runs a fixed chain of private predicates and returns the first that matches, so
 * the order of checks settles overlaps between them. The predicates parse the amount fields
 * TOTAL_AMNT, BETRH and AUGBT from strings as float, compare the due date FAEDN with the current
 * clock, and read the PYMET code and the X flags ZMOR and ZRAT.
 */
using System;
using CalbeVio.Models.FenrelioApiResponses;
using static CalbeVio.Helpers.SavedEntityInstance;

namespace CalbeVio.Helpers
{
    public static class GetBillStatus
    {
        /// <summary>
        /// Statuses that are not listed, including null and "not_found", fall to default and get
        /// ICON_DANGER, the same icon as EXPIRED and DELAY.
        /// </summary>
        public static string GetStatusIcon(string status)
        {
            switch (status)
            {
                case "PAID":
                case "REFOUNDED":
                case "INCHARGE":
                case "INSTALLMENTS":
                    return "ICON_SUCCESS";
                case "TOBEPAY":
                case "PARTIALPAID":
                case "TOBEREFOUND":
                case "EXPIRING":
                    return "ICON_WARNING";
                case "EXPIRED":
                case "DELAY":
                default:
                    return "ICON_DANGER";
            }
        }

        public static string GetStatusBill(Data0055 currentBill)
        {
            // A null bill gives null, not "not_found".
            if (currentBill == null) return null;
            // Checked before any date or flag: TOTAL_AMNT "120.5" with BETRH "0" returns PAID
            // whatever the due date.
            if (isPaid(currentBill)) return "PAID";
            // DELAY is expired plus a set ZMOR flag, so it must come before EXPIRED. Example:
            // total 100, BETRH 40, due two days ago, ZMOR "x" gives DELAY.
            if (delay(currentBill)) return "DELAY";
            if (expired(currentBill)) return "EXPIRED";
            if (refounded(currentBill)) return "REFOUNDED";
            // INSTALLMENTS is only reached when the bill is not overdue, so an overdue bill in
            // installments reports EXPIRED or DELAY.
            if (installments(currentBill)) return "INSTALLMENTS";
            if (toBePay(currentBill))  return "TOBEPAY"; 
            // Catches a positive residual due within five days. Past due dates were already taken
            // above. Example: total 50, BETRH 50, due in three days gives EXPIRING.
            if (expiring(currentBill)) return "EXPIRING";
            // Reached only for bills due more than five days ahead that toBePay rejected, which in
            // practice means PYMET is not M.
            if (inCharge(currentBill)) return "INCHARGE";
            // toBePay already accepts any AUGBT >= 0 with a null or M method, so this case is
            // reached only for other payment methods.
            if (partialPaid(currentBill)) return "PARTIALPAID";
            if (toBeRefound(currentBill)) return "TOBEREFOUND";
            // Example: TOTAL_AMNT "0" with BETRH "10" fails every positive, negative and paid
            // check and ends here.
            return "not_found"; 
        }

        private static bool isPaid(Data0055 currentBill)
        {
            return isTotalAmountPositiveOrEqualToZero(currentBill) 
                && isResidualAmountEqualToZero(currentBill);
        }

        private static bool isTotalAmountPositiveOrEqualToZero(Data0055 currentBill)
        {
            // A null or empty TOTAL_AMNT gives false. float.Parse uses the current culture, so the
            // decimal separator follows device settings, and text it cannot parse throws.
            if (!string.IsNullOrEmpty(currentBill.TOTAL_AMNT)
                && float.Parse(currentBill.TOTAL_AMNT) >= 0)
            {
                return true;
            }
            return false;
        }

        private static bool isTotalAmountPositive(Data0055 currentBill)
        {
            return !string.IsNullOrEmpty(currentBill.TOTAL_AMNT) && float.Parse(currentBill.TOTAL_AMNT) > 0;
        }

        private static bool isResidualAmountEqualToZero(Data0055 currentBill)
        {
            // Exact float equality: only text that parses to zero matches, such as "0" or "0.00".
            if (!string.IsNullOrEmpty(currentBill.BETRH) && float.Parse(currentBill.BETRH) == 0)
            { 
                return true; 
            }
            return false;
        }

        private static bool refounded(Data0055 currentBill)
        {
            return isTotalAmountNegative(currentBill) && isResidualAmountEqualToZero(currentBill);
        }

        private static bool isTotalAmountNegative(Data0055 currentBill)
        {
            return !string.IsNullOrEmpty(currentBill.TOTAL_AMNT) && float.Parse(currentBill.TOTAL_AMNT) < 0;
        }

        private static bool toBePay(Data0055 currentBill)
        {
            return isTotalAmountPositive(currentBill)
                && isAmountPaidOverAndEqualToZero(currentBill)
                && isOverdueByFiveDays(currentBill) && isPaymentMethodMAV(currentBill);
        }

        private static bool partialPaid(Data0055 currentBill)
        {
            // Unlike TOTAL_AMNT, AUGBT and BETRH are parsed with no emptiness check. A null value
            // throws ArgumentNullException and empty text throws FormatException.
            return isTotalAmountPositive(currentBill) && float.Parse(currentBill.AUGBT) > 0 
                && isResidualAmountPositive(currentBill) && isOverdueByFiveDays(currentBill);
        }

        private static bool inCharge(Data0055 currentBill)
        {
            return isTotalAmountPositive(currentBill) && isAmountPaidEqualToZero(currentBill) 
                && isResidualAmountPositive(currentBill) && isOverdueByFiveDays(currentBill) 
                && isPaymentMethodNotMAV(currentBill);
        }

        private static bool toBeRefound(Data0055 currentBill)
        {
            return isTotalAmountNegative(currentBill) && isResidualAmountNegative(currentBill);
        }

        private static bool expiring(Data0055 currentBill)
        {
            return isTotalAmountPositive(currentBill) && isResidualAmountPositive(currentBill) 
                && isRecentOverdue(currentBill);
        }

        private static bool expired(Data0055 currentBill)
        {
            return isTotalAmountPositive(currentBill) && isResidualAmountPositive(currentBill) 
                && isOverdue(currentBill);
        }

        private static bool delay(Data0055 currentBill)
        {
            return isTotalAmountPositive(currentBill) && isResidualAmountPositive(currentBill) 
                && isOverdue(currentBill) && isDelayed(currentBill);
        }

        private static bool installments(Data0055 currentBill)
        {
            return isTotalAmountPositive(currentBill) && isResidualAmountPositive(currentBill) 
                && isInstallment(currentBill);
        }

        private static bool isAmountPaidEqualToZero(Data0055 currentBill)
        {
            return float.Parse(currentBill.AUGBT) == 0;
        }

        private static bool isAmountPaidOverAndEqualToZero(Data0055 currentBill)
        {
            return float.Parse(currentBill.AUGBT) >= 0;
        }

        private static bool isResidualAmountPositive(Data0055 currentBill)
        {
            return float.Parse(currentBill.BETRH) > 0;
        }

        private static bool isPaymentMethodNotMAV(Data0055 currentBill)
        {
            // A null PYMET counts as not M here, while isPaymentMethodMAV treats null as M. So a
            // null method satisfies both toBePay's method check and this one.
            return currentBill.PYMET != "M";
        }

        private static bool isResidualAmountNegative(Data0055 currentBill)
        {
            return float.Parse(currentBill.BETRH) < 0;
        }

        private static bool isPaymentMethodCC(Data0055 currentBill)
        {
            return currentBill.PYMET == "C";
        }

        private static bool isPaymentMethodSatispay(Data0055 currentBill)
        {
            return currentBill.PYMET == "SA";
        }

        private static bool isPaymentMethodSDD(Data0055 currentBill)
        {
            return currentBill.PYMET == "S";
        }

        private static bool isPaymentMethodMAV(Data0055 currentBill)
        {
            return currentBill.PYMET == null || currentBill.PYMET == "M";
        }

        private static bool isOverdueByFiveDays(Data0055 currentBill)
        {
            // Both instants become UTC milliseconds since the Unix epoch, so the difference is due
            // date minus now. ToUniversalTime treats a FAEDN whose Kind is not Utc as local time.
            double due_date_in_milliseconds = (currentBill.FAEDN.ToUniversalTime()- new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            double today_in_milliseconds = (DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            double time_difference_in_milliseconds = due_date_in_milliseconds - today_in_milliseconds;
            // 86400000 ms is one day, so this is true only when the bill is due more than
            // 432,000,000 ms ahead. Exactly five days out gives false.
            return time_difference_in_milliseconds > 86400000 * 5; /* 5 days of milliseconds */
        }

        private static bool isRecentOverdue(Data0055 currentBill)
        {
            double due_date_in_milliseconds = (currentBill.FAEDN.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            double today_in_milliseconds = (DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            double time_difference_in_milliseconds = due_date_in_milliseconds - today_in_milliseconds;
            // Complement of isOverdueByFiveDays. It also holds for any past due date.
            return time_difference_in_milliseconds <= 86400000 * 5; /* 5 days of milliseconds */
        }

        private static bool isOverdue(Data0055 currentBill)
        {
            double due_date_in_milliseconds = (currentBill.FAEDN.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            double today_in_milliseconds = (DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            double time_difference_in_milliseconds = due_date_in_milliseconds - today_in_milliseconds;
            // Strictly before now: a due date equal to the current instant is not overdue.
            return time_difference_in_milliseconds < 0;
        }

        private static bool isNotInstallment(Data0055 currentBill)
        {
            return currentBill.ZRATEIZ == null || currentBill.ZRATEIZ.ToUpper() != "X";
        }

        private static bool isDelayed(Data0055 currentBill)
        {
            // The flag check is case-insensitive through ToUpper, so "x" or "X" sets it and null
            // means not set.
            return currentBill.ZMOR != null && currentBill.ZMOR.ToUpper() == "X";
        }

        private static bool isInstallment(Data0055 currentBill)
        {
            return currentBill.ZRAT != null && currentBill.ZRAT.ToUpper() == "X";
        }

    }
}
