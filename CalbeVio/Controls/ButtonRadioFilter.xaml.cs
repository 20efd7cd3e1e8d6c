/*
 * Builds four unselected period-filter buttons, indexed 0 to 3 for three, six and twelve months
 * and a custom period, and shows them in the XAML layout listVar.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Models;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ButtonRadioFilter : ContentView
    {

        /// <summary>
        /// Public, so other code can read each button's stateButton and index.
        /// </summary>
        public List<ButtonModel> listButton = new List<ButtonModel>();
        public ButtonRadioFilter()
        {
            // Must run first, because it creates listVar, which the binding below uses.
            InitializeComponent();
            listButton.Add(new ButtonModel
            {
                textButton = "Ultimi 3 mesi",
                stateButton = false,
                index = 0
            });
            listButton.Add(new ButtonModel
            {
                textButton = "Ultimi 6 mesi",
                stateButton = false,
                index = 1
            });
            listButton.Add(new ButtonModel
            {
                textButton = "Ultimi 12 mesi",
                stateButton = false,
                index = 2
            });
            listButton.Add(new ButtonModel
            {
                textButton = "Periodo",
                stateButton = false,
                index = 3
            });
            // A plain List sends no change notifications, so buttons added after this call do not
            // appear in the layout.
            BindableLayout.SetItemsSource(listVar, listButton);
        }
    }
}
