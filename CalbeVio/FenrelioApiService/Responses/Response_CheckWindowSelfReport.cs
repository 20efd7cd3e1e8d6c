/*
 * Reply for a time window; from and to are non-nullable, so missing dates read as
 * DateTime.MinValue.
 */
using System;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class CheckWindowSelfReportResponse
    {
        public DateTime from { get; set; }
        public DateTime to { get; set; }
        public bool isWindow { get; set; }
        public string message { get; set; }
        public int code { get; set; }
    }
}
