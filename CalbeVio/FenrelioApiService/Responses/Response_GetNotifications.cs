/*
 * Declares the notifications response, which holds an items sequence, and an empty
 * ApplicationNotification class.
 */
using System.Collections.Generic;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class GetNotificationsResponse
    {
        public IEnumerable<Notification> items { get; set; }
    }

    public class ApplicationNotification
    {
    }
}
