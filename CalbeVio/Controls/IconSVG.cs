/*
 * Draws an SVG icon on a SkiaSharp canvas inside a borderless, transparent Frame. Changing
 * ResourceId, ColorSVG or BadgeNumber invalidates the canvas, which raises PaintSurface and runs
 * the drawing handler; BadgeNumber only triggers that redraw. The handler clears the surface and
 * then draws from ResourceUrl, from an embedded resource named by ResourceId, or from both. The
 * URL is downloaded synchronously, and relative values get the CMS base prefixed. Each picture is
 * scaled to fit, centred, and tinted with ColorSVG unless that is black. Errors while loading or
 * drawing are ignored, which leaves the surface blank or partly drawn.
 */
using System;
using System.IO;
using System.Net;
using Xamarin.Forms;
using SkiaSharp.Views.Forms;
using CalbeVio.Helpers;
using CalbeVio.Services;
using SkiaSharp;
using System.Linq;

namespace CalbeVio.Controls
{
    public class IconSVG : Frame
    {

        /// <summary>
        /// Binds two-way by default, and every change schedules a repaint through RedrawCanvas.
        /// </summary>
        public static readonly BindableProperty ResourceIdProperty = BindableProperty.Create(
             propertyName: "ResourceId",
             returnType: typeof(string),
             declaringType: typeof(IconSVG),
             defaultValue: default(string),
             defaultBindingMode: BindingMode.TwoWay,
             propertyChanged: RedrawCanvas);

        public string ResourceId
        {
            get { return (string)GetValue(ResourceIdProperty); }
            set { SetValue(ResourceIdProperty, value); }
        }

        /// <summary>
        /// Has no propertyChanged callback, so setting only this value does not repaint; the value
        /// is read at the next paint another change causes.
        /// </summary>
        public static readonly BindableProperty ResourceUrlProperty = BindableProperty.Create(
             propertyName: "ResourceUrl",
             returnType: typeof(string),
             declaringType: typeof(IconSVG),
             defaultValue: default(string));


        public string ResourceUrl
        {
            get { return (string)GetValue(ResourceUrlProperty); }
            set { SetValue(ResourceUrlProperty, value); }
        }

        /// <summary>
        /// The black default also means "no tint": the paint handler compares against #000000 and
        /// draws the SVG's own colours when they are equal.
        /// </summary>
        public static readonly BindableProperty ColorSVGProperty = BindableProperty.Create(
            propertyName: "ColorSVG",
            returnType: typeof(Color),
            declaringType: typeof(IconSVG),
            defaultValue: Color.FromHex("#000000"),
            propertyChanged: RedrawCanvas);
        public Color ColorSVG
        {
            get { return (Color)GetValue(ColorSVGProperty); }
            set { SetValue(ColorSVGProperty, value); }
        }

        public static readonly BindableProperty BadgeNumberProperty = BindableProperty.Create(
            propertyName: "BadgeNumber",
            returnType: typeof(int),
            declaringType: typeof(IconSVG),
            defaultValue: 0,
            propertyChanged: RedrawCanvas);
        public int BadgeNumber
        {
            get { return (int)GetValue(BadgeNumberProperty); }
            set { SetValue(BadgeNumberProperty, value); }
        }

        /// <summary>
        /// The one drawing surface; the constructor makes it the Frame's content.
        /// </summary>
        readonly SKCanvasView _canvasView = new SKCanvasView();

        /// <summary>
        /// Zero padding, no shadow and a transparent background leave only the drawn icon visible;
        /// the PaintSurface subscription links invalidation to drawing.
        /// </summary>
        public IconSVG()
        {
            this.Padding = new Thickness(0);
            this.HasShadow = false;
            this.BackgroundColor = Color.Transparent;
            this.Content = _canvasView;
            _canvasView.PaintSurface += CanvasViewOnPaintSurface;
        }

        /// <summary>
        /// Static callback shared by three properties; InvalidateSurface queues a PaintSurface
        /// event and does not draw right away.
        /// </summary>
        static void RedrawCanvas(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as IconSVG)?._canvasView.InvalidateSurface();
        }

