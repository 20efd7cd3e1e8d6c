/*
 * One step of a progress list: label, index, status, a last flag, and icon visibility. It also
 * holds color strings for the label, text and line, and visibility flags for two date fields.
 */
namespace CalbeVio.Models
{
    public class StepItemModel
    {
        public string itemLabel { get; set; }
        public int ItemIndex { get; set; }
        public string ItemStatus { get; set; }
        public bool IsLast { get; set; }
        public bool IconVisible { get; set; }

        public string LabelColor { get; set; }
        public string TextColor { get; set; }
        public string LineColor { get; set; }

        public bool DataPrevistaVisible { get; set; }
        public bool DataAttivazioneVisible { get; set; }
    }
}
