/*
 * Hosts an active-offer layout in a Grid and exposes two bindable properties, OfferObj for the
 * offer and OfferProd for a related product, which the XAML markup can bind against.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveOfferTemplate : Grid
    {
        /// <summary>
        /// Both properties default to null and accept any object when set; the concrete type is
        /// only checked when the getter casts it.
        /// </summary>
        public static readonly BindableProperty OfferObjProperty = BindableProperty.Create("OfferObj", typeof(object), typeof(ActiveOfferTemplate), defaultValue: default, propertyChanged: OfferObjPropertyChanged);
        public static readonly BindableProperty OfferProdProperty = BindableProperty.Create("OfferProd", typeof(object), typeof(ActiveOfferTemplate), defaultValue: default, propertyChanged: OfferProdPropertyChanged);

        public ActiveOfferTemplate()
        {
            InitializeComponent();
        }

        private static void OfferObjPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ActiveOfferTemplate)bindable).OfferObj = newValue;
        }

        public object OfferObj
        {
            // Reading throws InvalidCastException if the stored value is neither null nor an
            // Offer.
            get => (CalbeVio.Models.Offer)GetValue(OfferObjProperty);

            set => SetValue(OfferObjProperty, value);
        }

        private static void OfferProdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ActiveOfferTemplate)bindable).OfferProd = newValue;
        }

        public object OfferProd
        {
            // Reading throws InvalidCastException if the stored value is neither null nor a Vas.
            get => (CalbeVio.FenrelioApiService.Responses.Vas)GetValue(OfferProdProperty);

            set => SetValue(OfferProdProperty, value);
        }
    }
}
