/*
 * Raises a view model's IsBusy flag for as long as an instance lives. The constructor and Dispose
 * each post a UI-thread action that sets the flag to true or false, so wrapping work in a using
 * block brackets it.
 */
using System;
using Xamarin.Forms;

namespace CalbeVio.ViewModel
{
    public class Busy : IDisposable
    {
        private readonly BaseViewModel _viewModel;
        private readonly Object _sync = new object();

        public Busy(BaseViewModel viewModel)
        {
            _viewModel = viewModel;
            Device.BeginInvokeOnMainThread(() => {
                lock (_sync)
                {
                    _viewModel.IsBusy = true;
                }
            });
        }

        public void Dispose()
        {
            Device.BeginInvokeOnMainThread(() =>{
                lock (_sync)
                {
	            _viewModel.IsBusy = false;
                }
	   })
            ;

        }
    }
}
