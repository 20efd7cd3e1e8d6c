/*
 * State of one PIN entry cell: its name, typed value, position, border color and whether it has
 * focus.
 */
using Xamarin.Forms;

namespace CalbeVio.Models
{
    public class PinCellModel
    {
        public string CellName{ get; set; }
        public string CellValue { get; set; }
        public int CellIndex { get; set; }
        public Color CellBorderColor { get; set; }
        public bool CellFocused { get; set; }
    }
}
