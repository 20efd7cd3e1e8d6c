/*
 * Response for getAllSelfReading: a list of Datum entries plus a last_page number.
 */
using System.Collections.Generic;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class GetAllSelfReadingResponse
    {
        public List<Datum> data { get; set; }
        public int last_page { get; set; }
    }
}
