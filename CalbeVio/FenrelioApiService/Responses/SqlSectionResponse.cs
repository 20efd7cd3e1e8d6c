/*
 * Nested content tree. The response holds a list of sections, each with a title, an icon and a
 * list of groups. Each group has a title, content, url, machine name and a hide flag.
 */
using System.Collections.Generic;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class Group
    {
        public string title { get; set; }
        public string content { get; set; }
        public string url { get; set; }
        public string machineName { get; set; }
        public bool hide { get; set; }
    }

    public class Section
    {
        public string title { get; set; }
        public string icon { get; set; }
        public List<Group> groups { get; set; }
    }

    public class SupportRequestSectionResponse
    {
        public List<Section> data { get; set; }

    }

}
