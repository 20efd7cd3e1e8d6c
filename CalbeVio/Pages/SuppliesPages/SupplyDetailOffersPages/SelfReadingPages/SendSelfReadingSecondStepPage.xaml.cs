/*
 * Handles the second step of sending a meter self-reading. The user types a reading, which is
 * checked against the previous reading unless switchTurn is on. It is then sent in two calls:
 * SetGetSelfReading first, and the 410 request only when the first call did not answer "KO". Each
 * outcome slides in its own overlay popup (input error, service KO, success). Closing the success
 * popup removes this page and the one below it from the navigation stack.
 */
using System;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Utility;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages.SelfReadingPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendSelfReadingSecondStepPage : BaseContentPage
    {
        /// <summary>
        /// Reading from the first step, kept as text and parsed only when a new reading is compared
        /// against it.
        /// </summary>
        string previousValue = "0";
        InfoPunto currentSupply;
        string meterNumber = "";
        SelfReadingViewModel selfReadingViewModel = new SelfReadingViewModel();
        /// <summary>
        /// Number of pages continueButton_Clicked takes off the navigation stack: this page and the
        /// previous one.
        /// </summary>
        int counterPage = 2; 

        public SendSelfReadingSecondStepPage(string PreviousValue, InfoPunto CurrentSupply, string MeterNumber)
        {
            this.previousValue = PreviousValue;
            this.currentSupply = CurrentSupply;
            this.meterNumber = MeterNumber;
            // The view model is bound before InitializeComponent so the XAML bindings find it when
            // they are created.
            BindingContext = selfReadingViewModel;

            InitializeComponent();
            Utilities.TraceAnalyticsPage("page_SENDSELFREADINGSECONDSTEP", null);

        }

        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            entryValue.Focus();
        }

        private async void SendButton_Clicked(object sender, EventArgs e)
        {
            // Commas are stripped before parsing. The send button is enabled only once the text
            // has more than one character.
            var value = int.Parse(entryValue.Text.Replace(",", ""));

            if (switchTurn.IsToggled)
            {
                SendGetSelfReading(value, sender, e);
            } else
            {
                // A reading lower than the previous one is rejected. For example, previous "1200"
                // and new 1150 shows the error popup, while 1200 or more is sent.
                if(int.Parse(previousValue) <= value)
                {
                    SendGetSelfReading(value, sender, e);
                }
                else
                {
                    ShowPopupError(sender, e);
                }
            }
           
        }

        /// <summary>
        /// Handler for the send button inside the error popup. It sends only once switchTurn is on;
        /// otherwise it shows the same popup again.
        /// </summary>
        public async void SendPopUpButton_Clicked(object sender, EventArgs e)
        {
            var value = int.Parse(entryValue.Text.Replace(",", ""));

            if (switchTurn.IsToggled)
            {
                SendGetSelfReading(value, sender, e);
            } 
            else
            {
                ShowPopupError(sender, e);
            }

        }

        public async void SendGetSelfReading(int value, object sender, EventArgs e)
        {
            // Returns before the loader is turned on, so a null supply leaves nothing to reset.
            if (currentSupply == null)
            {
                return;
            }

            selfReadingViewModel.IsBusy = true;
                
           var response = await selfReadingViewModel.SetGetSelfReading(currentSupply.podPdr, 2, value.ToString());
            if(response != null)
            {
                // A null data or responseJson does not count as "KO" and goes on to the 410
                // request.
                if(response.data?.responseJson?.Y_ESITO == "KO")
                {
                    selfReadingViewModel.removeLoader();
                    ShowPopupErrorSapKO(sender, e);


                }
                else
                {
                    var request = new RequestJson410();
                    request.commodityType = currentSupply.commodityType;
                    request.podPdr = currentSupply.podPdr;
                    request.meterNumber = meterNumber;
                    // convNumber is set only when the first call returned one; otherwise the
                    // request keeps its default.
                    if(response.data?.responseJson?.Y_MATR_CONV != null)
                    {
                        request.convNumber = response.data.responseJson.Y_MATR_CONV;
                    }
                  
                    request.gyroMeterFlag = switchTurn.IsToggled;
                    request.gasMeter = value.ToString();

                    // The loader from IsBusy stays on through both calls. Every branch below calls
                    // removeLoader before showing its popup or error.
                    var response410 = await selfReadingViewModel.send410Request(request);

                    if (response410 != null)
                    {
                        // Only the first entry of responseJson decides success.
                        if (response410.data.responseJson[0].result == "OK")
                        {
                            selfReadingViewModel.removeLoader();
                            ShowPopSuccess(sender, e);
                        }
                        else
                        {
                            selfReadingViewModel.removeLoader();
                            Utilities.ShowGenericError(this);
                        }
                    }
                    else
                    {
                        selfReadingViewModel.removeLoader();
                        Utilities.ShowGenericError(this);
                    }
                }
            }
            else
            {
                selfReadingViewModel.removeLoader();
                Utilities.ShowGenericError(this);
            }
            
               

            
        }

        private void entryValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (String.IsNullOrEmpty(e.NewTextValue))
                return;

            //check valore inserito
            int result;
            // Text that is not an integer is replaced with the previous text, which rejects
            // letters and symbols as they are typed.
            if (!Int32.TryParse(e.NewTextValue, out result))
            {
                //se non è numero riporta al valore precedente
                ((Entry)sender).Text = e.OldTextValue;
            }
            // Reads entryValue.Text after any revert. "5" keeps the button disabled and "57"
            // enables it.
            if (entryValue.Text.Length > 1)
            {
                sendButton.Style = (Style)Application.Current.Resources["GradientButton"];
                sendButton.IsEnabled = true;
            }
            else
            {
                sendButton.Style = (Style)Application.Current.Resources["GrayButton"];
                sendButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// The frame slides off-screen first, and the overlay is hidden only after the 500 ms
        /// animation finishes.
        /// </summary>
        private async void HidePopupError(object sender, EventArgs e)
        {
            var content = FramePopUpError;

            await content.TranslateTo(0, 1000, 500);
            OverlayError.IsVisible = false;
        }

        public async void ShowPopupError(object sender, EventArgs e)
        {

            // The overlay is made visible before the frame slides up to y = 0, so the animation
            // can be seen.
            OverlayError.IsVisible = true;
            var content = FramePopUpError;

            await content.TranslateTo(0, 0, 500);
        }

        private async void HidePopupErrorSapKO(object sender, EventArgs e)
        {
            var content = FramePopUpErrorSapKO;

            await content.TranslateTo(0, 1000, 500);
            OverlayErrorSapKO.IsVisible = false;
        }

        public async void ShowPopupErrorSapKO(object sender, EventArgs e)
        {

            OverlayErrorSapKO.IsVisible = true;
            var content = FramePopUpErrorSapKO;

            await content.TranslateTo(0, 0, 500);
        }

        private async void HidePopupSuccess(object sender, EventArgs e)
        {
            var content = FramePopUpSuccess;

            await content.TranslateTo(0, 1000, 500);
            OverlaySuccess.IsVisible = false;
            // Closing the success popup also leaves the page, so the user returns past both
            // self-reading steps.
            continueButton_Clicked(sender, e);
        }

        public async void ShowPopSuccess(object sender, EventArgs e)
        {

            OverlaySuccess.IsVisible = true;
            var content = FramePopUpSuccess;

            await content.TranslateTo(0, 0, 500);
        }

        private async void continueButton_Clicked(object sender, EventArgs e)
        {
            // With counterPage 2 the loop runs once. A stack [Home, FirstStep, SecondStep] loses
            // FirstStep at Count - 2, and PopAsync then returns to Home.
            for(int i = 1; i < counterPage; i++)
            {
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
            }
            await Navigation.PopAsync();
        }
        private void switchTurn_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The popup's send button is usable only while switchTurn is on, which matches the
            // check in SendPopUpButton_Clicked.
            if(switchTurn.IsToggled)
            {
                SendButtonPopUp.Style = (Style)Application.Current.Resources["PurpleButton"];
                SendButtonPopUp.IsEnabled = true;

            } else
            {
     
                SendButtonPopUp.Style = (Style)Application.Current.Resources["GrayButton"];
                SendButtonPopUp.IsEnabled = false;

            }
        }
    }
}
