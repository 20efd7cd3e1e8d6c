/*
 * Plain data holder with six public string properties, all null until set, and no validation or
 * logic linking any of them.
 */
using System;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages
{
    public class StatusOfferSupply
    {
        public String idSupply { get; set; }

        public String address { get; set; }

        public String title { get; set; }

        public String statusCode { get; set; }

        public String statusTitle { get; set; }

        public String podPDR { get; set; }
    }
}
