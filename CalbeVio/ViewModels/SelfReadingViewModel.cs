/*
 * Exposes the shared SavedEntityInstance.AllSelfReading list, read afresh on each access.
 */
using System.Collections.Generic;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Helpers;
using CalbeVio.ViewModel;

namespace CalbeVio.ViewModels
{
    public class SelfReadingViewModel : BaseViewModel
    {
        public List<Datum> AllSelfReading => SavedEntityInstance.AllSelfReading;
    }
}
