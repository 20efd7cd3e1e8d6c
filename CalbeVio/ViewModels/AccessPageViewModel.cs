/*
 * Page view model that starts out with IsBusy already set.
 */
namespace CalbeVio.ViewModels
{
    public class AccessPageViewModel : ViewModel.BaseViewModel
    {
        public AccessPageViewModel()
        {
            IsBusy = true;
        }
    }
}
