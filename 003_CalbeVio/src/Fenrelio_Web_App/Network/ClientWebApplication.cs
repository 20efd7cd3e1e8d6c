// Missing own class: the case list (WEB 0061) that MyRequestsPage loads in its constructor.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.ViewModel;

namespace CalbeVio.Network
{
    public static class ClientWebApplication
    {
        public class CaseList
        {
            public List<Responsejson0061> Cases { get; set; }
        }

        public static async Task<Tuple<CaseList>> ListCaseSimpleGetAsync()
        {
            var response = await new BaseViewModel().GetWeb0061Data();
            return Tuple.Create(new CaseList { Cases = response?.data?.responseJson ?? new List<Responsejson0061>() });
        }
    }
}
