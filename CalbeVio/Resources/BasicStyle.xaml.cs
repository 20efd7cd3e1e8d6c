/*
 * Backs a XAML resource dictionary, loading its declared resources on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Resources
{
    public partial class BasicStyle : ResourceDictionary
    {
        public BasicStyle() {
            // Without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
