/*
 * Code-behind for a ContentView whose XAML-defined layout is compiled at build time and loaded by
 * the constructor.
 */
using CarouselView.FormsPlugin.Abstractions;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarouselMidoriView : ContentView
    {
        public CarouselMidoriView()
        {
            // Loads the compiled XAML; named elements exist only after this returns.
            InitializeComponent();
        }
    }
}
