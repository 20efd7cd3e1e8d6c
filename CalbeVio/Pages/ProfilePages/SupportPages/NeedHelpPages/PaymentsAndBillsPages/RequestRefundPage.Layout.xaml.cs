/*
 * Builds the refund page in code: a scrolling title, empty-state block and bill list bound to
 * "list", with a hidden dimmed popup and a hidden continue button stacked above it in one grid.
 */
using DaldeTor;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    public partial class RequestRefundPage : BaseContentPage
    {
        private StackLayout listBills, stackListBill, stackNothingBill, stackContinueButton;
        private ContentView OverlayDigitalSignature;
        /// <summary>
        /// Starts 1000 units down, off screen, until shown.
        /// </summary>
        private CustomFrame FramePopUpDigitalSignature;
        private Button ContinuePopUpButton, continueButton;

        private void InitializeComponent()
        {
            var topBar = new TopBar();
            topBar.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            topBar.HorizontalOptions = LayoutOptions.FillAndExpand;
            topBar.SetValue(TopBar.ViewLabelProperty, false);
            topBar.SetValue(TopBar.ViewBackProperty, true);
            topBar.SetValue(TopBar.ViewInfoProperty, false);
            topBar.OnBackClicked += new TopBar.BackClickHandler(backButton);

            var titleLabel = new Label
            {
                Text = GetTranslation("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestRefund"),
                Style = GetResource<Style>("Headline1"),
                TextColor = GetResource<Color>("Purple")
            };

            var descriptionLabel = new Label
            {
                Text = GetTranslation("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestRefund_Description"),
                Style = GetResource<Style>("BodyBig"),
                TextColor = GetResource<Color>("Gray")
            };

            var noBillsIcon = new IconSVG();
            noBillsIcon.SetValue(IconSVG.ResourceIdProperty, "documentoOk.svg");
            noBillsIcon.HeightRequest = 110d;
            noBillsIcon.WidthRequest = 90d;

            var noBillsLabel = new Label
            {
                Text = GetTranslation("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestRefund_NoBillsTitle"),
                Style = GetResource<Style>("Headline2"),
                TextColor = GetResource<Color>("Purple"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            stackNothingBill = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                IsVisible = false
            };
            stackNothingBill.Children.Add(noBillsIcon);
            stackNothingBill.Children.Add(new BoxView { HeightRequest = 30d });
            stackNothingBill.Children.Add(noBillsLabel);

            var selectBillsLabel = new Label
            {
                Text = GetTranslation("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestRefund_SelectBillsTitle"),
                Style = GetResource<Style>("Headline2"),
                TextColor = GetResource<Color>("Purple")
            };

            listBills = new StackLayout();
            listBills.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("list"));
            BindableLayout.SetItemTemplate(listBills, CreateBillTemplate());

            stackListBill = new StackLayout();
            stackListBill.Children.Add(selectBillsLabel);
            stackListBill.Children.Add(listBills);

            var scrollContent = new StackLayout();
            scrollContent.Children.Add(titleLabel);
            scrollContent.Children.Add(descriptionLabel);
            scrollContent.Children.Add(new BoxView { HeightRequest = 20d });
            scrollContent.Children.Add(stackNothingBill);
            scrollContent.Children.Add(stackListBill);

            var scrollView = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = scrollContent
            };

            var pageStack = new StackLayout
            {
                Padding = new Thickness(20d, 50d),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 20d
            };
            pageStack.Children.Add(topBar);
            pageStack.Children.Add(scrollView);

            var contentGrid = new Grid();
            contentGrid.Children.Add(pageStack);

            var popUpIcon = new IconSVG();
            popUpIcon.SetValue(IconSVG.ResourceIdProperty, "security-user.svg");

            var popUpTitleLabel = new Label
            {
                Text = GetTranslation("Lbl_Profile_Settings_ChangeUsernameSecondStep_PopUpTitle"),
                Style = GetResource<Style>("Headline3"),
                TextColor = GetResource<Color>("Purple"),
                HorizontalOptions = LayoutOptions.Center
            };

            var popUpDescriptionLabel = new Label
            {
                Text = GetTranslation("Lbl_Profile_Settings_ChangeUsernameSecondStep_DescriptionPopUp"),
                Style = GetResource<Style>("BodySmall"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = GetResource<Color>("Purple")
            };

            ContinuePopUpButton = new Button
            {
                Text = GetTranslation("Lbl_Profile_Settings_ChangeUsername_Button"),
                Style = GetResource<Style>("GradientButton"),
                IsEnabled = true,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            ContinuePopUpButton.Clicked += GoToPinPage;

            var popUpStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 20d,
                Padding = new Thickness(0d, 30d)
            };
            popUpStack.Children.Add(popUpIcon);
            popUpStack.Children.Add(popUpTitleLabel);
            popUpStack.Children.Add(popUpDescriptionLabel);
            popUpStack.Children.Add(ContinuePopUpButton);

            FramePopUpDigitalSignature = new CustomFrame();
            Grid.SetRow(FramePopUpDigitalSignature, 0);
            FramePopUpDigitalSignature.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(30, 30, 0, 0));
            FramePopUpDigitalSignature.HasShadow = true;
            FramePopUpDigitalSignature.VerticalOptions = LayoutOptions.EndAndExpand;
            FramePopUpDigitalSignature.TranslationY = 1000d;
            var swipeDown = new SwipeGestureRecognizer { Direction = SwipeDirection.Down };
            swipeDown.Swiped += HidePopupDigitalSignature;
            FramePopUpDigitalSignature.GestureRecognizers.Add(swipeDown);
            FramePopUpDigitalSignature.Content = popUpStack;

            OverlayDigitalSignature = new ContentView
            {
                IsVisible = false,
                BackgroundColor = Color.FromRgba(128, 128, 128, 192),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(OverlayDigitalSignature, 0);
            var overlayTap = new TapGestureRecognizer();
            overlayTap.Tapped += HidePopupDigitalSignature;
            OverlayDigitalSignature.GestureRecognizers.Add(overlayTap);
            OverlayDigitalSignature.Content = FramePopUpDigitalSignature;

            continueButton = new Button
            {
                Text = GetTranslation("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestRefund_RequestRefundButton"),
                Style = GetResource<Style>("GradientButton"),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            continueButton.Clicked += continueButton_Clicked;

            stackContinueButton = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Spacing = 0d,
                Padding = new Thickness(20d, 10d, 20d, 40d)
            };
            stackContinueButton.Children.Add(continueButton);

            var rootGrid = new Grid();
            rootGrid.Children.Add(contentGrid);
            rootGrid.Children.Add(OverlayDigitalSignature);
            rootGrid.Children.Add(stackContinueButton);

            Content = rootGrid;
        }

        private static string GetTranslation(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private T GetResource<T>(string key)
        {
            // Page resources take precedence over application resources.
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
                return (T)pageValue;
            return (T)Application.Current.Resources[key];
        }
    }
}
