/*
 * One tab bar entry: SVG icon resources for the normal and selected looks, its text, a command
 * parameter, and whether it is selected.
 */
namespace CalbeVio.Models
{
    public class TabBarItemModel
    {
        public string IconSvgResource { get; set; }
        public string IconSvgNormal { get; set; }
        public string IconSvgSelected { get; set; }

        public string Text { get; set; }
        public string TabCommandParameter { get; set; }

        public bool IsSelected { get; set; }

    }
}
