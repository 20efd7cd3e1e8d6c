/*
 * Empty view model whose constructor adds nothing to its base.
 */
using MvvmHelpers;

namespace CalbeVio.ViewModels
{
    public class LoyaltyViewModel : BaseViewModel
    {
        public LoyaltyViewModel()
        {
        }
    }
}
