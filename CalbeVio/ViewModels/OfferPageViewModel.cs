/*
 * Holds the data an offer page binds to: the offer, the SVG resource identifier to show, whether
 * the offer is for gas, and the related address. Each setter notifies bindings; offer and address
 * start as empty objects and the constructor does nothing.
 */
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.Models;
using CalbeVio.ViewModel;
using Xamarin.Forms;

namespace CalbeVio.ViewModels
{
    public class OfferPageViewModel : BaseViewModel
    { 

        private CalbeVio.Models.Offer currentOffer = new CalbeVio.Models.Offer();

        public CalbeVio.Models.Offer CurrentOffer
        {
            get => currentOffer;
            set => SetPropertyChanged(ref currentOffer, value);
        }


        private string svgResourceId;

        public string SvgResourceId
        {
            get => svgResourceId;
            set => SetPropertyChanged(ref svgResourceId, value);
        }


        private bool isGas;

        public bool IsGas
        {
            get => isGas;
            set => SetPropertyChanged(ref isGas, value);
        }

        private CalbeVio.Models.Address
            currentAddress = new CalbeVio.Models.Address();

        public CalbeVio.Models.Address CurrentAddress
        {
            get => currentAddress;
            set => SetPropertyChanged(ref currentAddress, value);
        }


        public OfferPageViewModel() { }
    }
}
