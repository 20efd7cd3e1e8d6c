/*
 * iOS renderer registered for every Xamarin.Forms ScrollView. It hides both scroll indicators,
 * lets a drag dismiss the keyboard, and picks a background color from the app's light or dark and
 * Azul mode flags. When IsEnabled changes it restores that color, or halves the alpha of the
 * current color when disabled.
 */
using System;
using System.ComponentModel;
using CoreGraphics;
using Foundation;
using CalbeVio.iOS.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

[assembly: ExportRenderer(typeof(ScrollView), typeof(NotchScrollViewRenderer))]
namespace CalbeVio.iOS.Renderers
{
    public class NotchScrollViewRenderer : ScrollViewRenderer
    {
        public NotchScrollViewRenderer()
        {
        }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);
            this.ShowsHorizontalScrollIndicator = false;
            this.ShowsVerticalScrollIndicator = false;
            // Dragging the content pulls the keyboard down interactively instead of leaving it
            // open.
            this.KeyboardDismissMode = UIScrollViewKeyboardDismissMode.Interactive;

            SetBackGroundColor();
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only IsEnabled changes are handled; mode flags read in SetBackGroundColor are not
            // re-read on other property changes.
            if (e.PropertyName.Equals(nameof(Element.IsEnabled)))
            {
                
                if (Element.IsEnabled)
                {
                    SetBackGroundColor();
                }
                else
                {
                    // Halves the current alpha, for example 1 to 0.5. Re-enabling recomputes the
                    // color from the mode flags, so the alpha does not keep shrinking across
                    // enable and disable cycles.
                    this.BackgroundColor = (this.BackgroundColor.ToColor()).MultiplyAlpha(0.5).ToUIColor();
                }
            }
        }

        /// <summary>
        /// Four outcomes: light with Azul gives BrandPrimaryAzul, light alone BrandPrimary, dark
        /// with Azul PrimaryDarkAzul, and dark alone PrimaryDark.
        /// </summary>
        private void SetBackGroundColor()
        {
            bool isLightMode = App.IsLightMode;
            bool isAzulMode = App.IsAzulMode;
            if (isLightMode)
            {
                if (isAzulMode)
                    BackgroundColor = Colors.BrandPrimaryAzul.ToUIColor();
                else
                    BackgroundColor = Colors.BrandPrimary.ToUIColor();
            }
            else
            {
                BackgroundColor = isAzulMode ? Colors.PrimaryDarkAzul.ToUIColor() : Colors.PrimaryDark.ToUIColor();
            }
        }
    }
}
