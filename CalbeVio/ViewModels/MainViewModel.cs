/*
 * Drives the main screen from the user stored in SavedEntityInstance. The constructor wires
 * SelectCommand to SelectedSup and runs SetCurrentUser, which picks the first address and its
 * light and gas supplies; SetSuppliesByAddress later switches address and supplies with change
 * notifications. CheckBillById and CheckSupplyById resolve a notification payload to a supply of
 * the current user. GenerateJWT fetches a token and stores it both here and in
 * SavedEntityInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.Pages;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.ViewModel;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Net.Http;
using CalbeVio.FenrelioApiService.Responses;

namespace CalbeVio.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        private StatusOfferSupply _selectedSupply;
        private bool isVisibleSupplyPage;
        private bool isVisibleProfilePage;
        public string JWT { get; set; }


        public List<CMS_Vas> listVAS { get => _listVAS; set => SetPropertyChanged(ref _listVAS, value); }
        public Data0055 SelectedBill
        {
            get => selectedBill;
            set => SetPropertyChanged(ref selectedBill, value);
        }


        public StatusOfferSupply SelectedSupply
        {
            get
            {
                return _selectedSupply;
            }
            set
            {
                SetPropertyChanged(ref _selectedSupply, value);
            }
        }
        public List<PromoModel> ListPromo = new List<PromoModel>();

        public bool IsVisibleHomePage
        {
            get => isVisibleHomePage;
            set => SetPropertyChanged(ref isVisibleHomePage, value);
        }

        public bool IsVisibleSupplyPage
        {
            get => isVisibleSupplyPage;
            set => SetPropertyChanged(ref isVisibleSupplyPage, value);
        }

        public bool IsVisibleProfilePage
        {
            get => isVisibleProfilePage;
            set => SetPropertyChanged(ref isVisibleProfilePage, value);
        }

        /// <summary>
        /// Built once per instance from the saved VAS list, leaving out the entry named
        /// "Fenrelio00051". ToList makes a new list, so later changes to SavedEntityInstance.CMSVas
        /// are not reflected until the property is set.
        /// </summary>
        private List<CMS_Vas> _listVAS = SavedEntityInstance.CMSVas.Where(item => item.name != "Fenrelio00051").ToList();

        private Data0055 selectedBill = new Data0055();
        private bool isVisibleHomePage = true;

        private CMS_Vas selectedOffer;
        public CMS_Vas SelectedOffer
        {
            get => selectedOffer;
            set => SetPropertyChanged(ref selectedOffer, value);
        }


        private CalbeVio.Models.User currentUser = new CalbeVio.Models.User();
        private CalbeVio.Models.Address currentAddress = new CalbeVio.Models.Address();
        private InfoPunto _gasSupply = new InfoPunto();
        private InfoPunto _lightSupply = new InfoPunto();
        private InfoPunto selectedSupply;

        public AsyncCommand<InfoPunto> SelectCommand { get; }
        public MainViewModel()
        {
            SelectCommand = new AsyncCommand<InfoPunto>(SelectedSup);
            SetCurrentUser();
        }

        public InfoPunto SelectedTapSupply
        {
            get => selectedSupply;
            set => SetPropertyChanged(ref selectedSupply, value);
        }


        public async Task<string> GenerateJWT()
        {
            // JWT is cleared first, so a failed call or an empty response returns null rather than
            // an earlier token.
            JWT = null;
            IsBusy = true;
            try
            {
                GenerateJWTRequest requestbody = new GenerateJWTRequest();
                GenerateJWTRequestJson requestObject = new GenerateJWTRequestJson();
                List<GenerateJWTRequestJson> requestList = new List<GenerateJWTRequestJson>();
                requestObject.accountId = SavedEntityInstance.Fenrelio_AccountId;
                requestObject.customerCode = SavedEntityInstance.CurrentUserStatic.ClientCode;
                requestList.Add(requestObject);
                requestbody.requestJson = requestList;
                GenerateJWTResponse resultobject = new GenerateJWTResponse();
                using (var service = new FenrelioApiRestService())
                {
                    var response = await service.GenerateJwtService(requestbody);

                    if (response.DataObject != null)
                    {
                        resultobject = response.DataObject;
                        JWT = resultobject.jwt;
                        // The token is also copied to SavedEntityInstance.JWTToken, which outlives
                        // this view model.
                        SavedEntityInstance.JWTToken = JWT;
                    }

                }
            }
            catch (Exception)
            {

                // On an exception the busy flag and loader are cleared here and then again after
                // the block, so both paths end in the same state.
                IsBusy = false;
                removeLoader();
            }
            IsBusy = false;
            removeLoader();
            return JWT;
        }

        public async Task SelectedSup(InfoPunto args)
        {
            var supplyDetail = args;

            // Null arguments and supplies whose realStatus is "NOTACTIVE" are ignored, so those
            // taps open no detail page.
            if (supplyDetail == null || supplyDetail.realStatus == "NOTACTIVE")
                return;

            await Application.Current.MainPage.Navigation.PushAsync(new SupplyDetailsPage(supplyDetail));
        }

        public User CurrentUser
        {
            get => currentUser;
            set => SetPropertyChanged(ref currentUser, value);
        }

        /// <summary>
        /// Reads through currentUser, so a null user makes this throw, and a null address list
        /// makes the Check methods throw when they iterate it.
        /// </summary>
        public List<Address> AddressList =>
            currentUser.Addresses;

        public Address CurrentAddress
        {
            get => currentAddress;
            set => SetPropertyChanged(ref currentAddress, value);
        }

        public InfoPunto GasSupply
        {
            get => _gasSupply;
            set => SetPropertyChanged(ref _gasSupply, value);
        }

        public InfoPunto LightSupply
        {
            get => _lightSupply;
            set => SetPropertyChanged(ref _lightSupply, value);
        }


        /// <summary>
        /// Parses the remote parameter as a boolean. "True" or "true" gives true, while a missing
        /// or unparseable value such as "yes" gives false.
        /// </summary>
        public bool IsPower2PlayBannerVisible =>
            bool.TryParse(ParameterHelper.GetParameteryKey("concorso-serie-a-banner-visible"), out var result) ? result : false;

        public bool IsMGMBannerVisible =>
            SavedEntityInstance.CurrentUserStatic?.MacroCanaleDomestici?.ToLowerInvariant() == "digital";

        /// <summary>
        /// Checks the facture from the payload inside the user object
        /// </summary>
        /// <param name="payload">Object that holds the key-value pairs from the NotificationResponse</param>
        /// <returns>The supply that holds the facture, or null if it was not found</returns>
        public InfoPunto CheckBillById(CalbeVio.Models.Notifications.NotificationPayload payload)
        {
            foreach (var address in AddressList)
            {
                var listBills = new List<Data0055>();

                // Any commodity other than "GAS", including null, searches the light supply's
                // bills.
                if (payload.commodity == "GAS")
                {
                    // Bills is copied to a list, and a missing supply or bill list becomes an
                    // empty list, so the inner loop simply finds nothing.
                    listBills = address.GasSupply?.Bills?.ToList() ?? new List<Data0055>();
                }
                else
                {
                    listBills = address.LightSupply?.Bills?.ToList() ?? new List<Data0055>();
                }

                foreach (var facture in listBills)
                {
                    // The first address in list order with a bill whose XBLNR equals the payload's
                    // idFattura wins.
                    if (facture.XBLNR == payload.idFattura)
                    {
                        if (payload.commodity == "GAS") return address.GasSupply;
                        else return address.LightSupply;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Checks the supply from the payload inside the user object
        /// </summary>
        /// <param name="payload">Object that holds the key-value pairs from the NotificationResponse</param>
        /// <returns>The supply that was found, or null if it was not found</returns>
        public InfoPunto CheckSupplyById(CalbeVio.Models.Notifications.NotificationPayload payload)
        {
            foreach (var address in AddressList)
            {
                InfoPunto tmpSupply;
                if (payload.commodity == "GAS")
                {
                    tmpSupply = address.GasSupply;
                }
                else
                {
                    tmpSupply = address.LightSupply;
                }
                // Matches on podPdr; an address without the chosen supply is skipped.
                if (tmpSupply != null && tmpSupply.podPdr == payload.idFornitura) return tmpSupply;
            }

            return null;
        }

        public void SetCurrentUser()
        {

            currentUser = SavedEntityInstance.CurrentUserStatic;
            // Nothing is set when there is no stored user or the user has no addresses, which
            // leaves the empty defaults from the field initializers. Addresses must not be null
            // here.
            if (currentUser != null && currentUser.Addresses.Count > 0)
            {
                // If no address is checked, the first one is marked. With addresses A, B and C all
                // unchecked, A becomes checked.
                if (currentUser.Addresses.All(x => x.isChecked == false))
                {
                    currentUser.Addresses[0].isChecked = true;
                }
                // The current address is index 0 even when a different address already carries
                // isChecked.
                currentAddress = currentUser.Addresses[0];

                if (currentUser.LightInfoPunto != null)
                {
                    // The lookup by ID returns the first address that shares currentAddress's ID,
                    // and it only runs when the user has light supply data. The result is also
                    // published to SavedEntityInstance.CurrentLightSupply.
                    _lightSupply = currentUser.Addresses.FirstOrDefault(x => x.ID == currentAddress.ID)?.LightSupply;

                    SavedEntityInstance.CurrentLightSupply = _lightSupply;
                }

                if (currentUser.GasInfoPunto != null)
                {
                    // The gas supply is resolved the same way but is not copied to
                    // SavedEntityInstance.
                    _gasSupply = currentUser.Addresses.FirstOrDefault(x => x.ID == currentAddress.ID)?.GasSupply;
                }
            }
        }

        public void SetSuppliesByAddress(Address _address)
        {
            // A null address is ignored and leaves the current selection untouched.
            if (_address != null)
            {
                // Unlike SetCurrentUser, these assignments go through the properties, so bindings
                // are notified of each change.
                CurrentAddress = _address;

                if (_address.GasSupply != null)
                {
                    GasSupply = _address.GasSupply;
                }
                else
                {
                    GasSupply = null;
                }

                if (_address.LightSupply != null)
                {
                    LightSupply = _address.LightSupply;
                    // SavedEntityInstance.CurrentLightSupply is updated only when the new address
                    // has a light supply, so switching to an address without one keeps the
                    // previous saved value.
                    SavedEntityInstance.CurrentLightSupply = LightSupply;
                }
                else
                {
                    LightSupply = null;
                }
            }
        }

    }
}
