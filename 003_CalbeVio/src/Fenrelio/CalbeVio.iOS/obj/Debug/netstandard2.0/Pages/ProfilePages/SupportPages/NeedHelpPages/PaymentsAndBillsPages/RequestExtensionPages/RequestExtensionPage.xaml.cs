/*
 * Builds this page's visual tree from its XAML markup, then binds each named element to a field of
 * the page. After that, the rest of the partial class can reach the bill lists, the
 * digital-signature overlay and the continue buttons directly.
 */
using Xamarin.Forms;

using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Pages/ProfilePages/SupportPages/NeedHelpPages/PaymentsAndBillsPages/RequestExtensionPages/RequestExtensionPage.xaml")]
	public partial class RequestExtensionPage : BaseContentPage
	{
		[global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void __InitComponentRuntime()
		{
			// This call must come first, because FindByName can only resolve names once
			// LoadFromXaml has built the tree and registered its name scope.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(RequestExtensionPage));
			// Each lookup returns null when the markup has no element with that name, so a renamed
			// element leaves its field null.
			stackNothingBill = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "stackNothingBill");
			stackListBill = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "stackListBill");
			listBills = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "listBills");
			OverlayDigitalSignature = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentView>(this, "OverlayDigitalSignature");
			// The markup element must be the app's CustomFrame control, not a plain Frame.
			FramePopUpDigitalSignature = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::CalbeVio.Controls.CustomFrame>(this, "FramePopUpDigitalSignature");
			ContinuePopUpButton = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "ContinuePopUpButton");
			stackContinueButton = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "stackContinueButton");
			stackNumberInstallments = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "stackNumberInstallments");
			dateDLZ = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "dateDLZ");
			// Names are case-sensitive, so continueButton and ContinuePopUpButton are separate
			// elements.
			continueButton = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "continueButton");
		}
	}
}
