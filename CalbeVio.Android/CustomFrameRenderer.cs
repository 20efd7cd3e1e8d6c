/*
 * Gives a CustomFrame per-corner rounding on Android by editing the GradientDrawable that the
 * AppCompat frame renderer uses as its background. The radii are applied when a new element
 * attaches, and again when the CornerRadius or CustomFrame property changes. Each update converts
 * the four corner values from device-independent units to pixels and writes them as eight radii.
 */
using System.ComponentModel;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Android.Graphics.Drawables;
using Android.Graphics;
using CalbeVio.Controls;

[assembly: ExportRenderer(typeof(CustomFrame), typeof(CalbeVio.Droid.CustomFrameRenderer))]
namespace CalbeVio.Droid
{
    public class CustomFrameRenderer : Xamarin.Forms.Platform.Android.AppCompat.FrameRenderer
    {
        public CustomFrameRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control != null)
            {
                UpdateCornerRadius();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Property names are compared as strings, so renaming the bindable property on
            // CustomFrame needs this check updated.
            if (e.PropertyName == "CornerRadius" || e.PropertyName == "CustomFrame")
            {
                UpdateCornerRadius();
            }
        }

        private void UpdateCornerRadius()
        {
            // If the background is not a GradientDrawable, nothing is changed.
            if (Control.Background is GradientDrawable gradientDrawable)
            {
                // This is null when the element is not a CustomFrame, which ends the update.
                var cornerRadius = (Element as CustomFrame)?.CornerRadius;

                if (cornerRadius == null)
                    return;

                // ToPixels scales by screen density, e.g. 12 units at density 2.0 give 24 pixels.
                var topLeft = Context.ToPixels(cornerRadius.Value.TopLeft);
                var topRight = Context.ToPixels(cornerRadius.Value.TopRight);
                var bottomLeft = Context.ToPixels(cornerRadius.Value.BottomLeft);
                var bottomRight = Context.ToPixels(cornerRadius.Value.BottomRight);

                // SetCornerRadii takes an x and a y radius for each corner, in clockwise order
                // from top-left: top-left, top-right, bottom-right, bottom-left. Each pair repeats
                // one value, so every corner is a circular arc. TopLeft 10 with the rest 0 gives
                // [10,10,0,0,0,0,0,0] before pixel scaling.
                var cornerRadii = new float[8];
                cornerRadii[0] = topLeft;
                cornerRadii[1] = topLeft;
                cornerRadii[2] = topRight;
                cornerRadii[3] = topRight;
                cornerRadii[4] = bottomRight;
                cornerRadii[5] = bottomRight;
                cornerRadii[6] = bottomLeft;
                cornerRadii[7] = bottomLeft;

                gradientDrawable.SetCornerRadii(cornerRadii);
            }
        }
    }
}
