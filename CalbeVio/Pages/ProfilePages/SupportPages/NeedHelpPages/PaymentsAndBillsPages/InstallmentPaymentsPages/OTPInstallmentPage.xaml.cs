/*
 * Asks the user for a one-time SMS code before sending the installment request held in
 * RequestJson0450. On construction it shows the user's masked phone number and requests a code
 * through the view model, keeping the returned operation id. Confirm joins the PIN cells and
 * verifies them against that id. On success it sends the stored request and opens a confirmation
 * page; otherwise it shows an error popup. A wrong code lowers an attempt counter, and Resend
 * requests a new code and slides in a sent-message popup.
 */
using System;
using System.Threading.Tasks;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Models;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages.InstallmentPaymentsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OTPInstallmentPage : BaseContentPage
	{
		/// <summary>
		/// The view model is the binding context and makes every API call; callers set IsBusy
		/// before a call and clear it with removeLoader afterwards.
		/// </summary>
		ProfileViewModel profileViewModel = new ProfileViewModel();
		private RequestJson0450 requestJson450;
		private string operatioID = "";
		/// <summary>
		/// Remaining tries shown in the error popup; a successful send resets it to 3, so resending
		/// restores them.
		/// </summary>
		private int attempts = 3;
		/// <summary>
		/// The translated text is split at '@' so the attempt count goes between pieces 0 and 1;
		/// with 2 tries left the label reads piece0 + "2" + piece1.
		/// </summary>
		private string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');

		public OTPInstallmentPage(RequestJson0450 _requestJson0450)
		{
			this.requestJson450 = _requestJson0450;
			BindingContext = profileViewModel;
			InitializeComponent();
			settingUI();
            sendOTPAsync();

            Utilities.TraceAnalyticsPage("page_OTPINSTALLMENT");
        }

        private void settingUI()
        {
            string phoneNumber = SavedEntityInstance.CurrentUserStatic.Telephone;
            // Keeps the first and last three characters, so "3451234567" becomes "345*****567"; a
            // number shorter than three characters makes Substring throw.
            string first3digits = phoneNumber.Substring(0, 3);
            string last3digits = phoneNumber.Substring(phoneNumber.Length - 3);

            string maskedNumber = first3digits + "*****" + last3digits;

            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + maskedNumber;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + maskedNumber;
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }

        private async Task sendOTPAsync()
        {
            profileViewModel.IsBusy = true;
            try
            {
                // The operation id from this response links the later verify call to this sent
                // code.
                SendOTPResponse response = await profileViewModel.GetSendOTPResponse("");
                if (response?.data != null)
                {
                    attempts = 3;
                    operatioID = response.data.operationId;
                }
                else
                {
                    Utilities.ShowGenericError(this);
                }
            }
            catch (Exception)
            {
                Utilities.ShowGenericError(this);
            }
            finally
            {
                // Runs in finally, so the loader clears whether the send succeeded, returned no
                // data or threw.
                profileViewModel.removeLoader();
            }
        }

		private async void confirmButton_Tapped(object sender, EventArgs e)
		{
			
			// The PIN is the cell values joined in list order.
			string pin = "";
			
			foreach (PinCellModel p in pinGroup.ListPinCellModel)
			{
				pin += p.CellValue;
			}

            profileViewModel.IsBusy = true;

            VerifyOTPResponse response = await profileViewModel.GetVerifyOTPResponse(pin, operatioID);
			
			// Only a status of "OK" counts as verified; any other status uses up an attempt.
			if(response.statusMessage == "OK")
			{
                Web0450Response response450 = await profileViewModel.SendRequest450(requestJson450);
				if(response450 != null){
					// Only the first responseJson entry is checked: "OK" opens
					// SentRequestOfferPage with 3, code "901" shows ShowErrorAlready, and anything
					// else shows the generic error.
					if (response450.data.responseJson[0].result == "OK")
					{
						profileViewModel.removeLoader();
						SentRequestOfferPage sentRequestOffer = new SentRequestOfferPage(3);
						Navigation.PushAsync(sentRequestOffer);
                    }
					else if (response450.data.responseJson[0].code == "901")
					{
						ShowErrorAlready(sender, e);
						profileViewModel.removeLoader();
                    }
					else {
						profileViewModel.removeLoader();
						Utilities.ShowGenericError(this);
					}
				
				}else{
					profileViewModel.removeLoader();
					Utilities.ShowGenericError(this);
				}
			}
			else
			{
				// At zero the popup switches to the second title and description texts; the
				// counter is reset only by a successful send.
				attempts--;
				if (attempts > 0)
				{
					popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
				}
				else
				{
					popUpOTPErrorDescription.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description2");
					popUpOTPErrorTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Title2");
				}

				ShowPopUpOTPError();
				profileViewModel.removeLoader();
            }

            
       
        }

		private async void ShowPopUpSentMess()
		{
			OverlaySentMess.IsVisible = true;
			// Popups slide to y=0 over 500 ms to show and back to y=1000 before the overlay hides,
			// so the overlay stays visible during the animation.
			await FramePopUpSentMess.TranslateTo(0, 0, 500);
		}

		private async void HidePopupSentMess(object sender, EventArgs e)
		{
			await FramePopUpSentMess.TranslateTo(0, 1000, 500);
			OverlaySentMess.IsVisible = false;
		}

		private async void ShowPopUpOTPError()
		{
			OverlayOTPError.IsVisible = true;
			await FramePopUpOTPError.TranslateTo(0, 0, 500);
		}

		private async void HidePopupOTPError(object sender, EventArgs e)
		{
			await FramePopUpOTPError.TranslateTo(0, 1000, 500);
			OverlayOTPError.IsVisible = false;
		}
		async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void ResendButton_Clicked(object sender, EventArgs e)
        {
			await sendOTPAsync();
			// The sent popup appears after the send finishes, whatever its result.
			ShowPopUpSentMess();
		}
	}
}
