/*
 * Analytics logging contract, with and without string parameters, plus an SMS-data enum in the
 * Utility namespace.
 */
using System.Collections.Generic;

namespace CalbeVio.Interfaces
{
    public interface IFirebaseAnalyticsService
    {
        void LogEvent(string eventId);
        void LogEvent(string eventId, Dictionary<string, string> parameters);
    }
}

namespace CalbeVio.Utility
{
    public enum enumSmsData
    {
        SmsRecieved
    }
}
