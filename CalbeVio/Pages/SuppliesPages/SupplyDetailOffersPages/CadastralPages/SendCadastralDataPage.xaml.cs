using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Model;
using CalbeVio.ViewModel;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages.CadastralPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendCadastralDataPage : BaseContentPage
    {
        List<CMS_SupportData> titleUseChoice = new List<CMS_SupportData>();
        BaseViewModel viewModel = new BaseViewModel();

        public SendCadastralDataPage()
        {
            BindingContext = viewModel;
            InitializeComponent();
        }

        private async void GoToPinPage(Object sender, EventArgs e)
        {
            
        }

        private async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            // Awaiting the 500 ms slide down by 1000 units keeps the overlay visible until the
            // frame has left the screen. Hiding it first would cut the animation off.
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);

            OverlayDigitalSignature.IsVisible = false;
        }

        private void pickerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }

        void TitleUsePickerFocus(object sender, EventArgs e) // foca no picker para abrir a opção dos tipos
        {
            pickerTitleUse.Focus();
        }

        void QualificationPickerFocus(object sender, EventArgs e) // foca no picker para abrir a opção dos tipos
        {
            pickerQualification.Focus();
        }

        void PropertyTypePickerFocus(object sender, EventArgs e) // foca no picker para abrir a opção dos tipos
        {
            pickerPropertyType.Focus();
        }

        void ParticleTypePickerFocus(object sender, EventArgs e) // foca no picker para abrir a opção dos tipos
        {
            pickerParticleType.Focus();
        }

        void CadastralLevelPickerFocus(object sender, EventArgs e) // foca no picker para abrir a opção dos tipos
        {
            pickerCadastralLevel.Focus();
        }
        /// <summary>
        /// Reverses HidePopupDigitalSignature: it shows the overlay, then slides the signature
        /// frame back to offset 0 over 500 ms.
        /// </summary>
        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
            // The overlay is shown before the slide so the frame's movement back into place can be
            // seen.
            OverlayDigitalSignature.IsVisible = true;
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500);
        }
    }
}
