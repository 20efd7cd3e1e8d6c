/*
 * One reading record: identifiers, meter, numeric fields, a date and descriptive strings.
 */
using System;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class Datum
    {
        public string podPdr { get; set; }
        public string assetId { get; set; }
        public string readingId { get; set; }
        /// <summary>
        /// meter and the eaf and potf values are nullable ints, so an absent or null JSON value
        /// stays null instead of becoming 0.
        /// </summary>
        public int? meter { get; set; }
        /// <summary>
        /// corrector, erfm, erf1 to erf3 and eam are object-typed and hold whatever token arrives.
        /// </summary>
        public object corrector { get; set; }
        public int? eaf1 { get; set; }
        public int? eaf2 { get; set; }
        public int? eaf3 { get; set; }
        public object erfm { get; set; }
        public object erf1 { get; set; }
        public object erf2 { get; set; }
        public object erf3 { get; set; }
        public int? potf1 { get; set; }
        public int? potf2 { get; set; }
        public int? potf3 { get; set; }
        /// <summary>
        /// Non-nullable, so a missing date reads as DateTime.MinValue.
        /// </summary>
        public DateTime date { get; set; }
        public string readingType { get; set; }
        public string serialNumber { get; set; }
        public string commodity { get; set; }
        public string meteringCategory { get; set; }
        public object eam { get; set; }
    }
}
