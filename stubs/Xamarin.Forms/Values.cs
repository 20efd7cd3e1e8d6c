// Stand-in for Xamarin.Forms (not served here): value types and enums (Color, Thickness, GridLength, LayoutOptions, ImageSource, brushes, easing).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    /// <summary>
    /// Imitates Xamarin.Forms value types, enums, image sources, brushes and easing curves. Most
    /// are plain structs with field-by-field equality. Colors are RGBA doubles clamped to 0..1, and
    /// a default-constructed Color stands for the unset color.
    /// </summary>
    [TypeConverter(typeof(ColorTypeConverter))]
    public struct Color : IEquatable<Color>
    {
        readonly bool _set;

        public Color(double r, double g, double b, double a)
        {
            R = Clamp(r); G = Clamp(g); B = Clamp(b); A = Clamp(a); _set = true;
        }

        public Color(double r, double g, double b) : this(r, g, b, 1) { }
        public Color(double value) : this(value, value, value, 1) { }

        static double Clamp(double v) => v < 0 ? 0 : v > 1 ? 1 : v;

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }
        public bool IsDefault => !_set;
        /// <summary>
        /// Default reads 0 for R, G, B and A in this stub, where Xamarin.Forms gives -1 for each.
        /// Equality still tells it apart from transparent black through the set flag.
        /// </summary>
        public static Color Default => default(Color);
        /// <summary>
        /// Here Accent starts as a fixed blue and any code may set it. In Xamarin.Forms the setter
        /// is internal, so the value is set through SetAccent.
        /// </summary>
        public static Color Accent { get; set; } = FromRgb(0x33, 0x99, 0xFF);

        public static Color FromRgb(double r, double g, double b) => new Color(r, g, b, 1);
        public static Color FromRgb(int r, int g, int b) => FromRgba(r, g, b, 255);
        public static Color FromRgba(double r, double g, double b, double a) => new Color(r, g, b, a);
        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);
        public static Color FromUint(uint argb) => FromRgba((int)((argb >> 16) & 0xff), (int)((argb >> 8) & 0xff), (int)(argb & 0xff), (int)(argb >> 24));

        public static Color FromHex(string hex)
        {
            if (hex == null || hex.Length < 3) return Default;
            hex = hex.TrimStart('#');
            int Hex(int i, int n) => Convert.ToInt32(n == 1 ? new string(hex[i], 2) : hex.Substring(i, 2), 16);
            switch (hex.Length)
            {
                case 3: return FromRgb(Hex(0, 1), Hex(1, 1), Hex(2, 1));
                case 4: return FromRgba(Hex(1, 1), Hex(2, 1), Hex(3, 1), Hex(0, 1));
                case 6: return FromRgb(Hex(0, 2), Hex(2, 2), Hex(4, 2));
                case 8: return FromRgba(Hex(2, 2), Hex(4, 2), Hex(6, 2), Hex(0, 2));
                default: return Default;
            }
        }

        public Color MultiplyAlpha(double alpha) => new Color(R, G, B, A * alpha);

        public string ToHex()
        {
            int C(double v) => (int)Math.Round(v * 255);
            return $"#{C(A):X2}{C(R):X2}{C(G):X2}{C(B):X2}";
        }

        public bool Equals(Color other) => _set == other._set && R == other.R && G == other.G && B == other.B && A == other.A;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(_set, R, G, B, A);
        public static bool operator ==(Color color1, Color color2) => color1.Equals(color2);
        public static bool operator !=(Color color1, Color color2) => !color1.Equals(color2);
        /// <summary>
        /// Xamarin.Forms prints the components in a bracketed list. This stub prints the
        /// "#AARRGGBB" hex form, or a fixed text for Default.
        /// </summary>
        public override string ToString() => IsDefault ? "[Color: Default]" : ToHex();

        public static readonly Color Transparent = FromRgba(255, 255, 255, 0);
        public static readonly Color Black = FromRgb(0, 0, 0);
        public static readonly Color White = FromRgb(255, 255, 255);
        public static readonly Color Red = FromRgb(255, 0, 0);
        public static readonly Color Green = FromRgb(0, 128, 0);
        public static readonly Color Blue = FromRgb(0, 0, 255);
        public static readonly Color Yellow = FromRgb(255, 255, 0);
        public static readonly Color Orange = FromRgb(255, 165, 0);
        public static readonly Color Pink = FromRgb(255, 192, 203);
        public static readonly Color Purple = FromRgb(128, 0, 128);
        public static readonly Color Gray = FromRgb(128, 128, 128);
        public static readonly Color LightGray = FromRgb(211, 211, 211);
        public static readonly Color DarkGray = FromRgb(169, 169, 169);
        public static readonly Color Silver = FromRgb(192, 192, 192);
        public static readonly Color Navy = FromRgb(0, 0, 128);
        public static readonly Color Lime = FromRgb(0, 255, 0);
        public static readonly Color Aqua = FromRgb(0, 255, 255);
        public static readonly Color Fuchsia = FromRgb(255, 0, 255);
        public static readonly Color Maroon = FromRgb(128, 0, 0);
        public static readonly Color Olive = FromRgb(128, 128, 0);
        public static readonly Color Teal = FromRgb(0, 128, 128);
    }

    [TypeConverter(typeof(ThicknessTypeConverter))]
    public struct Thickness : IEquatable<Thickness>
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public double HorizontalThickness => Left + Right;
        public double VerticalThickness => Top + Bottom;
        public bool IsDefault => Left == 0 && Top == 0 && Right == 0 && Bottom == 0;

        public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);
        public static implicit operator Thickness(Size size) => new Thickness(size.Width, size.Height);
        public bool Equals(Thickness o) => Left == o.Left && Top == o.Top && Right == o.Right && Bottom == o.Bottom;
        public override bool Equals(object obj) => obj is Thickness t && Equals(t);
        public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);
        public static bool operator ==(Thickness left, Thickness right) => left.Equals(right);
        public static bool operator !=(Thickness left, Thickness right) => !left.Equals(right);
        public override string ToString() => $"{Left},{Top},{Right},{Bottom}";
    }

    [TypeConverter(typeof(CornerRadiusTypeConverter))]
    public struct CornerRadius : IEquatable<CornerRadius>
    {
        public CornerRadius(double uniformRadius) : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius) { }
        public CornerRadius(double topLeft, double topRight, double bottomLeft, double bottomRight) { TopLeft = topLeft; TopRight = topRight; BottomLeft = bottomLeft; BottomRight = bottomRight; }

        public double TopLeft { get; }
        public double TopRight { get; }
        public double BottomLeft { get; }
        public double BottomRight { get; }

        public static implicit operator CornerRadius(double uniformRadius) => new CornerRadius(uniformRadius);
        public bool Equals(CornerRadius o) => TopLeft == o.TopLeft && TopRight == o.TopRight && BottomLeft == o.BottomLeft && BottomRight == o.BottomRight;
        public override bool Equals(object obj) => obj is CornerRadius c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(TopLeft, TopRight, BottomLeft, BottomRight);
        public static bool operator ==(CornerRadius a, CornerRadius b) => a.Equals(b);
        public static bool operator !=(CornerRadius a, CornerRadius b) => !a.Equals(b);
    }

    public enum GridUnitType { Absolute, Star, Auto }

    [TypeConverter(typeof(GridLengthTypeConverter))]
    public struct GridLength : IEquatable<GridLength>
    {
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
        public static GridLength Star => new GridLength(1, GridUnitType.Star);

        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        public GridLength(double value, GridUnitType type)
        {
            if (value < 0 || double.IsNaN(value)) throw new ArgumentException("value is less than 0 or is not a number", nameof(value));
            Value = value; GridUnitType = type;
        }

        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public bool IsAbsolute => GridUnitType == GridUnitType.Absolute;
        public bool IsAuto => GridUnitType == GridUnitType.Auto;
        public bool IsStar => GridUnitType == GridUnitType.Star;

        public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);
        public bool Equals(GridLength o) => Value == o.Value && GridUnitType == o.GridUnitType;
        public override bool Equals(object obj) => obj is GridLength g && Equals(g);
        public override int GetHashCode() => HashCode.Combine(Value, GridUnitType);
        public override string ToString() => $"{Value}.{GridUnitType}";
    }

    public enum LayoutAlignment { Start, Center, End, Fill }

    [TypeConverter(typeof(LayoutOptionsConverter))]
    public struct LayoutOptions : IEquatable<LayoutOptions>
    {
        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);

        public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }
        public LayoutAlignment Alignment { get; set; }
        public bool Expands { get; set; }
        public bool Equals(LayoutOptions o) => Alignment == o.Alignment && Expands == o.Expands;
        public override bool Equals(object obj) => obj is LayoutOptions l && Equals(l);
        public override int GetHashCode() => HashCode.Combine(Alignment, Expands);
        public override string ToString() => Alignment + (Expands ? "AndExpand" : "");
    }

    [TypeConverter(typeof(PointTypeConverter))]
    public struct Point : IEquatable<Point>
    {
        public static Point Zero = new Point();
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public bool Equals(Point o) => X == o.X && Y == o.Y;
        public override bool Equals(object obj) => obj is Point p && Equals(p);
        public override int GetHashCode() => HashCode.Combine(X, Y);
        public static bool operator ==(Point a, Point b) => a.Equals(b);
        public static bool operator !=(Point a, Point b) => !a.Equals(b);
    }

    public struct Size : IEquatable<Size>
    {
        public static readonly Size Zero;
        public Size(double width, double height) { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
        public bool IsZero => Width == 0 && Height == 0;
        public bool Equals(Size o) => Width == o.Width && Height == o.Height;
        public override bool Equals(object obj) => obj is Size s && Equals(s);
        public override int GetHashCode() => HashCode.Combine(Width, Height);
        public static bool operator ==(Size a, Size b) => a.Equals(b);
        public static bool operator !=(Size a, Size b) => !a.Equals(b);
    }

    [TypeConverter(typeof(RectangleTypeConverter))]
    public struct Rectangle : IEquatable<Rectangle>
    {
        public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public Rectangle(Point loc, Size sz) : this(loc.X, loc.Y, sz.Width, sz.Height) { }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Size Size => new Size(Width, Height);
        public Point Location => new Point(X, Y);
        public bool Equals(Rectangle o) => X == o.X && Y == o.Y && Width == o.Width && Height == o.Height;
        public override bool Equals(object obj) => obj is Rectangle r && Equals(r);
        public override int GetHashCode() => HashCode.Combine(X, Y, Width, Height);
        public static bool operator ==(Rectangle a, Rectangle b) => a.Equals(b);
        public static bool operator !=(Rectangle a, Rectangle b) => !a.Equals(b);
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    [Flags]
    [TypeConverter(typeof(FontAttributesConverter))]
    public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }

    public enum NamedSize { Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption }

    [Flags]
    [TypeConverter(typeof(TextDecorationConverter))]
    public enum TextDecorations { None = 0, Underline = 1, Strikethrough = 2 }

    public enum TextAlignment { Start, Center, End }
    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }
    public enum TextTransform { None, Default, Lowercase, Uppercase }
    public enum TextType { Text, Html }
    public enum StackOrientation { Vertical, Horizontal }
    public enum ScrollOrientation { Vertical, Horizontal, Both, Neither }
    public enum ScrollBarVisibility { Default, Always, Never }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum OSAppTheme { Unspecified, Light, Dark }
    public enum TargetIdiom { Unsupported, Phone, Tablet, Desktop, TV, Watch }
    public enum KeyboardFlags { None = 0, CapitalizeSentence = 1, Spellcheck = 2, Suggestions = 4, CapitalizeWord = 8, CapitalizeCharacter = 16, CapitalizeNone = 32, All = -1 }
    public enum ReturnType { Default, Done, Go, Next, Search, Send }
    public enum ClearButtonVisibility { Never, WhileEditing }
    public enum EditorAutoSizeOption { Disabled, TextChanges }

    [TypeConverter(typeof(KeyboardTypeConverter))]
    public class Keyboard
    {
        readonly string _name;
        internal Keyboard(string name) { _name = name; }
        public static Keyboard Default { get; } = new Keyboard(nameof(Default));
        public static Keyboard Plain { get; } = new Keyboard(nameof(Plain));
        public static Keyboard Chat { get; } = new Keyboard(nameof(Chat));
        public static Keyboard Email { get; } = new Keyboard(nameof(Email));
        public static Keyboard Numeric { get; } = new Keyboard(nameof(Numeric));
        public static Keyboard Telephone { get; } = new Keyboard(nameof(Telephone));
        public static Keyboard Text { get; } = new Keyboard(nameof(Text));
        public static Keyboard Url { get; } = new Keyboard(nameof(Url));
        /// <summary>
        /// The flags are ignored and every call gives a keyboard named "Custom". Xamarin.Forms
        /// returns a custom keyboard that carries the flags.
        /// </summary>
        public static Keyboard Create(KeyboardFlags flags) => new Keyboard("Custom");
        public override string ToString() => _name;
    }

    public class Easing
    {
        readonly Func<double, double> _f;
        /// <summary>
        /// A null function is stored here and only fails when Ease is called. Xamarin.Forms throws
        /// ArgumentNullException in the constructor.
        /// </summary>
        public Easing(Func<double, double> easingFunc) { _f = easingFunc; }
        public double Ease(double v) => _f(v);
        public static implicit operator Easing(Func<double, double> func) => new Easing(func);

        public static readonly Easing Linear = new Easing(x => x);
        public static readonly Easing SinOut = new Easing(x => Math.Sin(x * Math.PI * 0.5));
        public static readonly Easing SinIn = new Easing(x => 1.0 - Math.Cos(x * Math.PI * 0.5));
        public static readonly Easing SinInOut = new Easing(x => -Math.Cos(Math.PI * x) / 2.0 + 0.5);
        public static readonly Easing CubicIn = new Easing(x => x * x * x);
        public static readonly Easing CubicOut = new Easing(x => Math.Pow(x - 1.0, 3.0) + 1.0);
        public static readonly Easing CubicInOut = new Easing(x => x < 0.5 ? Math.Pow(x * 2.0, 3.0) / 2.0 : (Math.Pow((x - 1) * 2.0, 3.0) + 2.0) / 2.0);
        /// <summary>
        /// Both bounce curves are linear in this stub, unlike the piecewise bounce curves of
        /// Xamarin.Forms.
        /// </summary>
        public static readonly Easing BounceOut = new Easing(x => x);
        public static readonly Easing BounceIn = new Easing(x => x);
        public static readonly Easing SpringIn = new Easing(x => x * x * ((1.70158 + 1) * x - 1.70158));
        public static readonly Easing SpringOut = new Easing(x => (x - 1) * (x - 1) * ((1.70158 + 1) * (x - 1) + 1.70158) + 1);
    }

    [TypeConverter(typeof(ImageSourceConverter))]
    public abstract class ImageSource : Element
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        public static ImageSource FromUri(Uri uri) => new UriImageSource { Uri = uri };
        /// <summary>
        /// The stream factory runs synchronously on the calling thread when the delegate is
        /// invoked, and the cancellation token is ignored. Xamarin.Forms hands the factory to
        /// Task.Run with the token.
        /// </summary>
        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = _ => Task.FromResult(stream()) };
        public static ImageSource FromResource(string resource, Type resolvingType) => new StreamImageSource { Stream = _ => Task.FromResult(resolvingType.Assembly.GetManifestResourceStream(resource)) };
        public static ImageSource FromResource(string resource, System.Reflection.Assembly sourceAssembly = null)
            => new StreamImageSource { Stream = _ => Task.FromResult((sourceAssembly ?? System.Reflection.Assembly.GetCallingAssembly()).GetManifestResourceStream(resource)) };
        public virtual bool IsEmpty => false;

        public static implicit operator ImageSource(string source)
            => Uri.TryCreate(source, UriKind.Absolute, out var uri) && uri.Scheme != "file" ? FromUri(uri) : FromFile(source);
        public static implicit operator ImageSource(Uri uri) => uri == null ? null : FromUri(uri);
    }

    public sealed class FileImageSource : ImageSource
    {
        public static readonly BindableProperty FileProperty = BindableProperty.Create(nameof(File), typeof(string), typeof(FileImageSource), null);
        public string File { get => (string)GetValue(FileProperty); set => SetValue(FileProperty, value); }
        public override bool IsEmpty => string.IsNullOrEmpty(File);
        public override string ToString() => "File: " + File;
        public static implicit operator FileImageSource(string file) => (FileImageSource)FromFile(file);
        public static implicit operator string(FileImageSource file) => file?.File;
    }

    public sealed class UriImageSource : ImageSource
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(Uri), typeof(UriImageSource), null);
        public Uri Uri { get => (Uri)GetValue(UriProperty); set => SetValue(UriProperty, value); }
        public bool CachingEnabled { get; set; } = true;
        public override bool IsEmpty => Uri == null;
        public override string ToString() => "Uri: " + Uri;
    }

    public class StreamImageSource : ImageSource
    {
        public static readonly BindableProperty StreamProperty = BindableProperty.Create(nameof(Stream), typeof(Func<CancellationToken, Task<Stream>>), typeof(StreamImageSource), null);
        public virtual Func<CancellationToken, Task<Stream>> Stream { get => (Func<CancellationToken, Task<Stream>>)GetValue(StreamProperty); set => SetValue(StreamProperty, value); }
        public override bool IsEmpty => Stream == null;
        public override string ToString() => "Stream";
    }

    public class FontImageSource : ImageSource
    {
        public string Glyph { get; set; }
        public string FontFamily { get; set; }
        public Color Color { get; set; }
        public double Size { get; set; } = 30;
    }

    [TypeConverter(typeof(BrushTypeConverter))]
    public abstract class Brush : BindableObject
    {
        public static Brush Default => new SolidColorBrush(Color.Default);
        public static implicit operator Brush(Color color) => new SolidColorBrush(color);
        public abstract bool IsEmpty { get; }
    }

    public class SolidColorBrush : Brush
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(SolidColorBrush), Color.Default);
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public virtual Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public override bool IsEmpty => Color.IsDefault;
        public override bool Equals(object obj) => obj is SolidColorBrush b && b.Color == Color;
        public override int GetHashCode() => Color.GetHashCode();
    }

    public sealed class GradientStop : Element
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(GradientStop), Color.Default);
        public static readonly BindableProperty OffsetProperty = BindableProperty.Create(nameof(Offset), typeof(float), typeof(GradientStop), 0f);
        public GradientStop() { }
        public GradientStop(Color color, float offset) { Color = color; Offset = offset; }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public float Offset { get => (float)GetValue(OffsetProperty); set => SetValue(OffsetProperty, value); }
    }

    public sealed class GradientStopCollection : ObservableCollection<GradientStop> { }

    [ContentProperty(nameof(GradientStops))]
    public abstract class GradientBrush : Brush
    {
        public static readonly BindableProperty GradientStopsProperty = BindableProperty.Create(nameof(GradientStops), typeof(GradientStopCollection), typeof(GradientBrush), null,
            defaultValueCreator: b => new GradientStopCollection());
        public GradientStopCollection GradientStops { get => (GradientStopCollection)GetValue(GradientStopsProperty); set => SetValue(GradientStopsProperty, value); }
        public override bool IsEmpty => GradientStops == null || GradientStops.Count == 0;
    }

    public class LinearGradientBrush : GradientBrush
    {
        public static readonly BindableProperty StartPointProperty = BindableProperty.Create(nameof(StartPoint), typeof(Point), typeof(LinearGradientBrush), new Point(0, 0));
        public static readonly BindableProperty EndPointProperty = BindableProperty.Create(nameof(EndPoint), typeof(Point), typeof(LinearGradientBrush), new Point(1, 1));
        public LinearGradientBrush() { }
        public LinearGradientBrush(GradientStopCollection gradientStops, Point startPoint, Point endPoint) { GradientStops = gradientStops; StartPoint = startPoint; EndPoint = endPoint; }
        public Point StartPoint { get => (Point)GetValue(StartPointProperty); set => SetValue(StartPointProperty, value); }
        public Point EndPoint { get => (Point)GetValue(EndPointProperty); set => SetValue(EndPointProperty, value); }
    }

    public class RadialGradientBrush : GradientBrush
    {
        /// <summary>
        /// Center and Radius are plain properties here, so they cannot be bound and raise no change
        /// notification. Xamarin.Forms backs them with bindable properties that have the same
        /// defaults.
        /// </summary>
        public Point Center { get; set; } = new Point(0.5, 0.5);
        public double Radius { get; set; } = 0.5;
    }
}