        /// <summary>
        /// Blocks the calling thread, here the paint handler, until the download ends; any failure
        /// gives an empty stream, never null.
        /// </summary>
        private static Stream GetStreamFromUrl(string url)
        {
            byte[] imageData = null;

            try
            {
                using (var wc = new System.Net.WebClient())
                {
                    imageData = wc.DownloadData(url);
                }
            }
            catch (Exception)
            {
            }
            return new MemoryStream(imageData ?? new byte[0]);

        }
        void CanvasViewOnPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {

            SKCanvas canvas = args.Surface.Canvas;

            // Clearing first means that an early return or a failed load leaves a blank surface.
            canvas.Clear();

            if (string.IsNullOrEmpty(ResourceId) && string.IsNullOrEmpty(ResourceUrl))
                return;

            // This branch and the ResourceId branch do not exclude each other; both run in one
            // paint when both properties are set.
            if (!string.IsNullOrEmpty(ResourceUrl))
            {
                // Check ignores case. For example, "home.svg" becomes CMSResourceUrlAppIcon +
                // "home.svg", and the new value is written back; a later paint skips the prefix if
                // the result contains "http".
                if (!ResourceUrl.ToLower().Contains("http")) //If not http could be local resource
                {

                    ResourceUrl = SavedEntityInstance.CMSResourceUrlAppIcon + ResourceUrl;
                }

                    using (var splashStream = GetStreamFromUrl(ResourceUrl))
                    {
                        try
                        {

                            var svg = new SKSvg();

                            svg.Load(splashStream);
                            var imageInfo = args.Info;
                            // Origin moves to the surface centre, the scale takes the smaller
                            // ratio so the whole viewBox fits and keeps its aspect, and the
                            // viewBox centre then moves to the origin. Example: a 100x50 surface
                            // with a 24x24 viewBox gives ratios 4.17 and 2.08, so the icon fills
                            // 50x50, centred.
                            canvas.Translate(imageInfo.Width / 2f, imageInfo.Height / 2f);

                            SKRect rect = svg.ViewBox;
                            float xRatio = imageInfo.Width / rect.Width;
                            float yRatio = imageInfo.Height / rect.Height;
                            float ratio = Math.Min(xRatio, yRatio);

                            canvas.Scale(ratio);
                            canvas.Translate(-rect.MidX, -rect.MidY);

                            if (ColorSVG != Color.FromHex("#000000"))
                            {
                                using (SKPaint paint = new SKPaint())
                                {
                                    // SrcIn keeps the picture's alpha and replaces its colour, so
                                    // every visible pixel takes the single ColorSVG tint.
                                    paint.ColorFilter = SKColorFilter.CreateBlendMode(ColorSVG.ToSKColor(), SKBlendMode.SrcIn);

                                    canvas.DrawPicture(svg.Picture, paint);

                                }
                            }
                            else
                            {
                                canvas.DrawPicture(svg.Picture);
                            }
                        }
                        catch (Exception)
                        {
                        }


                    }
                
            }
            if (!string.IsNullOrEmpty(ResourceId))
            {

                // Resource name is Constants.PathSVGImages + "." + ResourceId; a name with no
                // match gives a null stream.
                using (var splashStream = this.GetType().Assembly.GetManifestResourceStream(Constants.PathSVGImages + "." + ResourceId))
                {
                    try
                    {

                        var svg = new SKSvg();

                        svg.Load(splashStream);
                        var imageInfo = args.Info;
                        canvas.Translate(imageInfo.Width / 2f, imageInfo.Height / 2f);

                        SKRect rect = svg.ViewBox;
                        float xRatio = imageInfo.Width / rect.Width;
                        float yRatio = imageInfo.Height / rect.Height;
                        float ratio = Math.Min(xRatio, yRatio);

                        canvas.Scale(ratio);
                        canvas.Translate(-rect.MidX, -rect.MidY);

                        if (ColorSVG != Color.FromHex("#000000"))
                        {
                            using (SKPaint paint = new SKPaint())
                            {
                                paint.ColorFilter = SKColorFilter.CreateBlendMode(ColorSVG.ToSKColor(), SKBlendMode.SrcIn);

                                canvas.DrawPicture(svg.Picture, paint);

                            }
                            // After the tinted draw the handler returns; the untinted draw below
                            // is reached only when ColorSVG is black.
                            return;
                        }

                        canvas.DrawPicture(svg.Picture);
                    }
                    catch (Exception)
                    {
                    }


                }
            }

        }

    }

}
