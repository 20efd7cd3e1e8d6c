using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Resources
{
    [XamlFilePath("Resources/BasicStyle.xaml")]
    public partial class BasicStyle : ResourceDictionary
    {
        public BasicStyle() {
            InitializeComponent();
        }
    }
}
