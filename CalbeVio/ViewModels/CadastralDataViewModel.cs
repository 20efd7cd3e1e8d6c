/*
 * Turns the cadastral codes of a supply into translated labels for display. The constructor takes
 * the address and supply and exposes the supply's infoCadastral as CurrentInfoCadastral. Each
 * Set... method maps one coded field through a switch to a translation key. Matching is exact and
 * case-sensitive, so an unknown, differently cased or null code falls to the default branch.
 */
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.ViewModel;
using CalbeVio.Helpers;

namespace CalbeVio.ViewModels
{
    public class CadastralDataViewModel : BaseViewModel
    {
        private Address currentAddress = new Address();
        private InfoPunto currentSupply = new InfoPunto();
        private InfoCadastral currentInfoCadastral = new InfoCadastral();

        public Address CurrentAddress
        {
            get => currentAddress;
            set => SetPropertyChanged(ref currentAddress, value);
        }

        public InfoPunto CurrentSupply
        {
            get => currentSupply;
            set => SetPropertyChanged(ref currentSupply, value);
        }

        public InfoCadastral CurrentInfoCadastral
        {
            get => currentInfoCadastral;
            set => SetPropertyChanged(ref currentInfoCadastral, value);
        }
        public CadastralDataViewModel(Address _currentAddres, InfoPunto _currentSupply)
        {
            // Address and supply are written to the backing fields without change notification,
            // while CurrentInfoCadastral goes through its setter. _currentSupply must not be null
            // because its infoCadastral is read next.
            currentSupply = _currentSupply;
            currentAddress = _currentAddres;
            CurrentInfoCadastral = currentSupply.infoCadastral;
        }

        /// <summary>
        /// Maps the usage title code. For example "REGPS" yields the regular-possession label,
        /// while any other value returns the fixed Italian text instead of a translation.
        /// </summary>
        public string SetPropertyUsageTitleLabel(string value)
        {
            switch (value)
            {
                case "OWNER":
                    return ZenvotecTranslateHelper.GetTranslateByKey("cadastral_data_select_usage_property_property");
                case "REGPS":
                    return ZenvotecTranslateHelper.GetTranslateByKey("cadastral_data_select_usage_property_regular_possesion");
                case "REGDT":
                    return ZenvotecTranslateHelper.GetTranslateByKey("cadastral_data_select_usage_property_regular_detention");
                default:
                    return "Non disponibile";
            }
        }
        /// <summary>
        /// "OWNER" also appears in the usage mapping above but resolves to a different key here.
        /// Unmatched codes return the same fixed text.
        /// </summary>
        public string SetHolderStatus(string value)
        {
            switch (value)
            {
                case "OWNER":
                    return ZenvotecTranslateHelper.GetTranslateByKey("cadastral_data_select_title_owner");
                case "USUFR":
                    return ZenvotecTranslateHelper.GetTranslateByKey("cadastral_data_select_title_usufructuary");
                case "LEGRP":
                    return ZenvotecTranslateHelper.GetTranslateByKey("cadastral_data_select_title_legal_represent");
                case "OTHRG":
                    return ZenvotecTranslateHelper.GetTranslateByKey("cadastral_data_select_title_owner_property_rights");
                default:
                    return "Non disponibile";
            }
        }
        /// <summary>
        /// Unlike the two methods above, the fallback here is a translated not-found label reused
        /// from the bills page keys.
        /// </summary>
        public string SetBuildingType(string value)
        {
            switch (value)
            {
                case "BUILD":
                    return ZenvotecTranslateHelper.GetTranslateByKey("cadastral_data_select_property_type_manufactured");
                case "GROUN":
                    return ZenvotecTranslateHelper.GetTranslateByKey("cadastral_data_select_property_type_land");
                default:
                    return ZenvotecTranslateHelper.GetTranslateByKey("bills_page_private_area_bill_status_select_not_found");
            }
        }
        /// <summary>
        /// Only "TENUR" and "BUILDB" are recognised; everything else gets the same not-found label
        /// as SetBuildingType.
        /// </summary>
        public string SetParcelType(string value)
        {
            switch (value)
            {
                case "TENUR":
                    return ZenvotecTranslateHelper.GetTranslateByKey("cadastral_data_select_particle_type_landed");
                case "BUILDB":
                    return ZenvotecTranslateHelper.GetTranslateByKey("cadastral_data_select_particle_type_building");
                default:
                    return ZenvotecTranslateHelper.GetTranslateByKey("bills_page_private_area_bill_status_select_not_found");
            }
        }
        /// <summary>
        /// Four registration-level codes map to their labels. For example "CONDO" gives the
        /// condominium supply text, while "condo" falls to the not-found label.
        /// </summary>
        public string SetCadastralEnrollmentLvl(string value)
        {
            switch (value)
            {
                case "NCDED":
                    return ZenvotecTranslateHelper.GetTranslateByKey("cadastral_data_select_registration_level_cadastral_property_not_stacked");
                case "NCDLE":
                    return ZenvotecTranslateHelper.GetTranslateByKey("cadastral_data_select_registration_level_cadastral_property_not_stackable");
                case "CONDO":
                    return ZenvotecTranslateHelper.GetTranslateByKey("cadastral_data_select_registration_level_cadastral_supply_condominium");
                case "TEMPO":
                    return ZenvotecTranslateHelper.GetTranslateByKey("cadastral_data_select_registration_level_cadastral_temporary_supply");
                default:
                    return ZenvotecTranslateHelper.GetTranslateByKey("bills_page_private_area_bill_status_select_not_found");
            }

        }



    }
}
