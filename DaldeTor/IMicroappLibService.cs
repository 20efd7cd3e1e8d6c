/*
 * Contract that each platform implementation supplies. Widget calls return raw JSON text for the
 * wrapper to deserialize, while the other task-based calls report success as a boolean.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DaldeTor
{
    public interface IMicroappLibService
    {
        String Version();
        Task<bool> InitMicroApp();
        Task<bool> Configure(string username, string token, string contractId);
        Task<bool> ShowMicroAppHome();
        Task<string> GetWidgets(string userId);
        Task<string> GetWidgetDetails(string userId,string contractId);
        Task<bool> NotificationClicked(Dictionary<string, object> notificationData);
    }
}
