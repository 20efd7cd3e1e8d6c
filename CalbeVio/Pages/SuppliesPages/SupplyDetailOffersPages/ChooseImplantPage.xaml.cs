/*
 * Lets the user pick an implant option for an offer activation request, then continues to an OTP
 * page. The constructor keeps the request, binds a BaseViewModel and fills listSupply from
 * getListImplant. Picking a radio button writes its value into the request and restyles the
 * continue button. GotoPinPage then hands that request to OfferOTPPage. An info popup slides in
 * and out over an overlay.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CalbeVio.Model;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.Utility;
using CalbeVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseImplantPage : BaseContentPage
    {   
        /// <summary>
        /// Row item for the list; it raises PropertyChanged when isChecked changes, so bound views
        /// can refresh.
        /// </summary>
        public class CellImplant : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public string name { get; set; }
            private bool _isChecked;

            public bool isChecked
            {
                get => _isChecked;
                set
                {
                    // The equality check stops redundant notifications; for example, setting false
                    // on a new cell raises nothing, since false is already the default.
                    if(_isChecked != value)
                    {
                        _isChecked = value;
                        NotifyPropertyChanged();
                    }
                        
                }
            }

            /// <summary>
            /// CallerMemberName fills in the caller's name, so a call from the isChecked setter
            /// reports "isChecked".
            /// </summary>
            protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        BaseViewModel viewModel = new BaseViewModel();
        private CMS_Vas _vas;
        private RequestJsonActiveDeactiveOffer _JSONrequest;
        public ChooseImplantPage(CMS_Vas vas, RequestJsonActiveDeactiveOffer JSONrequest)
        {
            _JSONrequest = JSONrequest;
            _vas = vas;
            BindingContext = viewModel;
            InitializeComponent();
            List<CellImplant> implantList = getListImplant();
            listSupply.ItemsSource = implantList;
            Utilities.TraceAnalyticsPage("page_CHOOSEIMPLANT", null);
        }

        private async void backButton(object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // The GradientButton style is applied on the first selection and is never reverted.
            continueButton.Style = (Style) Application.Current.Resources["GradientButton"];
            var radioButton = (RadioButton)sender;
            // The selected value's string form is stored on _JSONrequest, which GotoPinPage later
            // passes on.
            _JSONrequest.implantCode = radioButton.Value.ToString();
        }

        private void GotoPinPage(object sender, System.EventArgs e)
        {
            // The request carries the last selected implantCode, or its incoming value if nothing
            // was picked.
            var pinPage = new Pages.ProfilePages.SettingsPages.OfferOTPPage(_JSONrequest, false);
            // PushAsync is not awaited, so this handler returns before navigation finishes.
            Navigation.PushAsync(pinPage);
        }

        private async void ShowInfoModal(object sender, System.EventArgs e)
        {
            InfoOverlay.IsVisible = true;
            await FramePopUp.TranslateTo(0, 0, 500, null);
        }

        private async void HideInfoPopup(object sender, System.EventArgs e)
        {
            // The frame slides off first and the overlay is hidden only after the 500 ms
            // animation, so the slide stays visible.
            await FramePopUp.TranslateTo(0, 1000, 500, null);
            InfoOverlay.IsVisible = false;
        }
        
        /// <summary>
        /// Builds a new list on each call, holding one unchecked option.
        /// </summary>
        public List<CellImplant> getListImplant()
        {
            List<CellImplant> implantList = new List<CellImplant>();
            CellImplant cell = new CellImplant()
            {
                name = "Rinnovabile",
                isChecked = false
            };
            implantList.Add(cell);
            return implantList;
        }
    }
}
