/*
 * Shows a profile menu option as a stack layout whose title, held in a two-way bindable property,
 * also picks the option's SVG icon by comparing it with translated label strings. Values that
 * arrive through binding reach the icon logic because the change callback writes them back through
 * the TitleText setter.
 */
using CalbeVio.Helpers;
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    public partial class ProfileOptionTemplate : StackLayout
    {
      


        public static readonly BindableProperty TitleProperty =
                    BindableProperty.Create(
                        propertyName: nameof(TitleText),
                        returnType: typeof(string),
                        declaringType: typeof(ProfileOptionTemplate),
                        defaultValue: null,
                        defaultBindingMode: BindingMode.TwoWay,
                        propertyChanged: TitlePropertyChanged
                    );

        public ProfileOptionTemplate()
        {          
            InitializeComponent();
            // Makes the XAML bindings read this control's own properties, such as TitleText.
            BindingContext = this;
        }

        static void TitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {            
            ((ProfileOptionTemplate)bindable).TitleText = (string)newValue;
        }

        public string TitleText
        {
            get { return (string)GetValue(TitleProperty); }
            set {
                SetValue(TitleProperty, value);

                // Matches against translations in the current language; a title matching none
                // leaves the previous icon in place.
                if (value == TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings"))
                    Icon.ResourceId = "Impostazioni.svg";

                else if (value == TranslateHelper.GetTranslateByKey("Lbl_Profile_BringFriend_Title"))
                    Icon.ResourceId = "Porta_un_amico.svg";

                else if (value == TranslateHelper.GetTranslateByKey("Lbl_Profile_Support"))
                    Icon.ResourceId = "Supporto.svg";

                else if (value == TranslateHelper.GetTranslateByKey("Lbl_Profile_Privacy_Info"))
                    Icon.ResourceId = "gestione-privacy.svg";
            }


        }

    }
}
