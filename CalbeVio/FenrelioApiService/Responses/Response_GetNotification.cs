/*
 * Push-notification models: Notification describes one message with its text, sound, badge,
 * scheduling dates, type codes, status and an optional ScheduledTimezone; Configuration is a
 * standalone set of feature flags; ScheduledTimezone gives a named offset.
 */
using System;
using Newtonsoft.Json;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class Configuration
    {
        public bool customSound { get; set; }
        public bool openDirect { get; set; }
        public bool customKeys { get; set; }
        public bool payloadEditor { get; set; }
        public bool messageCategories { get; set; }
    }

    public class ScheduledTimezone
    {
        public double offset { get; set; }
        public string name { get; set; }
    }

    public class Notification
    {
        public string id { get; set; }
        public string alert { get; set; }
        public string sound { get; set; }
        public string badge { get; set; }
        /// <summary>
        /// A string here, while Configuration.openDirect is a bool, so the two are not
        /// interchangeable.
        /// </summary>
        public string openDirect { get; set; }
        /// <summary>
        /// startDateUtc and startDate are separate non-nullable values; each reads as
        /// DateTime.MinValue if missing.
        /// </summary>
        public DateTime startDateUtc { get; set; }
        public DateTime startDate { get; set; }
        public int messageType { get; set; }
        public int contentType { get; set; }
        public string messageObjectId { get; set; }
        public ApplicationNotification application { get; set; }
        public string name { get; set; }
        public int tzPastSendAction { get; set; }
        public int sendInitiator { get; set; }
        public int status { get; set; }
        public string title { get; set; }
        public string subtitle { get; set; }
        public DateTime createdDate { get; set; }
        public DateTime lastUpdated { get; set; }
        public string activityInstanceId { get; set; }
        public int assetId { get; set; }
        /// <summary>
        /// Nullable, so null means the reply left the value out, unlike the int fields that default
        /// to 0.
        /// </summary>
        public bool? isDuplicationAllowed { get; set; }
        public int? currentEditStep { get; set; }
        public ScheduledTimezone scheduledTimezone { get; set; }
    }
}
