// Stand-in for Xamarin.Forms (not served here): the string type converters the XAML values need.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    /// <summary>
    /// Turns XAML attribute strings into Xamarin.Forms values. StringTypeConverter trims each
    /// string and passes it to the subclass's FromString, which does one of three things: parses
    /// numbers with the invariant culture, looks up named values by reflection on public static
    /// fields or properties, or throws InvalidOperationException for a form it does not accept. The
    /// row and column definition converters reuse GridLengthTypeConverter.Parse for each
    /// comma-separated item.
    /// </summary>
    public abstract class StringTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            => value is string s ? FromString(s.Trim()) : base.ConvertFrom(context, culture, value);

        protected abstract object FromString(string value);

        protected static double D(string s) => double.Parse(s.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture);

        protected static double[] Ds(string s) => s.Split(',').Select(D).ToArray();

        protected static Exception Fail(string value, Type t) => new InvalidOperationException($"Cannot convert \"{value}\" into {t}");
    }

    public class ColorTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            if (value.StartsWith("#")) return Color.FromHex(value);
            var name = value.StartsWith("Color.") ? value.Substring(6) : value;
            if (name.Equals("Default", StringComparison.OrdinalIgnoreCase)) return Color.Default;
            var f = typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (f != null) return f.GetValue(null);
            throw Fail(value, typeof(Color));
        }
    }

    public class ThicknessTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            var d = Ds(value);
            switch (d.Length)
            {
                case 1: return new Thickness(d[0]);
                case 2: return new Thickness(d[0], d[1]);
                case 4: return new Thickness(d[0], d[1], d[2], d[3]);
            }
            throw Fail(value, typeof(Thickness));
        }
    }

    public class CornerRadiusTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            var d = Ds(value);
            if (d.Length == 1) return new CornerRadius(d[0]);
            if (d.Length == 4) return new CornerRadius(d[0], d[1], d[2], d[3]);
            throw Fail(value, typeof(CornerRadius));
        }
    }

    public class GridLengthTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            if (value.Equals("auto", StringComparison.OrdinalIgnoreCase)) return GridLength.Auto;
            if (value == "*") return new GridLength(1, GridUnitType.Star);
            if (value.EndsWith("*")) return new GridLength(D(value.Substring(0, value.Length - 1)), GridUnitType.Star);
            return new GridLength(D(value));
        }

        internal static GridLength Parse(string s) => (GridLength)new GridLengthTypeConverter().FromString(s.Trim());
    }

    public class RowDefinitionCollectionTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            var c = new RowDefinitionCollection();
            foreach (var s in value.Split(',')) c.Add(new RowDefinition { Height = GridLengthTypeConverter.Parse(s) });
            return c;
        }
    }

    public class ColumnDefinitionCollectionTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            var c = new ColumnDefinitionCollection();
            foreach (var s in value.Split(',')) c.Add(new ColumnDefinition { Width = GridLengthTypeConverter.Parse(s) });
            return c;
        }
    }

    public class LayoutOptionsConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            var name = value.StartsWith("LayoutOptions.") ? value.Substring(14) : value;
            var f = typeof(LayoutOptions).GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (f == null) throw Fail(value, typeof(LayoutOptions));
            return f.GetValue(null);
        }
    }

    public class PointTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            var d = Ds(value);
            if (d.Length != 2) throw Fail(value, typeof(Point));
            return new Point(d[0], d[1]);
        }
    }

    public class RectangleTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            var d = Ds(value);
            if (d.Length != 4) throw Fail(value, typeof(Rectangle));
            return new Rectangle(d[0], d[1], d[2], d[3]);
        }
    }

    public class BoundsTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            var p = value.Split(',');
            double V(int i) => p[i].Trim().Equals("AutoSize", StringComparison.OrdinalIgnoreCase) ? AbsoluteLayout.AutoSize : D(p[i]);
            if (p.Length == 2) return new Rectangle(V(0), V(1), AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize);
            if (p.Length == 4) return new Rectangle(V(0), V(1), V(2), V(3));
            throw Fail(value, typeof(Rectangle));
        }
    }

    public class KeyboardTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            var name = value.StartsWith("Keyboard.") ? value.Substring(9) : value;
            var p = typeof(Keyboard).GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (p == null) throw Fail(value, typeof(Keyboard));
            return p.GetValue(null);
        }
    }

    public class ImageSourceConverter : StringTypeConverter
    {
        protected override object FromString(string value) => (ImageSource)value;
    }

    public class FontSizeConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var d)) return d;
            var name = value.StartsWith("NamedSize.") ? value.Substring(10) : value;
            // Named sizes come from this stub's Device.GetNamedSize, which gives the same fixed
            // numbers for every platform and target type.
            if (Enum.TryParse<NamedSize>(name, true, out var ns)) return Device.GetNamedSize(ns, typeof(Label));
            throw Fail(value, typeof(double));
        }
    }

    public class FontAttributesConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            var r = FontAttributes.None;
            foreach (var p in value.Split(',', '|', ' ').Where(x => x.Length > 0))
                r |= (FontAttributes)Enum.Parse(typeof(FontAttributes), p.Trim(), true);
            return r;
        }
    }

    public class TextDecorationConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            var r = TextDecorations.None;
            foreach (var p in value.Split(',', ' ').Where(x => x.Length > 0))
                r |= p.Trim().Equals("line-through", StringComparison.OrdinalIgnoreCase) ? TextDecorations.Strikethrough : (TextDecorations)Enum.Parse(typeof(TextDecorations), p.Trim(), true);
            return r;
        }
    }

    public class EasingTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            var name = value.StartsWith("Easing.") ? value.Substring(7) : value;
            var f = typeof(Easing).GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (f == null) throw Fail(value, typeof(Easing));
            return f.GetValue(null);
        }
    }

    public class ListStringTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value) => value.Split(',', ' ').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
    }

    public class UriTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value) => string.IsNullOrWhiteSpace(value) ? null : new Uri(value, UriKind.RelativeOrAbsolute);
    }

    public class WebViewSourceTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value) => new UrlWebViewSource { Url = value };
    }

    public class TypeTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value)
            => Type.GetType(value) ?? typeof(Element).Assembly.GetType("Xamarin.Forms." + value) ?? throw Fail(value, typeof(Type));
    }

    public class BrushTypeConverter : StringTypeConverter
    {
        /// <summary>
        /// Only plain colors are accepted here, wrapped in a SolidColorBrush; the library's
        /// converter also parses CSS-style linear-gradient and radial-gradient strings into
        /// gradient brushes.
        /// </summary>
        protected override object FromString(string value) => new SolidColorBrush((Color)new ColorTypeConverter().ConvertFromInvariantString(value));
    }

    public class ItemsLayoutTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            if (value == "VerticalList") return LinearItemsLayout.Vertical;
            if (value == "HorizontalList") return LinearItemsLayout.Horizontal;
            if (value.StartsWith("VerticalGrid")) return new GridItemsLayout(value.Contains(",") ? int.Parse(value.Split(',')[1]) : 1, ItemsLayoutOrientation.Vertical);
            if (value.StartsWith("HorizontalGrid")) return new GridItemsLayout(value.Contains(",") ? int.Parse(value.Split(',')[1]) : 1, ItemsLayoutOrientation.Horizontal);
            throw Fail(value, typeof(IItemsLayout));
        }
    }

    public class FlexBasisTypeConverter : StringTypeConverter
    {
        protected override object FromString(string value)
        {
            if (value.Equals("auto", StringComparison.OrdinalIgnoreCase)) return FlexBasis.Auto;
            if (value.EndsWith("%")) return new FlexBasis((float)D(value.TrimEnd('%')) / 100, true);
            return new FlexBasis((float)D(value));
        }
    }
}
