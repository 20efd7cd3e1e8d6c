/*
 * A simple card option made of an icon reference and a title.
 */
namespace CalbeVio.Models
{
    public class CardOption
    {
        public string Icon { get; set; }
        public string Title { get; set; }
    }
}
