/*
 * Clears IsBusy at construction and again after a 100 ms delay in Initialize, and reads the
 * password pattern from remote parameters on every access.
 */
using System;
using System.Threading.Tasks;
using CalbeVio.Helpers;
using CalbeVio.ViewModel;

namespace CalbeVio.ViewModels
{
    public class NewPasswordViewModel : BaseViewModel
    {
        public NewPasswordViewModel()
        {
            IsBusy = false;
        }

        public async Task<Object> Initialize()
        {
            await Task.Delay(100);
            IsBusy = false;
            return null;
        }

        public string PasswordRegex
        {
            get
            {
                return ParameterHelper.GetParameteryKey("passwordRegex");
            }
        }
    }
}
