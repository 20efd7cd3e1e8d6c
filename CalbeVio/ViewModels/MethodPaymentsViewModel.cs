/*
 * Exposes the saved payment methods for binding and flags the final entry as last, plus a
 * holder-account flag that starts true.
 */
using System.Collections.Generic;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.Models;
using CalbeVio.ViewModel;

namespace CalbeVio.ViewModels
{
    public class MethodPaymentsViewModel : BaseViewModel
    {
        private List<CellMethodPayment> listMethods = new List<CellMethodPayment>();
        private bool isHolderAccount = true;

        public List<CellMethodPayment> ListMethods
        {
            get => listMethods;
            set => SetPropertyChanged(ref listMethods, value);
        }


        public bool IsHolderAccount
        {
            get => isHolderAccount;
            set => SetPropertyChanged(ref isHolderAccount, value);
        }

        public MethodPaymentsViewModel()
        {
            if (SavedEntityInstance.listSavedMethodPayments != null)
            {
                // The saved list is shared by reference, so the isLast flag is also set on the
                // items held by SavedEntityInstance. With three methods only index 2 is flagged,
                // and earlier flags are not reset; a null saved list leaves an empty one.
                listMethods = SavedEntityInstance.listSavedMethodPayments;

                for (int i = 0; i < listMethods.Count; i++)
                {
                    if (i == listMethods.Count - 1)// is last
                        listMethods[i].isLast = true;
                }
            }

        }
    }
}
