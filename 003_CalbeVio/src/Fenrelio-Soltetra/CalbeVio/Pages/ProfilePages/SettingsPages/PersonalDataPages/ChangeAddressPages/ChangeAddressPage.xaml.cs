/*
 * Drives a page for changing the user's residential address. Construction creates empty models,
 * starts page setup without awaiting it and caps the entry lengths. Setup formats the end-date
 * picker for the current culture, fills the address picker from the held government-ID record and,
 * when online, fetches the saved addresses and stores them locally. Picking an address opens a
 * confirmation popup. Confirming reloads the record from the local store and repeats setup so the
 * picker is rebuilt, while going back clears the choice and hides the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalbeVio.Controls;
using CalbeVio.Models;
using CalbeVio.Resx;
using CalbeVio.UseCases.FingerPrintsUseCases;
using CalbeVio.UseCases.PerosnalDataByRole;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SettingsPages.PersonalDataPages
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class ChangeAddressPage : BaseContentPage
    {
        /// <summary>
        /// The picker is built from this record. It starts empty and is replaced by the first
        /// locally stored record once the user confirms a change.
        /// </summary>
        GovernmentIdModel governmentId;
        CreateUpdateAddressModel addressModel;
        GetAddressModel getAddressModel;

        public ChangeAddressPage()
        {
            InitializeComponent();
            InitializeProperties();
        }
        void InitializeProperties()
        {
            governmentId = new GovernmentIdModel();
            addressModel = new CreateUpdateAddressModel();
            addressModel.AddressType = AppResources.ResidentialAddress;
            getAddressModel = new GetAddressModel();
            // Not awaited, so the constructor returns before the network fetch ends and the entry
            // limits below are set right away.
            _ = InitializePage();
            SetEntryRestrictions();
        }
        private async Task InitializePage()
        {
            var ci = System.Globalization.CultureInfo.CurrentCulture;
            // Dates show in the device's short pattern, for example M/d/yyyy under en-US.
            EndDatePicker.Format = ci.DateTimeFormat.ShortDatePattern;
            var hasInternetConnection = Connectivity.NetworkAccess == NetworkAccess.Internet;
            // The picker is filled before the fetch, from whatever record is held at that moment,
            // so the first run uses the empty model.
            FillPickerWithAddresses();
            if(hasInternetConnection)
            {
                await GetAddressesSavedFromUser();
            }
        }
        #region Event Handlers
        void OnBackButtonClicked(System.Object sender, System.EventArgs e) => BackButtonTapped();

        void OnContinueButtonClicked(System.Object sender, System.EventArgs e)
        {
            OverlayDigitalSignature.IsVisible = false;
            FramePopUpDigitalSignature.IsVisible = false;
        }

        void OpenPickerBirthdayCountry(object sender, EventArgs e) => UpdateDate(sender);

        void OnPickerAddressIndexChanged(object sender, System.EventArgs e)
        {
            // Only a non-empty picker value shows the chosen text and opens the confirmation
            // popup.
            if (pickerAddresses.ReturnCompletedValue() != "")
            {
                selectedAddress.Text = pickerAddresses.ReturnCompletedValue();
                OverlayChangeResidence.IsVisible = true;
                FramePopUpChangeResidence.IsVisible = true;
            }
        }

        async void OnContinueButtonAddressClicked(System.Object sender, System.EventArgs e)
        {
            // The record must be loaded before setup runs again, because setup rebuilds the picker
            // items from it.
            await GetDataLocalDB();
            pickerAddresses.PickerCloseCommand();
            _ = InitializePage();
        }

        void OnBackButtonAddressClicked(System.Object sender, System.EventArgs e)
        {
            // Clears both the item and the index and restores the prompt text so the picker looks
            // unselected.
            pickerAddresses.SelectedItem = null;
            pickerAddresses.SelectedIndex = -1;
            pickerAddresses.Text = AppResources.SelectAddress;
            OverlayChangeResidence.IsVisible = false;
            FramePopUpChangeResidence.IsVisible = false;
        }
        #endregion

        #region Methods
        private void FillPickerWithAddresses()
        {
            decimal aux;
            var viveBySeconvivencia = governmentId.PersonalInformation.LivesByCohabitation;
            pickerAddresses.Items.Clear();

            if (governmentId.Addresses != null)
            {
                AssignAddresses();
            }

            // The extra economic-residence item appears only for cohabiting users whose household
            // spending text parses and is above zero. For example, "250.5" adds it, while "0" or
            // "abc" does not. Parsing follows the current culture.
            if(viveBySeconvivencia && decimal.TryParse(governmentId.PersonalInformation.EconomicSpendingInHousehold, out aux))
            {
                decimal montoHogar = decimal.Parse(governmentId.PersonalInformation.EconomicSpendingInHousehold);

                if(montoHogar > 0)
                    pickerAddresses.Items.Add("Residencia económica");
            }

            pickerAddresses.Title = AppResources.SelectAddress;
        }
        private void AssignAddresses()
        {
            string currentItem;

            for (int i = 0; i < governmentId.Addresses.Count; i++)
            {
                currentItem = governmentId.Addresses[i].AddressSummary;
                // Summaries that contain the localized work or business labels are left out, so
                // only residential-type addresses can be picked.
                if (!currentItem.Contains(AppResources.WorkAddress) && !currentItem.Contains(AppResources.BusinessAddress))
                {
                    pickerAddresses.Items.Add(governmentId.Addresses[i].AddressSummary);
                }
            }
        }
        async Task GetDataLocalDB()
        {
            ResidencyDataRepository useCase = new ResidencyDataRepository();
            List<GovernmentIdModel> list;
            Task<List<GovernmentIdModel>> task = useCase.GetDataList();
            list = await task;
            // A null result leaves the held record unchanged.
            if (list is null)
            {
                return;
            }
            governmentId = list.First();
        }
        void BackButtonTapped()
        {
            SafeNavigation(() => Navigation.PopAsync());
        }
        async Task GetAddressesSavedFromUser()
        {
            GetUserDataUseCase getUserDataUseCase = new GetUserDataUseCase();
            // Stores the server's addresses in the field and then saves them to local storage.
            getAddressModel = await getUserDataUseCase.GetPersonalDataByActions(EnumActions.AddAddress);
            getUserDataUseCase.SaveAddressLocalData(getAddressModel);
        }

        void UpdateDate(object sender)
        {
            // The sender must be a TapGestureRecognizer, or the cast throws InvalidCastException.
            string tappedClassID = ((TapGestureRecognizer)sender).ClassId;
            switch (tappedClassID)
            {
                case "EndDatePicker": return;
                default: return;
            }
        }

        void SetEntryRestrictions()
        {
            // The street allows up to 150 characters, the municipality 20, and each other field
            // 10.
            entryAddress.SetLimitEntryMaxLength(150);
            entryCivic.SetLimitEntryMaxLength(10);
            entryZipCode.SetLimitEntryMaxLength(10);
            entryInternal.SetLimitEntryMaxLength(10);
            entryLadder.SetLimitEntryMaxLength(10);
            entryFloor.SetLimitEntryMaxLength(10);
            entryMunicipality.SetLimitEntryMaxLength(20);
        }

        DataTemplate CreateAddressItemTemplate()
        {
            // Each row built by the template is a horizontal stack of a 28-unit location icon and
            // a label. The BodySmall and Purple keys must exist in the application resources, or
            // the lookup throws.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout { Orientation = StackOrientation.Horizontal };

                var icon = new IconSVG { WidthRequest = 28d };
                icon.SetValue(IconSVG.ResourceIdProperty, "location.svg");
                layout.Children.Add(icon);

                var label = new Label
                {
                    Text = "Sample street ",
                    Style = (Style)Application.Current.Resources["BodySmall"],
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = (Color)Application.Current.Resources["Purple"]
                };
                layout.Children.Add(label);

                return layout;
            });
        }
        #endregion
        
    }
}
