/*
 * Shows either an offer's price or a waiting-for-activation label, and updates the choice whenever
 * the bound OfferProd value changes. The change callback reads the new value as a CMS_Vas and
 * makes exactly one of the two labels visible.
 */
using CalbeVio.Helpers;
using CalbeVio.Model;
using Xamarin.Forms;


namespace CalbeVio.Controls
{
    public partial class OfferButtonTemplate : StackLayout
    {
        public static readonly BindableProperty OfferProdProperty = BindableProperty.Create("OfferProd",
        typeof(object),
        typeof(OfferButtonTemplate), null, BindingMode.OneWay, null, OfferProdPropertyChanged);

        /// <summary>
        /// The getter casts to CMS_Vas, so reading it throws if a value of another type was set.
        /// </summary>
        public object OfferProd { get { return (CMS_Vas)GetValue(OfferProdProperty); } set { SetValue(OfferProdProperty, value); } }
        public OfferButtonTemplate() { InitializeComponent(); }

        private static void OfferProdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var offerButtonTemplate = (OfferButtonTemplate)bindable;
            offerButtonTemplate.OfferProd = newValue;
            var offer = (CMS_Vas)offerButtonTemplate.OfferProd;

            // A null offer, or any status other than "PENDING" (including null), falls to the else
            // branch and shows the price.
            if (offer != null && offer.VasStatus!=null&&offer.VasStatus== "PENDING")
            {
                offerButtonTemplate.waitActivationLabel.IsVisible = true;
                offerButtonTemplate.priceLabel.IsVisible = false;
            }
            else
            {
                offerButtonTemplate.waitActivationLabel.IsVisible = false;
                offerButtonTemplate.priceLabel.IsVisible = true;
            }



        }
    }
}
