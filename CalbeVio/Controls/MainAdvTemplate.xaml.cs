/*
 * A Frame whose constructor loads its layout from the paired XAML.
 */
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    public partial class MainAdvTemplate : Frame
    {
        public MainAdvTemplate()
        {
            InitializeComponent();
        }
    }
}
