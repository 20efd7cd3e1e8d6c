/*
 * Shell navigation fills CurrenySupplyId from the query parameter of the same name, and each
 * assignment hands the id to LoadSupplyDetail.
 */
using Newtonsoft.Json;
using CalbeVio.Helpers;
using CalbeVio.Master.Models;
using CalbeVio.Models;
using CalbeVio.Models.Responses;
using CalbeVio.Services.SupplyServices;
using CalbeVio.ViewModels.PaymentsViewModel;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages
{
    [QueryProperty(nameof(CurrenySupplyId), nameof(CurrenySupplyId))]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplyDetailsPage : BaseContentPage
    {
        /// <summary>
        /// Stays null until navigation or code assigns an id.
        /// </summary>
        private int? _currenySupplyId = null;
        private int? _currenyBillId = null;

        public int? CurrenySupplyId
        {
            get => _currenySupplyId;
            set
            {
                _currenySupplyId = value;
                // Runs on every set, even when the value is null or unchanged, so assigning the
                // property again repeats the load.
                LoadSupplyDetail(_currenySupplyId);
            }
        }
    }
}
