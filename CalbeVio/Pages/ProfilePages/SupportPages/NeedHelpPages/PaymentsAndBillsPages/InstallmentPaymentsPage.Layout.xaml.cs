/*
 * Builds the installment-payments page in code: a scrolling column with an empty-bills message and
 * a bound bill list, a bottom installment panel, and a grey overlay with a slide-up popup. Most
 * sections start hidden, and the wired handlers toggle them.
 */
using CalbeVio.Controls;
using CalbeVio.Helpers;
using Sharpnado.Shades;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    public partial class InstallmentPaymentsPage : BaseContentPage
    {
        private StackLayout stackNothingBill, stackListBill, listBills, stackNumberInstallments, stackBonus, stackContinueButton;
        private Label categoryLabel, installmentFreeLabel, installmentBonusLabel, installmentTypeLabel;
        private IconSVG minusButton, plusButton;
        private ContentView OverlayDigitalSignature;
        private CustomFrame FramePopUpDigitalSignature;
        private Button ContinuePopUpButton, continueButton;

        private void InitializeComponent() {

            var topBar = new TopBar
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            topBar.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            topBar.SetValue(TopBar.ViewLabelProperty, false);
            topBar.SetValue(TopBar.ViewBackProperty, true);
            topBar.SetValue(TopBar.ViewInfoProperty, false);
            topBar.OnBackClicked += backButton;

            var titleLabel = new Label
            {
                Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_installmentPayments"),
                Style = AppResource<Style>("Headline1"),
                TextColor = AppResource<Color>("Purple")
            };

            var descriptionLabel = new Label
            {
                Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_installmentPayments_Description"),
                Style = AppResource<Style>("BodyBig"),
                TextColor = AppResource<Color>("Gray")
            };

            var separator = new BoxView();

            var noBillsIcon = new IconSVG
            {
                HeightRequest = 110,
                WidthRequest = 90
            };
            noBillsIcon.SetValue(IconSVG.ResourceIdProperty, "documentoOk.svg");

            var noBillsLabel = new Label
            {
                Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_installmentPayments_NoBillsTitle"),
                Style = AppResource<Style>("Headline2"),
                TextColor = AppResource<Color>("Purple"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            stackNothingBill = new StackLayout
            {
                Spacing = 30,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = false
            };
            stackNothingBill.Children.Add(noBillsIcon);
            stackNothingBill.Children.Add(noBillsLabel);

            var selectBillLabel = new Label
            {
                Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_installmentPayments_SelectBillTitle"),
                Style = AppResource<Style>("Headline2"),
                TextColor = AppResource<Color>("Purple")
            };

            listBills = new StackLayout();
            listBills.SetBinding(BindableLayout.ItemsSourceProperty, "list");
            BindableLayout.SetItemTemplate(listBills, CreateInstallmentItemTemplate());

            stackListBill = new StackLayout();
            stackListBill.Children.Add(selectBillLabel);
            stackListBill.Children.Add(listBills);

            var contentStack = new StackLayout { Spacing = 20 };
            contentStack.Children.Add(titleLabel);
            contentStack.Children.Add(descriptionLabel);
            contentStack.Children.Add(separator);
            contentStack.Children.Add(stackNothingBill);
            contentStack.Children.Add(stackListBill);

            var scroll = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = contentStack
            };

            var mainStack = new StackLayout
            {
                Padding = new Thickness(20, 50),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 20
            };
            mainStack.Children.Add(topBar);
            mainStack.Children.Add(scroll);

            var outerStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            outerStack.Children.Add(mainStack);

            var contentGrid = new Grid();
            contentGrid.Children.Add(outerStack);

            var popupIcon = new IconSVG();
            popupIcon.SetValue(IconSVG.ResourceIdProperty, "security-user.svg");

            var popupTitleLabel = new Label
            {
                Text = Translate("Lbl_Profile_Settings_ChangeUsernameSecondStep_PopUpTitle"),
                Style = AppResource<Style>("Headline3"),
                TextColor = AppResource<Color>("Purple"),
                HorizontalOptions = LayoutOptions.Center
            };

            var popupDescriptionLabel = new Label
            {
                Text = Translate("Lbl_Profile_Settings_ChangeUsernameSecondStep_DescriptionPopUp"),
                Style = AppResource<Style>("BodySmall"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = AppResource<Color>("Purple")
            };

            ContinuePopUpButton = new Button
            {
                Text = Translate("Lbl_Profile_Settings_ChangeUsername_Button"),
                Style = AppResource<Style>("GradientButton"),
                IsEnabled = true,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            ContinuePopUpButton.Clicked += GoToPinPage;

            var popupStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 20,
                Padding = new Thickness(0, 30)
            };
            popupStack.Children.Add(popupIcon);
            popupStack.Children.Add(popupTitleLabel);
            popupStack.Children.Add(popupDescriptionLabel);
            popupStack.Children.Add(ContinuePopUpButton);

            FramePopUpDigitalSignature = new CustomFrame
            {
                HasShadow = true,
                VerticalOptions = LayoutOptions.EndAndExpand,
                TranslationY = 1000,
                Content = popupStack
            };
            Grid.SetRow(FramePopUpDigitalSignature, 0);
            FramePopUpDigitalSignature.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(30, 30, 0, 0));
            var swipeDown = new SwipeGestureRecognizer { Direction = SwipeDirection.Down };
            swipeDown.Swiped += HidePopupDigitalSignature;
            FramePopUpDigitalSignature.GestureRecognizers.Add(swipeDown);

            OverlayDigitalSignature = new ContentView
            {
                IsVisible = false,
                BackgroundColor = Color.FromRgba(128, 128, 128, 192),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = FramePopUpDigitalSignature
            };
            Grid.SetRow(OverlayDigitalSignature, 0);
            var overlayTap = new TapGestureRecognizer();
            overlayTap.Tapped += HidePopupDigitalSignature;
            OverlayDigitalSignature.GestureRecognizers.Add(overlayTap);

            var planCategoryLabel = new Label
            {
                Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_installmentPayments_PlaneCategory"),
                Style = AppResource<Style>("BodySmall"),
                TextColor = AppResource<Color>("Gray")
            };

            installmentTypeLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_installmentPayments_NumberInstallments"),
                Style = AppResource<Style>("BodySmall"),
                TextColor = AppResource<Color>("Gray")
            };

            var leftStack = new StackLayout { Orientation = StackOrientation.Vertical };
            leftStack.Children.Add(planCategoryLabel);
            leftStack.Children.Add(installmentTypeLabel);

            categoryLabel = new Label
            {
                Style = AppResource<Style>("labelSmall"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = AppResource<Color>("Purple")
            };

            installmentFreeLabel = new Label
            {
                Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_installmentPayments_Number"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = AppResource<Style>("labelSmall"),
                TextColor = AppResource<Color>("Purple")
            };

            minusButton = new IconSVG { IsEnabled = false, ColorSVG = AppResource<Color>("GrayLight") };
            minusButton.SetValue(IconSVG.ResourceIdProperty, "minus.svg");
            var minusTap = new TapGestureRecognizer();
            minusTap.Tapped += minus_Tapped;
            minusButton.GestureRecognizers.Add(minusTap);

            installmentBonusLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = AppResource<Style>("labelSmall"),
                TextColor = AppResource<Color>("Purple")
            };

            plusButton = new IconSVG();
            plusButton.SetValue(IconSVG.ResourceIdProperty, "plus.svg");
            var plusTap = new TapGestureRecognizer();
            plusTap.Tapped += plus_Tapped;
            plusButton.GestureRecognizers.Add(plusTap);

            stackBonus = new StackLayout
            {
                IsVisible = false,
                Spacing = 10,
                Orientation = StackOrientation.Horizontal
            };
            stackBonus.Children.Add(minusButton);
            stackBonus.Children.Add(installmentBonusLabel);
            stackBonus.Children.Add(plusButton);

            var rightStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            rightStack.Children.Add(categoryLabel);
            rightStack.Children.Add(installmentFreeLabel);
            rightStack.Children.Add(stackBonus);

            var detailsStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            detailsStack.Children.Add(leftStack);
            detailsStack.Children.Add(rightStack);

            continueButton = new Button
            {
                Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_installmentPayments_RequestInstallmentButton"),
                Style = AppResource<Style>("GradientButton"),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            continueButton.Clicked += continueButton_Clicked;

            var panelStack = new StackLayout
            {
                Spacing = 17,
                Padding = new Thickness(20, 20, 20, 40)
            };
            panelStack.Children.Add(detailsStack);
            panelStack.Children.Add(continueButton);

            var panelFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                BackgroundColor = AppResource<Color>("White"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = panelStack
            };

            var panelShade = new Shade();
            panelShade.SetValue(Shade.OffsetProperty, new Point(0, 2));
            panelShade.SetValue(Shade.BlurRadiusProperty, 12d);

            var panelShadows = new Shadows { Content = panelFrame };
            panelShadows.SetValue(Shadows.ShadesProperty, new[] { panelShade });

            stackNumberInstallments = new StackLayout
            {
                IsVisible = false,
                Spacing = 0
            };
            stackNumberInstallments.Children.Add(panelShadows);

            stackContinueButton = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Spacing = 0,
                Padding = new Thickness(0, 10, 0, 0)
            };
            stackContinueButton.Children.Add(stackNumberInstallments);

            var rootGrid = new Grid();
            rootGrid.Children.Add(contentGrid);
            rootGrid.Children.Add(OverlayDigitalSignature);
            rootGrid.Children.Add(stackContinueButton);

            Content = rootGrid;
        }

        private static string Translate(string key)
        {
            // ProvideValue is given no service provider.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static T AppResource<T>(string key)
        {
            // Throws if the key isn't in the application resources.
            return (T)Application.Current.Resources[key];
        }
    }
}
