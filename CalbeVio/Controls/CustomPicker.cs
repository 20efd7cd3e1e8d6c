/*
 * Picker subclass exposing bindable placeholder text and colour, border colour and title font. It
 * also has an event that CustomFocus raises so subscribers can react to a focus request. The class
 * only stores these values. Nothing here reads them, so whatever draws placeholder, border or font
 * has to read the properties.
 */
using System;
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    public class CustomPicker : Picker
    {
        #region Bindable Properties
        /// <summary>
        /// Starts as null, meaning no placeholder text until one is bound or set.
        /// </summary>
        public static readonly BindableProperty PlaceHolderTextProperty = BindableProperty.Create(propertyName: "PlaceHolderText",
            returnType: typeof(string),
            declaringType: typeof(CustomPicker),
            defaultValue: null,
            propertyChanged: PlaceHolderTextPropertyChanged);

        /// <summary>
        /// Runs after the stored value changes and writes the same value back through the
        /// PlaceHolderText setter.
        /// </summary>
        private static void PlaceHolderTextPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            ((CustomPicker)bindable).PlaceHolderText = (string)newValue;
        }

        public string PlaceHolderText
        {
            get { return (string)GetValue(PlaceHolderTextProperty); }
            set { SetValue(PlaceHolderTextProperty, value); }
        }

        public static readonly BindableProperty PlaceHolderColorTextProperty = BindableProperty.Create(propertyName: "PlaceHolderColorText",
            returnType: typeof(Color),
            declaringType: typeof(CustomPicker),
            defaultValue: null,
            propertyChanged: PlaceHolderColorTextPropertyChanged);

        /// <summary>
        /// Casts the new value straight to Color, so it assumes a Color arrives here.
        /// </summary>
        private static void PlaceHolderColorTextPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            ((CustomPicker)bindable).PlaceHolderColorText = (Color)newValue;
        }

        public Color PlaceHolderColorText
        {
            get { return (Color)GetValue(PlaceHolderColorTextProperty); }
            set { SetValue(PlaceHolderColorTextProperty, value); }
        }

        /// <summary>
        /// Defaults to Color.Default, which leaves the border colour unset rather than a fixed
        /// colour.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomPicker), Color.Default);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        /// <summary>
        /// No default is given, so the title font reads as null until set.
        /// </summary>
        public static readonly BindableProperty TitleFontProperty = BindableProperty.Create(nameof(TitleFont), typeof(string), typeof(CustomPicker));

        public string TitleFont
        {
            get { return (string)GetValue(TitleFontProperty); }
            set { SetValue(TitleFontProperty, value); }
        }
        #endregion
        #region Event CallToNativeMethod
        public event EventHandler CallToNativeMethod;

        /// <summary>
        /// Raises CallToNativeMethod with this picker as sender and empty args. With no subscriber
        /// the call does nothing.
        /// </summary>
        public void CustomFocus()
        {
            CallToNativeMethod?.Invoke(this, EventArgs.Empty);
        }
        #endregion
    }
}
