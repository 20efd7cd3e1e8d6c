/*
 * Exposes one bindable flag that controls whether the deactivate button is enabled; it starts true
 * and notifies bindings whenever it changes.
 */
using CalbeVio.Models;
using CalbeVio.ViewModel;

namespace CalbeVio.ViewModels
{
    public class EnergyMeterDeactivationViewModel : BaseViewModel
    {
        private bool isDeactivateButtonEnabled = true;
        public bool IsDeactivateButtonEnabled
        {
            get => isDeactivateButtonEnabled;
            set => SetPropertyChanged(ref isDeactivateButtonEnabled, value);
        }
        public EnergyMeterDeactivationViewModel()
        {

        }
    }
}
