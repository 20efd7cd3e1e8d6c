/*
 * Code-behind that only loads the compiled XAML layout for this view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Sharpnado.Shades;
namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillCardEmpty : ContentView
    {
        public BillCardEmpty()
        {
            // Must run first; elements named in the XAML stay null until this builds them.
            InitializeComponent();
        }
    }
}
