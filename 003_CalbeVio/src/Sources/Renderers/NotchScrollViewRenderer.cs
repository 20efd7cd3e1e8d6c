/*
 * Android renderer registered for every Xamarin.Forms ScrollView. It hides both scroll bars and
 * paints the background from App.GetScrollViewColor when the element is attached.
 */
using System;
using System.ComponentModel;
using CalbeVio.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ScrollView), typeof(NotchScrollViewRenderer))]
namespace CalbeVio.Renderers
{
    public class NotchScrollViewRenderer : ScrollViewRenderer
    {
        public NotchScrollViewRenderer()
        {
        }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);
            this.HorizontalScrollBarEnabled = false;
            this.VerticalScrollBarEnabled = false;

            SetBackgroundColor(App.GetScrollViewColor().ToAndroid());
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only a BindingContext change triggers a repaint: enabled views get the app color,
            // disabled ones PrimaryDarkLight. Toggling IsEnabled alone leaves the color unchanged.
            if (e.PropertyName.Equals(nameof(BindableObject.BindingContext)))
                if (Element.IsEnabled)
                {
                    this.SetBackgroundColor(App.GetScrollViewColor().ToAndroid());
                }
                else
                {
                    this.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Colors.PrimaryDarkLight.ToAndroid()));
                }
        }
    }
}
