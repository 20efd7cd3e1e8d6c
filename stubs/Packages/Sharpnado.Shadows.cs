// Stand-in for Sharpnado.Shadows (namespace Sharpnado.Shades): the shades are kept, not drawn.
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sharpnado.Shades
{
    public class Shade : BindableObject
    {
        public static readonly BindableProperty OffsetProperty = BindableProperty.Create(nameof(Offset), typeof(Point), typeof(Shade), default(Point));
        public static readonly BindableProperty BlurRadiusProperty = BindableProperty.Create(nameof(BlurRadius), typeof(double), typeof(Shade), 0d);

        public Point Offset
        {
            get => (Point)GetValue(OffsetProperty);
            set => SetValue(OffsetProperty, value);
        }

        public double BlurRadius
        {
            get => (double)GetValue(BlurRadiusProperty);
            set => SetValue(BlurRadiusProperty, value);
        }

        public double Opacity { get; set; }
        public Color Color { get; set; }
    }

    /// <summary>
    /// The shades are only stored here, and unlike the library, no shadow is drawn around the
    /// content.
    /// </summary>
    public class Shadows : ContentView
    {
        public static readonly BindableProperty ShadesProperty = BindableProperty.Create(nameof(Shades), typeof(IEnumerable<Shade>), typeof(Shadows));

        public IEnumerable<Shade> Shades
        {
            get => (IEnumerable<Shade>)GetValue(ShadesProperty);
            set => SetValue(ShadesProperty, value);
        }
    }

    [ContentProperty(nameof(Items))]
    public class ImmutableShadesExtension : IMarkupExtension<IReadOnlyCollection<Shade>>
    {
        public List<Shade> Items { get; } = new List<Shade>();

        public IReadOnlyCollection<Shade> ProvideValue(IServiceProvider serviceProvider) => Items.AsReadOnly();

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public static class Initializer
    {
        public delegate void LoggerDelegate(string message);

        /// <summary>
        /// This does nothing here, so loggerDelegate is never called, unlike the library, which
        /// logs through it when loggerEnable is true.
        /// </summary>
        public static void Initialize(bool loggerEnable, bool debugLogEnable = false, LoggerDelegate loggerDelegate = null, string filter = null)
        {
        }
    }
}
