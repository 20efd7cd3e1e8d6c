using CalbeVio.CachedImages;
using CalbeVio.ExtendedElements;
using CalbeVio.ExtendElements;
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

        private static void PlaceHolderColorTextPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            ((CustomShortPicker)bindable).PlaceHolderColorText = (Color)newValue;
        }

        public Color PlaceHolderColorText
        {
            get { return (Color)GetValue(PlaceHolderColorTextProperty); }
            set { SetValue(PlaceHolderColorTextProperty, value); }
        }
        #endregion
    }
}
