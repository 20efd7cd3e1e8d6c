/*
 * A stack layout whose content comes entirely from its compiled XAML, loaded by
 * InitializeComponent in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromoListTemplate : StackLayout

    {



        public PromoListTemplate()

        {

            InitializeComponent();

        }

    }
}
