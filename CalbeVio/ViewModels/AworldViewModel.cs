/*
 * Requests a token for the saved account and current customer from the REST service and stores it
 * in JWT, setting IsBusy around the call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalbeVio.Helpers;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;

namespace CalbeVio.ViewModels
{
    public class AworldViewModel : ViewModel.BaseViewModel
    {
        public string JWT { get; set; }

        public AworldViewModel()
        {

        }
        public async Task GenerateJWT()
        {
            try
            {
                IsBusy = true;
                GenerateJWTRequest requestbody = new GenerateJWTRequest();
                GenerateJWTRequestJson requestObject = new GenerateJWTRequestJson();
                // The request carries a one-element list holding the account id and client code.
                List<GenerateJWTRequestJson> requestList = new List<GenerateJWTRequestJson>();
                requestObject.accountId = SavedEntityInstance.Fenrelio_AccountId;
                requestObject.customerCode = SavedEntityInstance.CurrentUserStatic.ClientCode;
                requestList.Add(requestObject);
                requestbody.requestJson = requestList;
                GenerateJWTResponse resultobject = new GenerateJWTResponse();
                using (var service = new FenrelioApiRestService())
                {
                    var response = await service.GenerateJwtService(requestbody);

                    // When the response has no data object, JWT keeps whatever value it had before
                    // the call.
                    if (response.DataObject != null)
                    {
                        resultobject = response.DataObject;
                        JWT = resultobject.jwt;
                    }
                    IsBusy = false;
                    // removeLoader runs on both the success path and the exception path, so the
                    // loader is dismissed either way.
                    removeLoader();
                }
            }
            catch (Exception)
            {
                removeLoader();
            }
        }
    }
}
