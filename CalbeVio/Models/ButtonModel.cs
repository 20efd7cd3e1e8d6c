/*
 * Describes a selectable button by text, state and index, with a subclass that also carries the
 * Address it stands for.
 */
namespace CalbeVio.Models
{
    public class ButtonModel
    {
        public string textButton { get; set; }
        public bool stateButton { get; set; }
        public int index { get; set; }
    }

    public class ButtonAddressModel : ButtonModel
    {
        public Address ButtonAddress { get; set; }

    }
}
