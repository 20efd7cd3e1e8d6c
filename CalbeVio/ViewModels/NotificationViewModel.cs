/*
 * Loads the user's notifications into a bindable range collection and marks the view model busy
 * while NotificationService is queried.
 */
using System;
using System.Threading.Tasks;
using CalbeVio.FenrelioApiService;
using Xamarin.CommunityToolkit.ObjectModel;
using System.Collections.Generic;
using CalbeVio.FenrelioApiService.Responses;

namespace CalbeVio.ViewModels
{
    public class NotificationViewModel : ViewModel.BaseViewModel
    {
        public ObservableRangeCollection<Notification> NotificationList { get; set; }
        public AsyncCommand RefreshCommand { get; }
        public NotificationViewModel()
        {
            NotificationList = new ObservableRangeCollection<Notification>();
        }

        public async Task GetNotifications()
        {
            try
            {
                IsBusy = true;
                IEnumerable<Notification> notifications = await NotificationService.GetNotifications();

                // A null result leaves the current list untouched; otherwise ReplaceRange swaps
                // the whole contents in one batch.
                if (notifications != null)
                {
                    NotificationList.ReplaceRange(notifications);
                }
                // The loader is removed on both the success path and the exception path.
                removeLoader();
            }
            catch (Exception)
            {
                removeLoader();
            }
        }
    }
}
