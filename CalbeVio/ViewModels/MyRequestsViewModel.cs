/*
 * Holds the user's support requests, taken from the cached service response at construction,
 * together with the filter state used to narrow them by period, status and type. The three period
 * choices (last 3, 6 and 12 months) start unchecked, and the status and type filter collections
 * start empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages.ProfilePages.SupportPages.MyRequestsPages;
using CalbeVio.ViewModel;

namespace CalbeVio.ViewModels
{
    public class MyRequestsViewModel : BaseViewModel
    {
        /// <summary>
        /// These lists are plain public fields, so reassigning them does not notify bindings; only
        /// Requests and RequestElement raise change events.
        /// </summary>
        public List<Responsejson0061> listFiltered = new List<Responsejson0061>();
        public List<Responsejson0061> listFilteredByPeriod = new List<Responsejson0061>();
        public List<Responsejson0061> listFilteredByStatus = new List<Responsejson0061>();
        public List<Responsejson0061> listFilteredByType = new List<Responsejson0061>();

        public List<Responsejson0061> allRequests = new List<Responsejson0061>();

        /// <summary>
        /// Titles are translated once when the view model is created, so a later language change
        /// does not update them.
        /// </summary>
        public ObservableCollection<PeriodFilter> listPeriodFilters = new ObservableCollection<PeriodFilter>(new[]{
            new PeriodFilter{
                title = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_MyRequests_PopUp_Last3Months"),
                isChecked = false
            },
            new PeriodFilter{
                title = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_MyRequests_PopUp_Last6Months"),
                isChecked = false
            },
            new PeriodFilter{
                title = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_MyRequests_PopUp_Last12Months"),
                isChecked = false
            }
        });

        public ObservableCollection<Filter> listStatusFilters = new ObservableCollection<Filter>();
        public ObservableCollection<Filter> listTypeFilters = new ObservableCollection<Filter>();

        private Web0061Response requests = new Web0061Response();
        public Web0061Response Requests
        {
            get => requests;
            set => SetPropertyChanged(ref requests, value);
        }

        private Responsejson0061 requestElement = new Responsejson0061();
        public Responsejson0061 RequestElement
        {
            get => requestElement;
            set => SetPropertyChanged(ref requestElement, value);
        }

        public MyRequestsViewModel()
        {
            // Assigned to the backing field, so no change event fires;
            // SavedEntityInstance.FenrelioAPIResponse must be non-null here.
            requests = SavedEntityInstance.FenrelioAPIResponse.Web0061_Response;
        }
    }
}
