/*
 * A recorded app version for one device type, with a start date and an EndDate that may be null.
 */
using System;

namespace CalbeVio.Models
{
    public class AppVersion
    {
        public int ID { get; set; }
        public string DeviceType { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Version { get; set; }
    }
}
