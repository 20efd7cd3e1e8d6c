/*
 * Two event handlers in this help panel read a contact number from ParameterHelper by key and
 * either open the device phone dialer or open a wa.me link to that number.
 */
using System;
using CalbeVio.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HelpPopupTemplate : StackLayout
	{
		public HelpPopupTemplate()
		{
			InitializeComponent();
		}

		private async void CallUs(object sender, EventArgs e)
		{
			try
			{
				// An unsupported dialer is caught separately before the general catch.
				PhoneDialer.Open(ParameterHelper.GetParameteryKey("fenrelio_phone_number"));
			}
			catch (FeatureNotSupportedException)
			{
				// Phone Dialer is not supported on this device.
			}
			catch (Exception ex)
			{
				// Other error has occurred.
			}
		}

		private async void SendWhatsapp(object sender, EventArgs e)
		{
			try
			{
				string whatsappNumber = ParameterHelper.GetParameteryKey("fenrelio_whatsapp_number");
				Device.BeginInvokeOnMainThread(() => Device.OpenUri(new Uri("https://wa.me/" + whatsappNumber)));
			}
			catch (Exception ex)
			{
				// Other error has occurred.
			}
		}
	}
}
