/*
 * Unit tests for the bill-status helper and the MD5 helper. Each theory row builds a bill from
 * amounts, a due date offset from now and a payment method, then checks the status code chosen.
 */
using System;
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using Xunit;

namespace CalbeVio.Tests
{
    public class BillStatusTests
    {
        /// <summary>
        /// With method M and residual 100, only the days to due differ between TOBEPAY (20) and
        /// EXPIRING (2).
        /// </summary>
        [Theory]
        [InlineData("100", "0", "100", 10, null, "PAID")]
        [InlineData("100", "100", "0", -3, null, "EXPIRED")]
        [InlineData("-20", "0", "0", 10, null, "REFOUNDED")]
        [InlineData("100", "100", "0", 20, "X", "INSTALLMENTS")]
        [InlineData("100", "100", "0", 20, "M", "TOBEPAY")]
        [InlineData("100", "100", "0", 2, "M", "EXPIRING")]
        [InlineData("100", "100", "0", 20, "S", "INCHARGE")]
        [InlineData("-20", "-20", "0", 10, null, "TOBEREFOUND")]
        public void StatusFollowsAmountsDueDateAndPaymentMethod(string total, string residual, string paid, int dueInDays, string method, string expected)
        {
            // The due date is relative to DateTime.Now, so -3 stays overdue on whatever day the
            // tests run.
            var bill = new Data0055 { TOTAL_AMNT = total, BETRH = residual, AUGBT = paid, FAEDN = DateTime.Now.AddDays(dueInDays) };
            // X goes into ZRAT and leaves PYMET null; every other row, including null, goes into
            // PYMET.
            if (method == "X") bill.ZRAT = "X"; else bill.PYMET = method;

            Assert.Equal(expected, GetBillStatus.GetStatusBill(bill));
        }

        [Fact]
        public void LateAndPartlyPaidBillsGetTheirStatusAndAnEmptyTotalDoesNotThrow()
        {
            Assert.Equal("DELAY", GetBillStatus.GetStatusBill(new Data0055 { TOTAL_AMNT = "100", BETRH = "100", AUGBT = "0", FAEDN = DateTime.Now.AddDays(-3), ZMOR = "X" }));
            Assert.Equal("PARTIALPAID", GetBillStatus.GetStatusBill(new Data0055 { TOTAL_AMNT = "100", BETRH = "40", AUGBT = "60", FAEDN = DateTime.Now.AddDays(20), PYMET = "S" }));
            // An empty TOTAL_AMNT must give not_found rather than an exception.
            Assert.Equal("not_found", GetBillStatus.GetStatusBill(new Data0055 { TOTAL_AMNT = "", BETRH = "100", AUGBT = "0", FAEDN = DateTime.Now.AddDays(20) }));
        }

        [Fact]
        public void PasswordIsSentAsLowercaseMd5Hex()
        {
            // This is the well-known MD5 of the word password in lowercase hex, the form Store.Md5
            // produces.
            Assert.Equal("5f933566e6a228758725650790720349", GetMd5.CreateMD5("password"));
        }
    }
}
