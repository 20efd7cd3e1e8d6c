/*
 * Shows the details of one value-added offer for one supply and lets the user activate or
 * deactivate it. The constructor stores the offer and supply, binds a new view model and then
 * builds the screen in settingUI. settingUI replaces the offer with a copy that may be marked as
 * included in the supply's contract, and uses getStatus to pick the status colours and button
 * visibility. Activation pushes a page chosen from the offer's type, while deactivation builds a
 * RemoveVas request and pushes an OTP page.
 */
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages
{
	public partial class OfferForSupplyDetailsPage : BaseContentPage
	{

		private MainViewModel homeViewModel = new MainViewModel();
		private CMS_Vas vas;
		private InfoPunto supply;
		/// <summary>
		/// Runs for each page instance before the constructor body and keeps only saved CMS
		/// statuses whose type contains "VAS"; getStatus searches only this list.
		/// </summary>
		private List<CMS_Status> vasStatus = Helpers.SavedEntityInstance.CMSStatus.Where(x => x.StatusType.Contains("VAS")).ToList();

		public CMS_Vas Offer { get => vas; }
		public InfoPunto Supply { get => supply; }

		private List<StatusOfferSupply> listStatusOfferSupply = null;
		public OfferForSupplyDetailsPage(CMS_Vas Vas, InfoPunto Supply)
		{
			vas = Vas;
			supply = Supply;

			this.BindingContext = homeViewModel;
			homeViewModel.IsBusy = false;

			// Must come before settingUI, because settingUI writes to controls declared in XAML
			// that exist only after this call.
			InitializeComponent();
			settingUI();

			//set analytics
			Utilities.TraceAnalyticsPage("page_OFFERFORSSUPPLYDETAILS", null);
		}

		async void backButton(object sender, EventArgs e)
		{
			await Navigation.PopAsync();
		}
		private void settingUI()
		{
			// For this one offer code the activate button is hidden and a cost-sharing alert is
			// shown instead; each "@" in the alert URL is replaced by the supply id.
			if (vas.name == "Fenrelio00050")
			{
				//hidden button
				ActiveOfferButton.IsVisible = false;
				// visualizzo avviso cost sharing
				AlertCostSharing.IsVisible = true;
				AlertCostSharing.setStatusAlert(AlertTemplate.AlertStatus.Warning, Utilities.getCMSLink("SSO_CostSharing").Text);
				AlertCostSharing.Url = Utilities.getCMSLink("SSO_CostSharing").Url.Replace("@", supply.id);

				

			}

			//Unificazione offerta ConScambio Inclusa
			bool vasGreenEmbedded = false;
			if (supply.infoOffer != null 
			    && supply.infoOffer.vas != null)
			{
				// An entry matches when its code equals the offer name, or when the offer is the
				// energy meter and the entry is its included variant; vasGreenEmbedded is never
				// reset, so one qualifying entry is enough.
				foreach (var item in supply.infoOffer?.vas)
				{
					if (vas.name == item.vasCode || (vas.name == FenrelioApiConstants.VasEnergyMeter && item.vasCode == FenrelioApiConstants.VasEnergyMeterIncluded))
					{
						if(item.VASGreenEnergyEmbedded == true && item.vasCode == "Fenrelio00051")
						{
							vasGreenEmbedded = true;
						}
                        else if (item.vasPriceTagCode == FenrelioApiConstants.VasEnergyMeterIncludedPriceTagCode && item.vasCode == FenrelioApiConstants.VasEnergyMeterIncluded)
                        {
							vasGreenEmbedded = true;
                        }
					}
				}
			}
			// A new object is built so the price overrides below do not change the passed-in
			// offer; fields not listed here, such as VasPriceMonth_Text, keep their default on the
			// copy.
			var offer = new CMS_Vas
			{
				name = vas.name,
				slug = vas.slug,
				lang = vas.lang,
				VasType = vas.VasType,
				VasPrice = vas.VasPrice,
				VasPriceMonth = vas.VasPriceMonth,
				VasPriceCurrency = vas.VasPriceCurrency,
				VasDiscountedPriceCurrency = vas.VasDiscountedPriceCurrency,
				VasGreenEmbedded = vasGreenEmbedded,
				VasTitle = vas.VasTitle,
				VasSubtitle = vas.VasSubtitle,
				VasHTop = vas.VasHTop,
				VasPTop = vas.VasPTop,
				VasHBottom = vas.VasHBottom,
				VasPBottom = vas.VasPBottom,
				VasBigImage_Url = vas.VasBigImage_Url,
				VasPoints = vas.VasPoints,

			};
            // For an included offer the button text becomes the label followed by "Incluso
            // nell'offerta", with no monthly suffix.
            if (vasGreenEmbedded)
            {
				offer.VasPriceCurrency = "Incluso nell'offerta";
				offer.VasPriceMonth_Text = "";
				offer.VasPriceMonth = "";

            }
			// From here on the Offer property and the click handlers see the copy, not the
			// constructor argument.
			vas = offer;

			//titoli offerta
			Title.Text = vas.VasTitle;
			Subtitle.Text = vas.VasSubtitle;
			VasHTop.Text = vas.VasHTop;
			VasPTop.Text = vas.VasPTop;

			//immagine
			topImage.ResourceUrl = vas.VasBigImage_Url;
			//caricamento punti benefici
			BindableLayout.SetItemsSource(stackInfoBenefits, vas.VasPoints);

			//testo button attivo
            ActiveOfferButton.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_ActiveFor") + (!String.IsNullOrEmpty(vas.VasDiscountedPriceCurrency) ? vas.VasDiscountedPriceCurrency : vas.VasPriceCurrency) + vas.VasPriceMonth_Text;

			// getStatus returns an empty CMS_Status when nothing matches, so a null StatusCode
			// means the supply has no entry for this offer.
			var status = getStatus();
			if (status.StatusCode != null)
			{
                statusValueLabel.Text = status.StatusValue;
				//sezione overview fornitura
                OfferTextStatus.Text = status.StatusValue;
				// Only "Active" and "Pending" change the styling; any other code still shows its
				// text with the default colours.
				switch (status.StatusCode)
				{
					case "Active":


						OfferFrameStatus.BackgroundColor = (Color)Application.Current.Resources["UltraLightGreen"];
						OfferTextStatus.TextColor = (Color)Application.Current.Resources["GreenEntry"];
						// The deactivate button is shown only for an active offer that is not
						// included in the contract.
						DeactiveOfferButton.IsVisible = (!vasGreenEmbedded);
						ActiveOfferButton.IsVisible = false;
						break;

					case "Pending":

						OfferFrameStatus.BackgroundColor = (Color)Application.Current.Resources["UltraLightOrange"];
						OfferTextStatus.TextColor = (Color)Application.Current.Resources["LightOrange"];
						ActiveOfferButton.IsEnabled = false;
						ActiveOfferButton.Style = (Style)Application.Current.Resources["GrayButton"];
						break;
					default:
						break;
				}
			}
            else
            {
				//se non c'e' stat non disponiamo dei fornitore ma solo dell'offerta
				//rimuovo la sezione 
				stackForSupplySection.IsVisible = false;
			}
			//check status supply for SwitchIn
			AlertSupplyNotActive.setStatusAlert(AlertTemplate.AlertStatus.Alert, TranslateHelper.GetTranslateByKey("Lbl_Offer_AlertDescription"));
            // Runs after the status handling, so a non-active supply overrides it: activation is
            // disabled and the supply section is hidden even if a status was shown.
            if (supply.realStatus != "ACTIVE")
            {
                StackAlertSupplyNotActive.IsVisible = true;
                ActiveOfferButton.Style = (Style)Application.Current.Resources["GrayButton"];
                ActiveOfferButton.IsEnabled = false;
                stackForSupplySection.IsVisible = false;
            }
		}

		async void deactiveOffer(object sender, EventArgs e)
		{
		}

		private void ActiveOfferButton_Clicked(object sender, EventArgs e)
		{
			// The push is not awaited.
			Navigation.PushAsync(Utilities.GetOfferPageByVasType(vas, Supply));
		}

		private void DeactiveOfferButton_Clicked(object sender, EventArgs e)
		{

			// The subtitle goes into vasName and VasPrice into vasPriceTagCode; the OTP page
			// receives the request together with the flag true.
			var requestDeactiveOffer = new RequestJsonActiveDeactiveOffer()
			{
				process = "RemoveVas",
				podPdr = supply.podPdr,
				assetId = supply.id,
				vasName = vas.VasSubtitle,
				vasCode = vas.name,
				vasPriceTagCode = vas.VasPrice
			};

			var offerOtpPage = new ProfilePages.SettingsPages.OfferOTPPage(requestDeactiveOffer, true);
			Navigation.PushAsync(offerOtpPage);
		}

		public CMS_Status getStatus()
		{

			var cmsStatus = new CMS_Status();
			if (supply.infoOffer?.vas != null)
			{
				foreach (var item in supply.infoOffer.vas)
				{
					// Uses the same matching rule as settingUI. Neither loop breaks, so the last
					// matching entry whose status code is found wins. For example, an included
					// energy-meter entry with status "Active" yields the "Active" CMS status for
					// the energy-meter offer.
					if (item.vasCode == vas.name || (vas.name == FenrelioApiConstants.VasEnergyMeter && item.vasCode == FenrelioApiConstants.VasEnergyMeterIncluded))
					{

						foreach (var itemStatus in vasStatus)
						{
							if (itemStatus.StatusCode == item.vasStatus)
							{
								cmsStatus = itemStatus;
							}
						}
					}

				}
			}

			return cmsStatus;

		}

		private void confirmDeactiveClicked(object sender, EventArgs e)
		{

			// Builds the same RemoveVas request as DeactiveOfferButton_Clicked, with only the
			// field order changed.
			var requestDeactiveOffer = new RequestJsonActiveDeactiveOffer()
			{
				process = "RemoveVas",
				assetId = supply.id,
				podPdr = supply.podPdr,
				vasName = vas.VasSubtitle,
				vasCode = vas.name,
				vasPriceTagCode = vas.VasPrice
			};
			var offerOtpPage = new ProfilePages.SettingsPages.OfferOTPPage(requestDeactiveOffer, true);
			Navigation.PushAsync(offerOtpPage);
		}
	}
}
