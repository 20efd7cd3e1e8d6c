/*
 * A titled dropdown whose options each pair a name string with a value string.
 */
using System.Collections.Generic;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class Option
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class Dropdown
    {
        public string title { get; set; }
        public List<Option> options { get; set; }
    }
}
