/*
 * A content-managed status entry holding a code, a value and a list of status types.
 */
using System.Collections.Generic;

namespace CalbeVio.Model
{
    public class CMS_Status : CMS_BaseModel
    {
        public List<string> StatusType { get; set; }
        public string StatusCode { get; set; }
        public string StatusValue { get; set; }
    }
}
