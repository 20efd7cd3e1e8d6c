/*
 * View model for one supply's detail screen, with Dettagli, Bollette and Consumi tabs. The
 * constructor records the supply and finds the user address whose light or gas supply is this one.
 * It then writes the supply's podPdr and id into the shared SavedEntityInstance, starts loading
 * promotions without waiting, and seeds ListFiltered with the supply's bills. The tab flags are
 * computed from buttonSelected, so ChangedButtonSelected raises their notifications by hand.
 */
using System.Collections.Generic;
using System.Linq;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.ViewModel;

namespace CalbeVio.ViewModels
{
    public class SupplyDetailViewModel : BaseViewModel
    {
        public enum SupplyButton { Dettagli, Bollette, Consumi }

        private SupplyButton buttonSelected = SupplyButton.Dettagli;
        private Data0055 selectedBill;
        private List<Data0055> listFiltered = new List<Data0055>();
        private int filtersNumber;
        private int filteredBillsNumber;
        private bool anyFilter;
        private bool promoBenvenuto;
        private List<Promotion> promotions;

        public InfoPunto CurrentSupply0060 { get; set; }
        public Address CurrentAddress { get; set; }
        public Responsejson0050 SelfReading { get; set; } = new Responsejson0050();
        public List<Promotion> Promotions { get => promotions; set => SetPropertyChanged(ref promotions, value); }
        /// <summary>
        /// Keeps the CMS VAS entries whose name equals a vasCode with status Active on this supply.
        /// The == true turns a null anywhere in the chain into false; e.g. a supply with no
        /// infoOffer yields an empty list.
        /// </summary>
        public List<CMS_Vas> ActiveVas => SavedEntityInstance.CMSVas.Where(v => CurrentSupply0060?.infoOffer?.vas?.Any(x => x.vasCode == v.name && x.vasStatus == "Active") == true).ToList();
        public List<Data0055> BillsFilteredByPeriod { get; set; } = new List<Data0055>();
        public List<Data0055> BillsFilteredByStatus { get; set; } = new List<Data0055>();
        public List<string> SelectedFilters { get; set; } = new List<string>();

        public bool IsActive => CurrentSupply0060?.realStatus == "ACTIVE";
        public bool IsGas => CurrentSupply0060?.commodityType == "GAS";
        public bool IsDetailsVisible => buttonSelected == SupplyButton.Dettagli;
        public bool IsBillsVisible => buttonSelected == SupplyButton.Bollette;
        public bool IsConsumptionVisible => buttonSelected == SupplyButton.Consumi;

        public Data0055 SelectedBill { get => selectedBill; set => SetPropertyChanged(ref selectedBill, value); }
        public List<Data0055> ListFiltered { get => listFiltered; set => SetPropertyChanged(ref listFiltered, value); }
        public int FiltersNumber { get => filtersNumber; set => SetPropertyChanged(ref filtersNumber, value); }
        public int FilteredBillsNumber { get => filteredBillsNumber; set => SetPropertyChanged(ref filteredBillsNumber, value); }
        public bool AnyFilter { get => anyFilter; set => SetPropertyChanged(ref anyFilter, value); }
        public bool PromoBenvenuto { get => promoBenvenuto; set => SetPropertyChanged(ref promoBenvenuto, value); }

        public SupplyDetailViewModel(InfoPunto supply)
        {
            CurrentSupply0060 = supply;
            CurrentAddress = SavedEntityInstance.CurrentUserStatic?.Addresses?.FirstOrDefault(a => a.LightSupply == supply || a.GasSupply == supply);
            // supply must not be null, since podPdr and id are read without a null check.
            SavedEntityInstance.Fenrelio_PodPdr = supply.podPdr;
            SavedEntityInstance.Fenrelio_AssetId = supply.id;
            LoadPromotions();
            // ToList builds a new list, so filtering ListFiltered leaves supply.Bills intact. A
            // supply with no bills gives an empty list.
            ListFiltered = supply.Bills?.ToList() ?? new List<Data0055>();
        }

        /// <summary>
        /// Because this is async void, the constructor returns before promotions arrive, and
        /// Promotions is set later. A null result leaves Promotions null, and inactive promotions
        /// are dropped.
        /// </summary>
        async void LoadPromotions() => Promotions = (await getUserPromo())?.promotions?.Where(p => p.active).ToList();

        public void ChangedButtonSelected(SupplyButton button)
        {
            buttonSelected = button;
            // The visibility flags have no setters, so their change notifications are raised here
            // after the field changes.
            SetPropertyChanged(nameof(IsDetailsVisible));
            SetPropertyChanged(nameof(IsBillsVisible));
            SetPropertyChanged(nameof(IsConsumptionVisible));
        }

        public void SaveTypeFilter(string filter)
        {
            // Appends without checking, so the same filter can appear more than once.
            SelectedFilters.Add(filter);
        }
    }
}
