/*
 * Plant selection tile: tapping it checks its radio button, and each checked-state change
 * recolours the frame border, pink when checked and gray otherwise. The label text is copied from
 * a field once, in the constructor.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlantButtonComponent : ContentView
    {
        public enum State
        {
            Selected, Delected, Disabled
        }

        /// <summary>
        /// Read only in the constructor, so assigning it after construction leaves the displayed
        /// label unchanged.
        /// </summary>
        public string labelText = "Idroelettrico";

        public PlantButtonComponent()
        {
            InitializeComponent();
            labelPlant.Text = labelText;
        }

        public void setState(State state)
        {
            // Colors come from application-level resources cast to Color, so the keys Pink and
            // Gray must exist and hold Color values; Disabled and Delected look identical.
            switch (state)
            {
                case State.Selected:
                    framePlant.BorderColor = (Color)Application.Current.Resources["Pink"];
                    break;
                case State.Delected:
                    framePlant.BorderColor = (Color)Application.Current.Resources["Gray"];
                    break;
                case State.Disabled:
                    framePlant.BorderColor = (Color)Application.Current.Resources["Gray"];
                    break;
                default:
                    break;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            RadioButtonPlant.IsChecked = true;
        }

        private void RadioButtonSupply_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (((RadioButton)sender).IsChecked == true)
            {
                setState(State.Selected);
            }
            else
            {
                setState(State.Delected);
            }
        }
    }
}
