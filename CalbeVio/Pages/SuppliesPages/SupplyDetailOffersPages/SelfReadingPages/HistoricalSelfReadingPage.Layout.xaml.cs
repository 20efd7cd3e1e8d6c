/*
 * Builds a page in code that lists self readings. The constructor first builds the view tree, then
 * sets the binding context to an anonymous object that exposes the list as AllSelfReading. The
 * inner stack layout binds to that list as its item source and renders each entry through
 * SelfReadingTemplate. Text comes from translation keys, and styles and colors are looked up in
 * the page's resources, falling back to the application's.
 */
using System.Collections.Generic;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages.SelfReadingPages
{
    public partial class HistoricalSelfReadingPage : BaseContentPage
    {
		public HistoricalSelfReadingPage (List<SelfReading> allSelfReadings)
		{
			InitializeComponent ();
			// The item source binding is created before this line, so it only picks up the list
			// once this context is assigned, and the property name must match the "AllSelfReading"
			// path.
			BindingContext = new { AllSelfReading = allSelfReadings };
		}

		private void InitializeComponent ()
		{
			var root = new StackLayout
			{
				Padding = new Thickness (20, 50),
				VerticalOptions = LayoutOptions.FillAndExpand,
				Spacing = 40
			};
			Grid.SetRow (root, 0);

			var topBar = new TopBar ();
			topBar.SetValue (StackLayout.OrientationProperty, StackOrientation.Horizontal);
			topBar.HorizontalOptions = LayoutOptions.FillAndExpand;
			topBar.SetValue (TopBar.ViewLabelProperty, false);
			topBar.SetValue (TopBar.ViewBackProperty, true);
			topBar.SetValue (TopBar.ViewInfoProperty, false);
			topBar.Margin = new Thickness (0);
			topBar.OnBackClicked += backButton;
			root.Children.Add (topBar);

			var titleLabel = new Label
			{
				Text = Translate ("Lbl_SupplyDetailPage_AllSelfReading_TItle"),
				Style = (Style)FindResource ("Headline1"),
				TextColor = (Color)FindResource ("Purple")
			};
			root.Children.Add (titleLabel);

			var descriptionLabel = new Label
			{
				Text = Translate ("Lbl_SupplyDetailPage_AllSelfReading_Description"),
				Style = (Style)FindResource ("BodySmall"),
				TextColor = (Color)FindResource ("Gray")
			};
			root.Children.Add (descriptionLabel);

			var scrollView = new ScrollView
			{
				VerticalScrollBarVisibility = ScrollBarVisibility.Never
			};

			var frame = new Frame
			{
				HasShadow = false,
				CornerRadius = 8f,
				BackgroundColor = (Color)FindResource ("White"),
				BorderColor = (Color)FindResource ("GrayLight"),
				Padding = new Thickness (0)
			};

			var readingsLayout = new StackLayout ();
			readingsLayout.SetBinding (BindableLayout.ItemsSourceProperty, new Binding ("AllSelfReading"));
			var itemTemplate = SelfReadingTemplate;
			// Each element of the bound list becomes one child of readingsLayout, created from the
			// template.
			BindableLayout.SetItemTemplate (readingsLayout, itemTemplate);

			frame.Content = readingsLayout;
			scrollView.Content = frame;
			root.Children.Add (scrollView);

			Content = root;
		}

		private static string Translate (string key)
		{
			// Invokes the markup extension directly in code rather than from XAML, passing no
			// service provider.
			return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue (null);
		}

		private object FindResource (string key)
		{
			if (Resources != null && Resources.TryGetValue (key, out var value))
				return value;
			// The application dictionary's indexer throws when the key is missing there as well.
			return Application.Current.Resources[key];
		}
	}
}
