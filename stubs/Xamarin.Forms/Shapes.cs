// Stand-in for Xamarin.Forms (not served here): shapes, platform configuration and the small attributes the app names.
using System;

namespace Xamarin.Forms
{
    /// <summary>
    /// Imitates Xamarin.Forms attributes, shape views, geometry and platform-configuration types.
    /// The shapes are plain bindable properties with their defaults. The platform classes are empty
    /// and serve only as type arguments.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class QueryPropertyAttribute : Attribute
    {
        public QueryPropertyAttribute(string name, string queryId) { Name = name; QueryId = queryId; }
        public string Name { get; }
        public string QueryId { get; }
    }
}

namespace Xamarin.Forms.Internals
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public PreserveAttribute() { }
        public PreserveAttribute(bool allMembers, bool conditional) { AllMembers = allMembers; Conditional = conditional; }
        public bool AllMembers;
        public bool Conditional;
    }
}

namespace Xamarin.Forms.Shapes
{
    public abstract class Shape : View
    {
        public static readonly BindableProperty FillProperty = BindableProperty.Create(nameof(Fill), typeof(Brush), typeof(Shape), null);
        public static readonly BindableProperty StrokeProperty = BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(Shape), null);
        public static readonly BindableProperty StrokeThicknessProperty = BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(Shape), 1d);
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Stretch), typeof(Shape), Stretch.None);

        public Brush Fill { get => (Brush)GetValue(FillProperty); set => SetValue(FillProperty, value); }
        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
        public Stretch Aspect { get => (Stretch)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
    }

    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public sealed class Ellipse : Shape { }

    public sealed class Rectangle : Shape
    {
        public static readonly BindableProperty RadiusXProperty = BindableProperty.Create(nameof(RadiusX), typeof(double), typeof(Rectangle), 0d);
        public static readonly BindableProperty RadiusYProperty = BindableProperty.Create(nameof(RadiusY), typeof(double), typeof(Rectangle), 0d);
        public double RadiusX { get => (double)GetValue(RadiusXProperty); set => SetValue(RadiusXProperty, value); }
        public double RadiusY { get => (double)GetValue(RadiusYProperty); set => SetValue(RadiusYProperty, value); }
    }

    public sealed class Path : Shape
    {
        public static readonly BindableProperty DataProperty = BindableProperty.Create(nameof(Data), typeof(Geometry), typeof(Path), null);
        public Geometry Data { get => (Geometry)GetValue(DataProperty); set => SetValue(DataProperty, value); }
    }

    public abstract class Geometry : BindableObject { }

    public class RectangleGeometry : Geometry
    {
        public static readonly BindableProperty RectProperty = BindableProperty.Create(nameof(Rect), typeof(Rect), typeof(RectangleGeometry), new Rect());
        public RectangleGeometry() { }
        public RectangleGeometry(Rect rect) { Rect = rect; }
        public Rect Rect { get => (Rect)GetValue(RectProperty); set => SetValue(RectProperty, value); }
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class iOS : IConfigPlatform { }
    public sealed class Android : IConfigPlatform { }
    public sealed class Windows : IConfigPlatform { }
    public sealed class Tizen : IConfigPlatform { }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    using FormsElement = Xamarin.Forms.Page;

    public static class Page
    {
        public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.Create("UseSafeArea", typeof(bool), typeof(Page), false);
        public static bool GetUseSafeArea(BindableObject element) => (bool)element.GetValue(UseSafeAreaProperty);
        public static void SetUseSafeArea(BindableObject element, bool value) => element.SetValue(UseSafeAreaProperty, value);

        public static IPlatformElementConfiguration<iOS, FormsElement> SetUseSafeArea(this IPlatformElementConfiguration<iOS, FormsElement> config, bool value)
        {
            SetUseSafeArea(config.Element, value);
            return config;
        }

        public static bool UsingSafeArea(this IPlatformElementConfiguration<iOS, FormsElement> config) => GetUseSafeArea(config.Element);
    }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    public enum MixedContentHandling { AlwaysAllow, NeverAllow, CompatibilityMode }
}

namespace Xamarin.Forms.PlatformConfiguration.TizenSpecific
{
    public static class FontWeight
    {
        public const string Normal = "Normal";
        public const string Bold = "Bold";
    }
}
