/*
 * UWP renderer registered for every Xamarin.Forms ScrollView. It sets the background from a color
 * resource named by the element's ClassId, falling back to "BackgroundMain", and turns off
 * scrolling when StyleId is "RemoveScroll".
 */
using CalbeVio;
using CalbeVio.UWP.Renderers;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls;
using Xamarin.Forms.Platform.UWP;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(ScrollView), typeof(NotchScrollViewRenderer))]
namespace CalbeVio.UWP.Renderers
{
    public class NotchScrollViewRenderer : ScrollViewRenderer
    {
        public NotchScrollViewRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ScrollView> e) {
            base.OnElementChanged(e);
            // Element is null when the renderer is being detached, so there is nothing to style.
            if (Element == null) return;

            if (!string.IsNullOrEmpty(e.NewElement.ClassId))
            {
                var resource = new ColorExtension();
                resource.ResourceKey = e.NewElement.ClassId;
                // The "as Brush" cast gives null when the resource is not a Brush.
                SetValue(BackgroundProperty, resource.ProvideValue(null) as Brush);
            }
            else
            {
                var resource = new ColorExtension();
                resource.ResourceKey = "BackgroundMain";
                SetValue(BackgroundProperty, resource.ProvideValue(null) as Brush);
            }

            // Both directions are disabled; any other StyleId keeps the default scrolling.
            if (!string.IsNullOrEmpty(e.NewElement.StyleId) && e.NewElement.StyleId.ToString() == "RemoveScroll")
            {
                Control.HorizontalScrollMode = ScrollMode.Disabled;
                Control.VerticalScrollMode = ScrollMode.Disabled;
            }
        }
    }
}
