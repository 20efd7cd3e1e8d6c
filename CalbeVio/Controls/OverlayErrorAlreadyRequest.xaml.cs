/*
 * Shows and hides an overlay by sliding its popup frame vertically over 500 ms, and sets the
 * overlay's visibility only after each slide finishes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OverlayErrorAlreadyRequest : ContentView
    {
        public OverlayErrorAlreadyRequest()
        {
            InitializeComponent();
        }

        async void HidePopupAlreadyRunningProcess(object sender, EventArgs e)
        {
            // The frame slides 1000 units down before the overlay is hidden, so the slide-out
            // stays visible.
            _ = await FramePopUpAlreadyRunningProcess.TranslateTo(0, 1000, 500, null);
            OverlayAlreadyRunningProcess.IsVisible = false;
        }

        public async void ShowPopupAlreadyRunningProcess(object sender, EventArgs e)
        {
            // Moves the frame back to its resting offset, then shows the overlay.
            _ = await FramePopUpAlreadyRunningProcess.TranslateTo(0, 0, 500, null);
            OverlayAlreadyRunningProcess.IsVisible = true;
        }
    }
}
