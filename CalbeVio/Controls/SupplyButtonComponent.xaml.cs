/*
 * A tappable supply option view: a tap checks its radio button, whose checked-changed handler
 * calls setState, which sets the frame border from the application's Pink or Gray color resources.
 * The labels get their text once, at construction.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{  
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplyButtonComponent : ContentView
    {
        /* Parameter */
        public string labelTitleText = "zeroOtto";
        public string labelSubtitleText = "via esempio";
        
        /* States */
        public enum State
        {
            Selected,
            Delected,
            Disabled
        }
        
        /* init */
        public SupplyButtonComponent()
        {
            InitializeComponent();
            
            // The fields are copied here only once, so assigning them after construction leaves
            // the labels unchanged.
            labelTitle.Text = labelTitleText;
            labelSubtitle.Text = labelSubtitleText;
        }
        
        /* methods */
        public void setState(State state)
        {
            switch (state)
            {
                case State.Selected:
                    // Each case looks up a resource by key and casts it, so the key must exist and
                    // hold a Color.
                    frameSupply.BorderColor = (Color)Application.Current.Resources["Pink"];
                    break;
                case State.Delected:
                    frameSupply.BorderColor = (Color)Application.Current.Resources["Gray"];
                    break;
                // Sets the same Gray border as Delected and changes nothing else.
                case State.Disabled:
                    frameSupply.BorderColor = (Color)Application.Current.Resources["Gray"];
                    break;
            }
        }
        
        /* trigger */
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e) => RadioButtonSupply.IsChecked = true;

        /* radio button checked */
        private void RadioButtonSupply_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Unchecking, such as when another radio button of its group gets checked, turns the
            // border Gray.
            if(((RadioButton)sender).IsChecked)
                setState(State.Selected);
            else
                setState(State.Delected);
        }
    }
}
