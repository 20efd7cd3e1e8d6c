/*
 * Declares only a click-handler delegate type on a partial ContentView whose other members are not
 * here.
 */
using System;
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    public partial class CarouselMidoriView : ContentView
    {
        #region Event Handler delegates
        public delegate void ShowConsuptionMonitorInfoClickHandler(object sender, EventArgs e);
        #endregion
    }
}
