/*
 * Picker subclass exposing bindable placeholder text and colour, border colour and title font,
 * with the same property names and defaults as CustomPicker. Unlike CustomPicker, it has no
 * focus-request event. Each placeholder property has a changed callback that writes the new value
 * back through its setter. Nothing here reads these values, so any drawing of them has to read the
 * properties.
 */
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    /**
    /// <summary>
    /// Custom ShortPicker Layout Class
    /// </summary>
    **/
    public class CustomShortPicker : Picker
    {
        #region Bindable Properties
        public static readonly BindableProperty PlaceHolderTextProperty = BindableProperty.Create(propertyName: "PlaceHolderText",
            returnType: typeof(string),
            declaringType: typeof(CustomShortPicker),
            defaultValue: null,
            propertyChanged: PlaceHolderTextPropertyChanged);

        /// <summary>
        /// Runs after the text changes and passes the same string back through the PlaceHolderText
        /// setter.
        /// </summary>
        private static void PlaceHolderTextPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            ((CustomShortPicker)bindable).PlaceHolderText = (string)newValue;
        }

        public string PlaceHolderText
        {
            get { return (string)GetValue(PlaceHolderTextProperty); }
            set { SetValue(PlaceHolderTextProperty, value); }
        }

        public static readonly BindableProperty PlaceHolderColorTextProperty = BindableProperty.Create(propertyName: "PlaceHolderColorText",
            returnType: typeof(Color),
            declaringType: typeof(CustomShortPicker),
            defaultValue: null,
            propertyChanged: PlaceHolderColorTextPropertyChanged);

        /// <summary>
        /// Casts the new value straight to Color, so it assumes a Color arrives here.
        /// </summary>
        private static void PlaceHolderColorTextPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            ((CustomShortPicker)bindable).PlaceHolderColorText = (Color)newValue;
        }

        public Color PlaceHolderColorText
        {
            get { return (Color)GetValue(PlaceHolderColorTextProperty); }
            set { SetValue(PlaceHolderColorTextProperty, value); }
        }

        /// <summary>
        /// Color.Default leaves the border colour unset until it is assigned.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomShortPicker), Color.Default);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        /// <summary>
        /// With no default value, TitleFont stays null until it is bound or set.
        /// </summary>
        public static readonly BindableProperty TitleFontProperty = BindableProperty.Create(nameof(TitleFont), typeof(string), typeof(CustomShortPicker));

        public string TitleFont
        {
            get { return (string)GetValue(TitleFontProperty); }
            set { SetValue(TitleFontProperty, value); }
        }
        #endregion
    }
}
