/*
 * A stored key-value parameter with a note, a deleted flag, and an InApp flag that may be null.
 */
using System;

namespace CalbeVio.Models
{
    public class Parameter
    {
        public Guid ID { get; set; }
        public string ParameterKey { get; set; }
        public string ParameterValue { get; set; }
        public bool IsDeleted { get; set; }
        public string Note { get; set; }
        public Boolean? InApp { get; set; }
    }
}
