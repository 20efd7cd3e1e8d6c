// Stand-in for Xamarin.Forms.PancakeView: a ContentView whose corners and border are kept, not drawn.
using System.Collections.Generic;

namespace Xamarin.Forms.PancakeView
{
    public class GradientStop
    {
        public Color Color { get; set; }
        public float Offset { get; set; }
    }

    public class GradientStopCollection : List<GradientStop>
    {
    }

    public class Border
    {
        public int Thickness { get; set; }
        public GradientStopCollection GradientStops { get; set; }
    }

    public class PancakeView : ContentView
    {
        public CornerRadius CornerRadius { get; set; }
        public Border Border { get; set; }
    }
}
