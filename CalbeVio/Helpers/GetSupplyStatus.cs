/*
 * Derives a supply's display status from the statuses in its infoPunto. It returns PENDING,
 * ACTIVE, INACTIVE, or an empty string when nothing matches. The asset status is consulted only
 * when there is no order-item status. A recognised order-item status otherwise decides the result.
 */
using CalbeVio.Models.FenrelioApiResponses;

namespace CalbeVio.Helpers
{
    public class GetSupplyStatus
    {
        public string GetstatusSupply(Supply0060 supply)
        {
            string currentStatus = "";

            // When supply is non-null, infoPunto must be too: the null checks here and below guard
            // only supply itself.
            if (supply != null && supply.infoPunto.statusOrderItem == null && supply.infoPunto.statusAsset != null)
            {
                switch (supply.infoPunto.statusAsset)
                {
                    case "CMPL":
                    case "Active":
                        currentStatus = "ACTIVE";
                        break;
                    case "Disconnected":
                    case "ANLD":
                        currentStatus = "INACTIVE";
                        break;
                }
            }

            // A null statusOrderItem matches no case, so the asset-based result survives. Example:
            // order status null and asset "Disconnected" gives INACTIVE. An unrecognised order
            // status leaves the current value untouched.
            switch (supply?.infoPunto.statusOrderItem)
            {
                case "Pending":
                case "Precheck OK":
                case "WELGB":
                case "WTMOE":
                case "WKNG":
                case "DRFT":
                case "VLDT":
                case "ADJS":
                case "in attesa esito SAP":
                    currentStatus = "PENDING";
                    break;
                case "CMPL":
                case "Active":
                    currentStatus = "ACTIVE";
                    break;
                case "ANLD":
                    currentStatus = "INACTIVE";
                    break;
            }
            return currentStatus;
        }
    }
}
