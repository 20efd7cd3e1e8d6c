/*
 * Main screen with home, supply and profile sections, whose visibility and carousel contents are
 * bound to MainViewModel properties. Its address, logout-confirmation and bill-details popups open
 * or close depending on the overlay's current IsVisible: opening scales the overlay to 1, fades it
 * in, then animates the inner frame, and closing runs the same steps in reverse. A visible
 * DetailsBillOverlay blocks these toggles. Address selection copies the matching gas or light
 * supply into the view model, and logout removes the stored user before calling SendLogout.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using CalbeVio.Cells;
using CalbeVio.Controls;
using CalbeVio.DataBase;
using CalbeVio.Model;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Resources;
using CalbeVio.Utils;
using CalbeVio.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Microsoft.AppCenter.Analytics.Analytics;
using static Microsoft.AppCenter.Crashes.Crashes;
using MidoriMicroapp.Models.Services;
using CarouselView.FormsPlugin.Abstractions;
using FormsPlugin = CarouselView.FormsPlugin;

namespace CalbeVio.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainContainerPage : BaseContentPage
    {
        /// <summary>
        /// Re-entry guard for btnPhoto_Clicked: set while the address popup animation runs and
        /// cleared in its finally block, so a second tap during the animation is ignored.
        /// </summary>
        private bool IsTapping;

        #region Construtores

        public MainContainerPage()
        {
            InitializeComponent();
            // Binds visibility and item sources by property name, so they resolve against whatever
            // MainViewModel is set as BindingContext, including one assigned after construction.
            ApplyBindings();
            CarregateControls();
        }

        /// <summary>
        /// Builds the page exactly as the parameterless constructor does.
        /// </summary>
        public MainContainerPage(Page launchFromPage)
        {
            InitializeComponent();
            ApplyBindings();

            CarregateControls();
        }

        /// <summary>
        /// Creates two carousel variants per section: a Xamarin.Forms CarouselView and a
        /// CarouselViewControl from the plugin, which starts hidden. Both read
        /// ViewModel.listInitiatives, so ViewModel must already be set when this runs.
        /// </summary>
        private void CarregateControls()
        {
            carouselInitiativesAndroid = new Xamarin.Forms.CarouselView()
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 32, 0, 0),
                ItemsSource = ViewModel.listInitiatives,
                IsSwipeEnabled = true,
                ItemTemplate = new DataTemplate(typeof(CellItemInitiatives))
            };

            carouselInitiativesiOS = new CarouselViewControl()
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 32, 0, 0),
                ItemsSource = ViewModel.listInitiatives,
                Orientation = FormsPlugin.Abstractions.CarouselViewOrientation.Horizontal,
                ItemTemplate = new DataTemplate(typeof(CellItemInitiatives)),
                VerticalOptions = LayoutOptions.Center
            };


            carouselOfferAndroid = new Xamarin.Forms.CarouselView()
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 32, 0, 0),
                ItemsSource = ViewModel.listInitiatives,
                IsSwipeEnabled = true,
                ItemTemplate = new DataTemplate(typeof(CellItemInitiatives))
            };

            carouselOfferiOS = new CarouselViewControl()
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 32, 0, 0),
                ItemsSource = ViewModel.listInitiatives,
                Orientation = FormsPlugin.Abstractions.CarouselViewOrientation.Horizontal,
                ItemTemplate = new DataTemplate(typeof(CellItemInitiatives)),
                VerticalOptions = LayoutOptions.Center
            };
        }

        #endregion

        #region Bindings

        private void ApplyBindings()
        {
            StackHomePage.SetBinding(VisualElement.IsVisibleProperty, nameof(MainViewModel.IsVisibleHomePage));
            carouselInitiativesiOS.SetBinding(CarouselViewControl.ItemsSourceProperty, nameof(MainViewModel.listInitiatives));
            carouselInitiativesAndroid.SetBinding(ItemsView.ItemsSourceProperty, nameof(MainViewModel.listInitiatives));
            indicatorInitiatives.SetBinding(IndicatorView.ItemsSourceProperty, nameof(MainViewModel.listInitiatives));
            indicatorInitiatives.SetBinding(VisualElement.IsVisibleProperty, nameof(MainViewModel.IsInitiativesIndicatorVisible));
            carouselOfferiOS.SetBinding(CarouselViewControl.ItemsSourceProperty, nameof(MainViewModel.listVAS));
            carouselOfferAndroid.SetBinding(ItemsView.ItemsSourceProperty, nameof(MainViewModel.listVAS));
            indicatorview.SetBinding(IndicatorView.ItemsSourceProperty, nameof(MainViewModel.listVAS));
            StackSupplyPage.SetBinding(VisualElement.IsVisibleProperty, nameof(MainViewModel.IsVisibleSupplyPage));
            StackProfilePage.SetBinding(VisualElement.IsVisibleProperty, nameof(MainViewModel.IsVisibleProfilePage));
        }

        #endregion

        #region ViewModels

        /// <summary>
        /// Typed view of BindingContext. It is null while no context is set and throws
        /// InvalidCastException if the context is another type.
        /// </summary>
        MainViewModel ViewModel
        {
            get { return (MainViewModel)BindingContext; }
        }

        #endregion

        #region Events

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        #endregion

        #region SupplyPage

        bool IsLongPress = false;
        /// <summary>
        /// Applies the address chosen in the popup. A gas supply whose IdPoint matches
        /// CurrentAddress.ServicePointId is checked first, so a point present in both lists
        /// resolves to gas. If neither list matches, the view model is left as it was. In every
        /// branch the address overlay, menu and tip are closed afterwards.
        /// </summary>
        void BtnPhoto_ClickedAsync(object sender, EventArgs e)
        {
            if (!IsLongPress)
            {
                if (ViewModel.Response.responseList.GasSup.Exists(x => x.IdPoint == ViewModel.CurrentAddress.ServicePointId))
                {
                    ViewModel.GasSupply = ViewModel.Response.responseList.GasSup.Find(x => x.IdPoint == ViewModel.CurrentAddress.ServicePointId);

                    // An empty or null supply number is shown with a fixed placeholder text
                    // instead.
                    ViewModel.CurrentAddress.Number = !string.IsNullOrEmpty(ViewModel.GasSupply.Address.Number) ? ViewModel.GasSupply.Address.Number : "Sem Número";
                    // Both service selection flags are cleared so no service stays highlighted for
                    // the new address.
                    ViewModel.IsSelectedServiceGas = false;
                    ViewModel.IsSelectedServiceLight = false;
                }
                else if (ViewModel.Response.responseList.LightSup.Exists(x => x.IdPoint == ViewModel.CurrentAddress.ServicePointId))
                {
                    ViewModel.LightSupply = ViewModel.Response.responseList.LightSup.Find(x => x.IdPoint == ViewModel.CurrentAddress.ServicePointId);

                    ViewModel.CurrentAddress.Number = !string.IsNullOrEmpty(ViewModel.LightSupply.Address.Number) ? ViewModel.LightSupply.Address.Number : "Sem Número";
                    ViewModel.IsSelectedServiceGas = false;
                    ViewModel.IsSelectedServiceLight = false;
                }
            }
            else
            {
                //fecha loading
                IsLongPress = false;
                // The long-press path skips the lookup and only clears the flag and the loading
                // indicator.
                ViewModel.IsShowLoading = false;
            }

            MakeOverlayAddresses();

            //Fecha menu
            ViewModel.IsMenuOpen = false;
            ViewModel.IsBlockTapView = false;
            ViewModel.IsVisibleTipBox = false;
            ViewModel.MainTip = null;
        }

        //Força fechamento do menu de endereços
        private void BtnPhoto_Unfocused(object sender, FocusEventArgs e)
        {
            ViewModel.IsMenuOpen = false;
            ViewModel.IsBlockTapView = false;
            ViewModel.IsMenuAccountOpen = false;
        }


        /// <summary>
        /// Toggles the address popup. Example: a second tap 100 ms into the 300 ms fade finds
        /// IsTapping true and returns. Any exception is written to the log file instead of escaping
        /// the async void handler.
        /// </summary>
        private async void btnPhoto_Clicked(object sender, EventArgs e)
        {
            if (IsTapping)
                return;
            else
                IsTapping = !IsTapping;

            //Executa função no PopupAddresses
            try
            {
                await OpenPopUp();
            }
            catch (Exception exe) { LogHelper.InsertLogInFile(exe); }
            finally { IsTapping = false; }
        }


        /// <summary>
        /// Returns false without animating while DetailsBillOverlay is visible, and true after a
        /// toggle. It never changes IsVisible itself, only scale and opacity.
        /// </summary>
        private async Task<bool> OpenPopUp()
        {
            if (DetailsBillOverlay.IsVisible)
                return false;

            if (!OverlayAddresses.IsVisible)
            {
                Analytics.TrackEvent("MainPage - Abrir PopUp de Endereço");
                CrashesHelper.TrackErrorDebug("MainPage - Abrir PopUp de Endereço");
                Device.BeginInvokeOnMainThread(() => ViewModel.IsAddressEdited = false);
                // Scaling to 1 over 1 ms restores the overlay's size before the 300 ms fade-in,
                // because closing leaves it at scale 0.
                await OverlayAddresses.ScaleTo(1, 1);
                await OverlayAddresses.FadeTo(1, 300);
                // The frame's fade and spring scale are queued on the main thread without being
                // awaited, so they run together and may still be running when the method returns.
                Device.BeginInvokeOnMainThread(() => FramePopUpAddrresses.FadeTo(1, 300));
                Device.BeginInvokeOnMainThread(() => FramePopUpAddrresses.ScaleTo(1, 300, Easing.SpringOut));
            }
            else
            {
                Analytics.TrackEvent("MainPage - Fechar PopUp de Endereço");
                CrashesHelper.TrackErrorDebug("MainPage - Fechar PopUp de Endereço");
                // The frame grows to 1.2 and fades out in 100 ms while the overlay fades over 200
                // ms. The overlay is then shrunk to scale 0, ending in the state the open branch
                // expects.
                Device.BeginInvokeOnMainThread(() => FramePopUpAddrresses.ScaleTo(1.2, 200));
                Device.BeginInvokeOnMainThread(() => FramePopUpAddrresses.FadeTo(0, 100));
                await OverlayAddresses.FadeTo(0, 200);
                await OverlayAddresses.ScaleTo(0, 1);
            }

            return true;
        }

        /// <summary>
        /// Switches to the service edit view and hides the address popup at once, with no
        /// animation, by zeroing the overlay's visibility and opacity and the frame's opacity.
        /// </summary>
        private void BtnEditService_Clicked(object sender, EventArgs e)
        {
            //Abre tela de edição
            ViewModel.IsServicePageView = true;

            //Fecha popup de endereço
            OverlayAddresses.IsVisible = false;
            OverlayAddresses.Opacity = 0;
            FramePopUpAddrresses.Opacity = 0;
        }

        #endregion

        #region BillsPage

        private void btnInfoStatus_Clicked(object sender, EventArgs e)
        {

        }
        #endregion

        #region Profile-LogOut
        /// <summary>
        /// On iOS, logout runs at once, with 0 as SendLogout's second argument. On other platforms
        /// a confirmation popup appears first, and confirming passes 1. A null stored user shows an
        /// error balloon instead.
        /// </summary>
        private async void btnLogout_ClickedAsync(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                FenrelioUser userRemove = await _StorageDataBase.GetUserData();
                if (userRemove != null)
                {
                    // The stored user is removed before SendLogout is called, and userRemove keeps
                    // the client code that SendLogout needs.
                    await _StorageDataBase.RemoveUserFromAzureMobiles(userRemove);

                    SendLogout(userRemove.UserClientCode, 0);
                }
                else
                {
                    PopUpBalloon(FrameStatus, LabelStatus, "Erro realizar o logout, tente novamente!", 1);
                }
            }
            else
            {
                await OpenPopupLogOut();
            }
        }

        /// <summary>
        /// Same toggle pattern as OpenPopUp, applied to the logout overlay and frame, and also
        /// blocked while DetailsBillOverlay is visible.
        /// </summary>
        private async Task<bool> OpenPopupLogOut()
        {
            if (DetailsBillOverlay.IsVisible)
                return false;

            if (!overlayConfimLogOut.IsVisible)
            {
                Analytics.TrackEvent("MainPage - Abrir PopUp de LogOut");
                CrashesHelper.TrackErrorDebug("MainPage - PopUp de LogOut");
                Device.BeginInvokeOnMainThread(() => ViewModel.IsAddressEdited = false);
                await overlayConfimLogOut.ScaleTo(1, 1);
                await overlayConfimLogOut.FadeTo(1, 300);
                Device.BeginInvokeOnMainThread(() => FramePopUpLogOut.FadeTo(1, 300));
                Device.BeginInvokeOnMainThread(() => FramePopUpLogOut.ScaleTo(1, 300, Easing.SpringOut));
            }
            else
            {
                Analytics.TrackEvent("MainPage - Fechar PopUp de LogOut");
                CrashesHelper.TrackErrorDebug("MainPage - Fechar PopUp de LogOut");
                Device.BeginInvokeOnMainThread(() => FramePopUpLogOut.ScaleTo(1.2, 200));
                Device.BeginInvokeOnMainThread(() => FramePopUpLogOut.FadeTo(0, 100));
                await overlayConfimLogOut.FadeTo(0, 200);
                await overlayConfimLogOut.ScaleTo(0, 1);
            }

            return true;
        }
        /// <summary>
        /// Performs the logout, then toggles the confirmation popup. Since the popup is open when
        /// its confirm button is pressed, the toggle closes it. The error balloon is shown before
        /// the popup closes.
        /// </summary>
        private async void ConfirmLogOut_Clicked(object sender, EventArgs e)
        {


            FenrelioUser userRemove = await _StorageDataBase.GetUserData();
            if (userRemove != null)
            {
                await _StorageDataBase.RemoveUserFromAzureMobiles(userRemove);

                SendLogout(userRemove.UserClientCode, 1);
            }
            else
            {
                PopUpBalloon(FrameStatus, LabelStatus, "Erro realizar o logout, tente novamente!", 1);
            }

            OpenPopupLogOut();
        }

        /// <summary>
        /// Toggling from the open state closes the confirmation popup without logging out.
        /// </summary>
        private async void CancelLogOut_Clicked(object sender, EventArgs e)
        {
           await OpenPopupLogOut();
        }

        #endregion

        #region Métodos

        #region Atualização de endereço

        /// <summary>
        /// Hides the address popup immediately. IsVisible goes false, which is the condition
        /// OpenPopUp checks before opening. Zeroed opacities make the next open start from a
        /// faded-out state.
        /// </summary>
        private void MakeOverlayAddresses()
        {
            //Fecha popupAddresses
            OverlayAddresses.IsVisible = false;
            OverlayAddresses.Opacity = 0;
            FramePopUpAddrresses.Opacity = 0;
        }
        #endregion

        #region Histórico de contas PopUp
        /// <summary>
        /// Same toggle pattern for the details popup, without analytics events.
        /// </summary>
        private async Task<bool> OpenPopupDetails()
        {
            if (DetailsBillOverlay.IsVisible)
                return false;

            if (!DetailsPopupOverlay.IsVisible)
            {
                Device.BeginInvokeOnMainThread(() => ViewModel.IsAddressEdited = false);
                await DetailsPopupOverlay.ScaleTo(1, 1);
                await DetailsPopupOverlay.FadeTo(1, 300);
                Device.BeginInvokeOnMainThread(() => FrameDetailsPopUp.FadeTo(1, 300));
                Device.BeginInvokeOnMainThread(() => FrameDetailsPopUp.ScaleTo(1, 300, Easing.SpringOut));
            }
            else
            {
                Device.BeginInvokeOnMainThread(() => FrameDetailsPopUp.ScaleTo(1.2, 200));
                Device.BeginInvokeOnMainThread(() => FrameDetailsPopUp.FadeTo(0, 100));
                await DetailsPopupOverlay.FadeTo(0, 200);
                await DetailsPopupOverlay.ScaleTo(0, 1);
            }

            return true;
        }


        /// <summary>
        /// Toggles the details popup, opening it when hidden and closing it when shown.
        /// </summary>
        private async void btnClearOption_ClickedAsync(object sender, EventArgs e)
        {
            OpenPopupDetails();
        }

        #endregion


        private async void btnGoogleHelp_Clicked(object sender, EventArgs e)
        {
            await Browser.OpenAsync("https://www.privacy-policy.example/privacidade/");
        }

        #endregion




        #region Link da Tela de Matches

        /// <summary>
        /// Records an image-click analytics event for MatchCard, labeled with the title of the
        /// matching navigation page.
        /// </summary>
        private void tapMatchCard_Tapped(object sender, EventArgs e)
        {
            InsightsImageLink(MatchCard);
        }

        #endregion

        #region OLD

        /// <summary>
        /// Finds the title by matching the view's AutomationId against each page in
        /// NavigationStack. Pages with a null AutomationId are skipped, and if several pages match,
        /// the last one wins. With no match the title stays empty, so the event name is just the
        /// suffix.
        /// </summary>
        private void InsightsImageLink(Xamarin.Forms.View view)
        {
            string titleNavbar = "";
            //descobre qual foi a tela de navegação pela propriedade (AutomationId)
            foreach (var child in NavigationStack)
            {
                if (child.AutomationId != null)
                    if (child.AutomationId == view.AutomationId)
                        titleNavbar = child.Title;
            }
            Analytics.TrackEvent(titleNavbar + " - Clique Imagem");
            CrashesHelper.TrackErrorDebug(titleNavbar + " - Clique Imagem");
        }
        #endregion


    }
}
