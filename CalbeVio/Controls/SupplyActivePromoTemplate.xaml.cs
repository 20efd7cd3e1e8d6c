/*
 * A Grid template with compiled XAML that exposes a single bindable PromoObj. When a binding
 * changes it, the static callback casts the bindable to this control and writes the new value back
 * through the setter. The getter returns the stored value cast to CMS_Vas.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
    {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class SupplyActivePromoTemplate : Grid
        {
        public SupplyActivePromoTemplate() {
            InitializeComponent();
        }

       

        public static readonly BindableProperty PromoObjProperty = BindableProperty.Create(
                  propertyName: "PromoObj",
                  returnType: typeof(object),
                  declaringType: typeof(SupplyActivePromoTemplate),
                  defaultValue: default(object),
                  defaultBindingMode: BindingMode.OneWay,
                  propertyChanged: PromoObjPropertyChanged);
        

        private static void PromoObjPropertyChanged(BindableObject bindable, object oldValue, object newValue)
            {
            var control = (SupplyActivePromoTemplate)bindable;
            control.PromoObj = newValue;
            }

        public object PromoObj
            {
            // Although the property is declared as object, reading it throws InvalidCastException
            // if the stored value is neither null nor a CMS_Vas.
            get { return (CalbeVio.Model.CMS_Vas)GetValue(PromoObjProperty); }
            set { SetValue(PromoObjProperty, value); }
            }
        }
    }
