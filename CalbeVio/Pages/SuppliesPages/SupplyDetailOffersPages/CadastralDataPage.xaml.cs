/*
 * Shows the cadastral data of one supply and address. The view model is built and set as
 * BindingContext before InitializeComponent, so XAML bindings resolve against it on load. The five
 * labels are then filled by the view model's Set… helpers from CurrentInfoCadastral, and Modify
 * pushes SendCadastralDataPage.
 */
using System;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages.CadastralPages;
using CalbeVio.ViewModels;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages
{
    public partial class CadastralDataPage : BaseContentPage
    {
        private CadastralDataViewModel viewModel;

        public CadastralDataPage(Address address, InfoPunto supply)
        {
            BindingContext = viewModel = new CadastralDataViewModel(address, supply);
            InitializeComponent();
            var data = viewModel.CurrentInfoCadastral;
            // The labels are named XAML elements, so they exist only after InitializeComponent.
            // With no cadastral data they keep their XAML text.
            if (data != null)
            {
                propertyUsageLabel.Text = viewModel.SetPropertyUsageTitleLabel(data.propertyUsage);
                holderStatusLabel.Text = viewModel.SetHolderStatus(data.holderStatus);
                buildingTypeLabel.Text = viewModel.SetBuildingType(data.buildingType);
                parcelTypeLabel.Text = viewModel.SetParcelType(data.parcelType);
                enrollmentLvlLabel.Text = viewModel.SetCadastralEnrollmentLvl(data.cadastralEnrollmentLvl);
            }
        }

        private async void ModifyButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SendCadastralDataPage());
        }
    }
}
