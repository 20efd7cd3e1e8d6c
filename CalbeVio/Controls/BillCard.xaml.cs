/*
 * Builds the card from its XAML and stores a card width of ninety percent of the main display's
 * width.
 */
using Sharpnado.Shades;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    public partial class BillCard : StackLayout
    {
        public double CardWidth;
        public BillCard()
        {
            InitializeComponent();
            // The display width is in physical pixels, so a 1080-pixel-wide screen gives 972.
            CardWidth = DeviceDisplay.MainDisplayInfo.Width * 0.9;
        }
    }
}
