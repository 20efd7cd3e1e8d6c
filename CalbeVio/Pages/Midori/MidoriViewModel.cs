/*
 * Holds the widget list a page binds to, and fills it from the micro-app library, keeping only
 * widgets whose reference matches the chosen supply point. It can also request a JWT for the
 * current account and client code, and copy both it and another API response into the shared
 * SavedEntityInstance. IsBusy is set at the start of each operation.
 */
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages.Midori;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.ViewModel;
using DaldeTor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CalbeVio.Pages.Midori
{
    public class MidoriViewModel : BaseViewModel
    {
        /// <summary>
        /// This starts non-null, so ShowWidgetListIndicator, Clear and Add work before anything
        /// assigns the property.
        /// </summary>
        private ObservableCollection<MidoriHomeWidget> widgetLists = new ObservableCollection<MidoriHomeWidget>();
        public ObservableCollection<MidoriHomeWidget> WidgetLists
        {
            get => widgetLists;
            set
            {
                SetPropertyChanged(ref widgetLists, value);
            }
        }

        public bool ShowWidgetListIndicator
        {
            // True only with two or more widgets, so one widget gives false. Changes to the
            // collection do not raise this property by themselves.
            get => WidgetLists.Count() > 1;
        }

        public string JWT { get; set; }

        public MidoriViewModel()
        {
            IsBusy = true;


        }

        public async Task Refresh0060()
        {
            IsBusy = true;

            /* 0060 */
            web0060 = await GetWeb0060Data();
            // When the call or its data comes back null, the shared response is left unchanged.
            if (web0060 == null || web0060.data == null)
                return;

            SavedEntityInstance.FenrelioAPIResponse.Web0060_Response = web0060;

            // The null-conditional chain yields null if any level is missing or responseJson is
            // empty.
            List<LoyaltyInfo> points = web0060?.data?.responseJson?.FirstOrDefault()?.infoType?.loyalty;
            if (points != null)
            {
                foreach (LoyaltyInfo point in points)
                {
                }
            }
        }

        public async Task<string> GenerateJWT()
        {
            // Clearing the token first means a failed call, or one with no DataObject, returns
            // null instead of an earlier token.
            JWT = null;
            IsBusy = true;
            try
            {

                GenerateJWTRequest request = new GenerateJWTRequest();
                GenerateJWTRequestJson requestsJson = new GenerateJWTRequestJson();
                List<GenerateJWTRequestJson> requestJson = new List<GenerateJWTRequestJson>();

                requestsJson.accountId = SavedEntityInstance.Fenrelio_AccountId;
                requestsJson.customerCode = SavedEntityInstance.CurrentUserStatic.ClientCode;
                requestJson.Add(requestsJson);
                request.requestJson = requestJson;

                GenerateJWTResponse response = new GenerateJWTResponse();
                using (var service = new FenrelioApiRestService())
                {
                    var result = await service.GenerateJwtService(request);
                    if (result.DataObject != null)
                    {
                        response = result.DataObject;
                        JWT = response.jwt;

                        SavedEntityInstance.JWTToken = JWT;
                    }
                }

            }
            catch (Exception)
            {
                // The same reset runs again after the catch, so both the success path and the
                // failure path return with the loader removed.
                IsBusy = false;
                removeLoader();
            }


            IsBusy = false;
            removeLoader();

            return JWT;
        }

        public async Task<bool> GetMidoriWidgetList(InfoPunto currentLightSupplyPodPdr, bool onlyOneWidget)
        {
            bool res = false;

            try
            {
                IsBusy = true;
                // Clear runs only after the fetch returns, so a MidoriMicroappException from
                // GetWidgets leaves the previous list in place.
                var result = await SavedEntityInstance.MicroappLib.GetWidgets(SavedEntityInstance.CurrentUserStatic.ClientCode);
                WidgetLists.Clear();

                foreach (var widget in result)
                {
                    // With a null supply point the comparison becomes null == Reference, which
                    // matches widgets that have no reference.
                    if (currentLightSupplyPodPdr?.podPdr == widget.Reference)
                    {
                        WidgetLists.Add(widget);

                        if (onlyOneWidget)
                        {
                            break;
                        }
                    }

                }

                if (WidgetLists.Any())
                {
                    res = true;
                    // Raised by hand because adding items does not notify this computed property,
                    // and raised only when at least one widget matched.
                    SetPropertyChanged("ShowWidgetListIndicator");
                }
            }
            catch (DaldeTor.MidoriMicroappException)
            {

            }

            finally
            {
                // This runs on success, after the handled exception, and before any other
                // exception propagates.
                IsBusy = false;
            }

            return res;
        }
    }
}
