/*
 * Shows a three-tab top bar where tapping a tab highlights that tab's label and dot in pink, and
 * resets the other two to purple text with white dots. Each tap handler passes a fixed index to
 * SetStyle, which restyles all three tabs in one pass.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopBarCustom : ContentView
    {
        public TopBarCustom()
        {
            InitializeComponent();
        }

        private void TapDetails(object sender, EventArgs e)
        {
            SetStyle(0);
        }

        private void TapPayments(object sender, EventArgs e)
        {
            SetStyle(1);
        }

        private void TapConsumptions(object sender, EventArgs e)
        {
            SetStyle(2);
        }

        /// <summary>
        /// The index 0, 1 or 2 matches a position in both lists; any other value leaves every tab
        /// in the unselected style.
        /// </summary>
        private void SetStyle(int num)
        {
            List<Label> labels = new List<Label>();
            labels.Add(DetailsLabel);
            labels.Add(PaymentsLabel);
            labels.Add(ConsumptionsLabel);

            // Dots are added in the same order as the labels, so index i pairs each label with its
            // own dot.
            List<BoxView> points = new List<BoxView>();
            points.Add(DetailsPoint);
            points.Add(PaymentsPoint);
            points.Add(ConsumptionsPoint);

            // The bound of 3 must stay equal to the length of both lists.
            for(int i = 0; i < 3; i++)
            {
                Label lb = labels[i];
                BoxView bv = points[i];

                if(i == num)
                {
                    // The cast assumes the application resource "Pink" holds a Color.
                    lb.TextColor = (Color)Application.Current.Resources["Pink"];
                    bv.BackgroundColor = (Color)Application.Current.Resources["Pink"];
                }
                else
                {
                    lb.TextColor = (Color)Application.Current.Resources["Purple"];
                    bv.BackgroundColor = Color.White;
                }
            }
        }
    }
}
