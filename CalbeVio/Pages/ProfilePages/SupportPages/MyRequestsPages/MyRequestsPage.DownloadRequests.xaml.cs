using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.MyRequestsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyRequestsPage : BaseContentPage
    {
#if false
        protected override async void OnAppearing()
#else
        async void downloadRequests()
#endif
        {
            viewModel.IsBusy = true;
            var getRequest = await viewModel.GetWeb0061Data();
            if (getRequest != null)
            {
                viewModel.removeLoader();
                SavedEntityInstance.FenrelioAPIResponse.Web0061_Response = getRequest;
                viewModel.Requests = SavedEntityInstance.FenrelioAPIResponse.Web0061_Response;
                viewModel.allRequests = viewModel.Requests.data?.responseJson?.Where(x => x.caseType != "CaseGenericProcess").ToList() ?? new List<Responsejson0061>();
                
                foreach (var item in viewModel.allRequests)
                {
                    item.caseStatus = TranslateHelper.GetTranslateByKey(item.caseStatus);
                }

                foreach (var item in viewModel.allRequests)
                {
                    viewModel.listFiltered.Add(item);
                }

                foreach (var item in viewModel.allRequests)
                {
                    var t = item.caseType != null? item.caseType: item.caseSubject;
                    if (!String.IsNullOrEmpty(t))
                    {
                        if (t == "SupplyVoltagePressureVerification")
                        {
                            t = t + '_' + item.commodityType;
                        }

                        var cardName = "";
                        var cardGroup = "";
                        
                        foreach (var nav in SavedEntityInstance.SupportSections.data)
                        {
                            foreach (var group in nav.groups)
                            {
                                if (group.machineName == t)
                                {
                                    cardName = group.title;
                                    cardGroup = nav.title;
                                }
                            }
                            filtersTypeString.Add(nav.title);
                        }
                        filtersTypeString = filtersTypeString.Distinct().ToList();
                        item.caseType = cardName;
                        item.parentTitle = cardGroup;
                    }
                }
                
                foreach (var item in filtersTypeString)
                {
                    var filter = new Filter
                    {
                        title = item,
                        isSelected = false,
                    };
                    viewModel.listTypeFilters.Add(filter);
                }
                listRequests.ItemsSource = viewModel.listFiltered;
                if (this._caseCode != null)
                {
                    var request = viewModel.allRequests.Find(x => x.caseCode == this._caseCode);
                    await Navigation.PushAsync(new MyRequestDetailsPage(request));
                }
            }
            else
            {
                viewModel.removeLoader();
                Utilities.ShowGenericError(this);
            }
        }
    }
}
