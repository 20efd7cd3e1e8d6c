/*
 * Runs the phone OTP check for a cadastral change. The constructor builds a BaseViewModel, fills
 * the masked-phone labels and starts sending a code without awaiting it. Each send stores the
 * returned operation id and resets the attempt counter to 3. The confirm handler joins the pin
 * cells, verifies them against that id and, on failure, counts down the attempts in an error popup
 * that slides up from below.
 */
using System;
using System.Threading.Tasks;

using CalbeVio.Helpers;
using CalbeVio.ViewModel;
using CalbeVio.Models;

using CalbeVio.Pages;
using CalbeVio.Models.FenrelioApiResponses;
using System.Runtime.CompilerServices;
using CalbeVio.Utility;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Pages.SuppliesPages;
using CalbeVio.Services;
using SkiaSharp;
using Newtonsoft.Json;
using CalbeVio.Controls;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages.CadastralPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OTPCadastralPage : BaseContentPage
	{
		private ViewModel.BaseViewModel viewModel;
		/// <summary>
		/// Holds the operation id from the latest send; each verify call passes it, so resending
		/// replaces it.
		/// </summary>
		private string operatioID="";
		private int attempts= 3;
		private string[] descriptionMess;

		public OTPCadastralPage()
		{
			base.BindingContext = viewModel = new BaseViewModel();
			// The translated text is split at '@' so that the remaining attempt count can be
			// placed between part 0 and part 1; it must contain at least one '@'.
			descriptionMess= TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');
			InitializeComponent();
			settingUI();
			// Not awaited, so the code request runs while the page finishes building.
			sendOTPAsync(); 
			Utilities.TraceAnalyticsPage("page_OTPCHANGECADASTRAL");

		}

		private void settingUI() {
			// Shows only the first and last three digits, for example "5551234567" becomes
			// "555*****567"; the phone must have at least three characters or Substring throws.
			string phone = SavedEntityInstance.CurrentUserStatic.Telephone;
            string firstDigits = phone.Substring(0, 3);
            string lastDigits = phone.Substring(phone.Length - 3);
            string hideNumber = firstDigits + "*****" + lastDigits;
			descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + hideNumber;
			popUpSentMessDescriptionLabel.Text= TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + hideNumber;
			popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
		}


		private async Task sendOTPAsync()
		{
			viewModel.IsBusy = true;
			SendOTPResponse sOTP = await viewModel.GetSendOTPResponse("");
			attempts = 3;
			// The null-conditional chain leaves operatioID null if the response or its data is
			// missing.
			operatioID = sOTP?.data?.operationId;
			viewModel.removeLoader();
		}


		async void confirmButton_Tapped(object sender, EventArgs e)
		{
			string otp_value = "";
			// Cell values are joined in list order, so the cell order gives the digit order of the
			// code.
			foreach (PinCellModel p in pinGroup.ListPinCellModel)
			{
				otp_value+=p.CellValue;
			}
			viewModel.IsBusy = true;
			var response = await viewModel.GetVerifyOTPResponse(otp_value,operatioID);
			// Any status other than "OK" counts as one failed attempt; with 3 attempts, the third
			// failure switches to the final title and message.
			if (response.statusMessage != "OK") {
				attempts--;
				if (attempts > 0)
				{
					popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
				}
				else
				{
					popUpOTPErrorDescription.Text= TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description2");
					popUpOTPErrorTitle.Text= TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Title2"); 
					
				}
				ShowPopUpOTPError();
			}
			viewModel.removeLoader();
			
		}
		#region animation
		async void ShowPopUpSentMess()
		{
			OverlaySentMess.IsVisible = true;
			// Y = 0 is the on-screen position; the overlay is made visible first so the slide-in
			// can be seen.
			await FramePopUpSentMess.TranslateTo(0, 0, 500);
		}

		async void HidePopupSentMess(object sender,EventArgs e)
		{
			await FramePopUpSentMess.TranslateTo(0, 1000, 500);
			// The overlay is hidden only after the slide to y = 1000 ends, so the exit animation
			// stays visible.
			OverlaySentMess.IsVisible = false;
		}
		
		async void ShowPopUpOTPError()
		{
			OverlayOTPError.IsVisible = true;
			await FramePopUpOTPError.TranslateTo(0, 0, 500);
		}

		async void HidePopupOTPError(object sender, EventArgs e)
		{
			await FramePopUpOTPError.TranslateTo(0, 1000, 500);
			OverlayOTPError.IsVisible = false;
		}
		#endregion
		async void backButton(object sender, EventArgs e)
		{
			await Navigation.PopAsync();
		}

		async void ResendButton_Clicked(object sender,EventArgs e)
		{
			// Awaited so that the new operation id and the reset counter are in place before the
			// popup says the code was sent.
			await sendOTPAsync();
			ShowPopUpSentMess();
		}
	}
}
