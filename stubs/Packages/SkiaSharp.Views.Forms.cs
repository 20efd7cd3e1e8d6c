// Stand-in for SkiaSharp.Views.Forms (and SkiaSharp.Svg's SKSvg, handed on to Svg.Skia): nothing is drawn on this text screen.
using System;
using System.IO;
using Xamarin.Forms;

namespace SkiaSharp
{
    public class SKSvg
    {
        readonly global::Svg.Skia.SKSvg svg = new global::Svg.Skia.SKSvg();

        public SKPicture Picture => svg.Picture;
        public SKRect ViewBox => svg.Picture?.CullRect ?? SKRect.Empty;

        public SKPicture Load(Stream stream) => svg.Load(stream);
    }
}

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKSurface Surface { get; }
        public SKImageInfo Info { get; }
    }

    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        /// <summary>
        /// This never raises PaintSurface, unlike SkiaSharp, where invalidating the surface redraws
        /// the view through that event.
        /// </summary>
        public void InvalidateSurface()
        {
        }
    }

    public static class Extensions
    {
        public static SKColor ToSKColor(this Color color) => new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
    }
}
