/*
 * Code-behind for a stack layout whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvertisingTemplate : StackLayout
    {
        public AdvertisingTemplate()
        {
            // Loads the paired XAML so its declared child views exist after construction.
            InitializeComponent();
        }

    }
}
