/*
 * Gathers the current user's gas and light supplies and pools their bills into separate lists for
 * expired, unpaid, paid, to-be-refunded and installment bills. The constructor runs getAllSupplies
 * once, reading addresses from SavedEntityInstance.CurrentUserStatic. Only supplies with a
 * non-empty podPdr are included. The lists are plain public fields, so later changes raise no
 * change notification. SelectedCell is the one bindable property.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Connectivity;

using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.FenrelioApiService;
using CalbeVio.Models.FenrelioApiResponses;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Dynamic;
using Xamarin.CommunityToolkit.Helpers;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages;

namespace CalbeVio.ViewModels
{
    public class PaymentsAndBillsViewModel : CalbeVio.ViewModel.BaseViewModel
    {
        public List<InfoPunto> listSupplies = new List<InfoPunto>();
        /// <summary>
        /// Takes the static user reference at construction time; a later change to
        /// CurrentUserStatic is not seen here.
        /// </summary>
        public User CurrentUser = SavedEntityInstance.CurrentUserStatic;
        public List<Data0055> listExpiredBills = new List<Data0055>();
        public List<Data0055> listUnpaidBills = new List<Data0055>();
        public List<Data0055> listPaidBills = new List<Data0055>();
        public List<Data0055> listToBeRefundBills = new List<Data0055>();

        public List<Data0055> listInstallmentBills = new List<Data0055>();

        CellBills selectedCell = new CellBills();

        public CellBills SelectedCell
        {
            set
            {
                SetPropertyChanged(ref selectedCell, value);
            }
            get
            {
                return selectedCell;
            }
        }

        public PaymentsAndBillsViewModel()
        {
            // The lists start empty, so a single call at construction fills them once.
            getAllSupplies();
        }

        /// <summary>
        /// Appends to the lists without clearing them, so a second call adds every supply and bill
        /// again.
        /// </summary>
        public void getAllSupplies()
        {
            foreach (Address item in SavedEntityInstance.CurrentUserStatic.Addresses)
            {
                if (item.GasSupply.podPdr != "")
                {
                    listSupplies.Add(item.GasSupply);

                    // Only the expired list is null-checked, but all four AddRange calls sit
                    // inside that check. The unpaid, paid and refund lists must therefore be
                    // non-null whenever the expired list is, or AddRange throws.
                    if (item.GasSupply.GasExpiredBill != null)
                    {
                        listExpiredBills.AddRange(item.GasSupply.GasExpiredBill);
                        listUnpaidBills.AddRange(item.GasSupply.GasUnPaidBill);
                        listPaidBills.AddRange(item.GasSupply.GasPaidBills);
                        listToBeRefundBills.AddRange(item.GasSupply.GasToBeRefundBill);
                    }

                    // Count is read without a null check, so GasInstallmentBills must always be
                    // non-null for a supply with a podPdr.
                    if (item.GasSupply.GasInstallmentBills.Count > 0)
                    {
                        listInstallmentBills.AddRange(item.GasSupply.GasInstallmentBills);
                    }
                }

                if (item.LightSupply.podPdr != "")
                {
                    listSupplies.Add(item.LightSupply);

                    // This block mirrors the gas branch, with the same precondition that the other
                    // three bill lists are non-null whenever LightExpiredBill is.
                    if (item.LightSupply.LightExpiredBill != null)
                    {
                        listExpiredBills.AddRange(item.LightSupply.LightExpiredBill);
                        listPaidBills.AddRange(item.LightSupply.LightPaidBills);
                        listUnpaidBills.AddRange(item.LightSupply.LightUnPaidBill);
                        listToBeRefundBills.AddRange(item.LightSupply.LightToBeRefundBill);
                    }

                    if (item.LightSupply.LightInstallmentBills.Count > 0)
                    {
                        listInstallmentBills.AddRange(item.LightSupply.LightInstallmentBills);
                    }
                }
            }
        }
    }
}
