using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CalbeVio.Controls
{
    /// <summary>
    /// Questa vista si mostra quando non si è connessi ad internet
    /// </summary>
    public partial class AlertInternetConnection : ContentView
    {
        public AlertInternetConnection()
        {
            // Loads the XAML layout; named child elements stay null before this.
            InitializeComponent();
        }
    }
}
