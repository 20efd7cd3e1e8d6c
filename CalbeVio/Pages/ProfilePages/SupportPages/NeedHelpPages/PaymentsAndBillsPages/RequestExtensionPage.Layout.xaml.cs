/*
 * Builds the extension-request page in code: a title and description, a hidden "no bills" panel, a
 * bill list bound to "list", and a hidden signature popup and continue panel, which are stored in
 * fields for other code to show.
 */
using System.Collections.Generic;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using Sharpnado.Shades;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    public partial class RequestExtensionPage : BaseContentPage
    {
        /// <summary>
        /// These fields stay null until InitializeComponent assigns them at its end.
        /// </summary>
        private StackLayout stackNothingBill, stackListBill, listBills, stackContinueButton, stackNumberInstallments;
        private Label dateDLZ;
        private ContentView OverlayDigitalSignature;
        private CustomFrame FramePopUpDigitalSignature;
        private Button ContinuePopUpButton, continueButton;

        /// <summary>
        /// The overlay and continue panel are added to rootGrid after the content, so they draw on
        /// top of it.
        /// </summary>
        private void InitializeComponent()
        {
            var topBar = new TopBar();
            topBar.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            topBar.HorizontalOptions = LayoutOptions.FillAndExpand;
            topBar.SetValue(TopBar.ViewLabelProperty, false);
            topBar.SetValue(TopBar.ViewBackProperty, true);
            topBar.SetValue(TopBar.ViewInfoProperty, false);
            topBar.Margin = new Thickness(0);
            topBar.OnBackClicked += backButton;

            var titleLabel = new Label
            {
                Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestExtension"),
                Style = GetResource<Style>("Headline1"),
                TextColor = GetResource<Color>("Purple")
            };

            var descriptionLabel = new Label
            {
                Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestExtension_Description"),
                Style = GetResource<Style>("BodyBig"),
                TextColor = GetResource<Color>("Gray")
            };

            var descriptionSpacer = new BoxView { HeightRequest = 20 };

            var noBillsIcon = new IconSVG
            {
                HeightRequest = 110,
                WidthRequest = 90
            };
            noBillsIcon.SetValue(IconSVG.ResourceIdProperty, "documentoOk.svg");

            var noBillsSpacer = new BoxView { HeightRequest = 30 };

            var noBillsLabel = new Label
            {
                Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestExtension_NoBillsTitle"),
                Style = GetResource<Style>("Headline2"),
                TextColor = GetResource<Color>("Purple"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            var nothingBillStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                IsVisible = false
            };
            nothingBillStack.Children.Add(noBillsIcon);
            nothingBillStack.Children.Add(noBillsSpacer);
            nothingBillStack.Children.Add(noBillsLabel);

            var selectBillsLabel = new Label
            {
                Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestExtension_SelectBillsTitle"),
                Style = GetResource<Style>("Headline2"),
                TextColor = GetResource<Color>("Purple")
            };

            var billsList = new StackLayout();
            billsList.SetBinding(BindableLayout.ItemsSourceProperty, "list");

            var listBillStack = new StackLayout();

            var scrollContent = new StackLayout();
            var scrollView = new ScrollView { VerticalScrollBarVisibility = ScrollBarVisibility.Never };
            var mainStack = new StackLayout
            {
                Padding = new Thickness(20, 50),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 20
            };
            var pageStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            var contentGrid = new Grid();
            var rootGrid = new Grid();

            BindableLayout.SetItemTemplate(billsList, CreateBillTemplate());

            listBillStack.Children.Add(selectBillsLabel);
            listBillStack.Children.Add(billsList);

            scrollContent.Children.Add(titleLabel);
            scrollContent.Children.Add(descriptionLabel);
            scrollContent.Children.Add(descriptionSpacer);
            scrollContent.Children.Add(nothingBillStack);
            scrollContent.Children.Add(listBillStack);

            scrollView.Content = scrollContent;

            mainStack.Children.Add(topBar);
            mainStack.Children.Add(scrollView);
            pageStack.Children.Add(mainStack);
            contentGrid.Children.Add(pageStack);
            rootGrid.Children.Add(contentGrid);

            var overlay = new ContentView
            {
                IsVisible = false,
                BackgroundColor = Color.FromRgba(128, 128, 128, 192),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(overlay, 0);
            var overlayTap = new TapGestureRecognizer();
            overlayTap.Tapped += HidePopupDigitalSignature;
            overlay.GestureRecognizers.Add(overlayTap);

            var popUpFrame = new CustomFrame
            {
                HasShadow = true,
                VerticalOptions = LayoutOptions.EndAndExpand,
                TranslationY = 1000
            };
            Grid.SetRow(popUpFrame, 0);
            popUpFrame.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(30, 30, 0, 0));
            var popUpSwipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Down };
            popUpSwipe.Swiped += HidePopupDigitalSignature;
            popUpFrame.GestureRecognizers.Add(popUpSwipe);

            var popUpStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 20,
                Padding = new Thickness(0, 30)
            };

            var popUpIcon = new IconSVG();
            popUpIcon.SetValue(IconSVG.ResourceIdProperty, "security-user.svg");
            popUpStack.Children.Add(popUpIcon);

            var popUpTitle = new Label
            {
                Text = Translate("Lbl_Profile_Settings_ChangeUsernameSecondStep_PopUpTitle"),
                Style = GetResource<Style>("Headline3"),
                TextColor = GetResource<Color>("Purple"),
                HorizontalOptions = LayoutOptions.Center
            };
            popUpStack.Children.Add(popUpTitle);

            var popUpDescription = new Label
            {
                Text = Translate("Lbl_Profile_Settings_ChangeUsernameSecondStep_DescriptionPopUp"),
                Style = GetResource<Style>("BodySmall"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = GetResource<Color>("Purple")
            };
            popUpStack.Children.Add(popUpDescription);

            var popUpButton = new Button
            {
                Text = Translate("Lbl_Profile_Settings_ChangeUsername_Button"),
                Style = GetResource<Style>("GradientButton"),
                IsEnabled = true,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            popUpButton.Clicked += GoToPinPage;
            popUpStack.Children.Add(popUpButton);

            popUpFrame.Content = popUpStack;
            overlay.Content = popUpFrame;
            rootGrid.Children.Add(overlay);

            var continueStack = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Spacing = 20,
                Padding = new Thickness(20, 10, 20, 40)
            };

            var numberInstallmentsStack = new StackLayout
            {
                IsVisible = false,
                Spacing = 0
            };

            var shades = new ImmutableShadesExtension();
            shades.Items.Add(new Shade { Offset = new Point(0, 2), BlurRadius = 12 });
            var shadows = new Shadows();
            shadows.SetValue(Shadows.ShadesProperty, ((IMarkupExtension<IReadOnlyCollection<Shade>>)shades).ProvideValue(null));

            var installmentsFrame = new Frame
            {
                HasShadow = false,
                BackgroundColor = GetResource<Color>("White"),
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            shadows.Content = installmentsFrame;
            numberInstallmentsStack.Children.Add(shadows);
            continueStack.Children.Add(numberInstallmentsStack);

            var newDateStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var newDateLabel = new Label
            {
                Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestExtension_NewDate"),
                Style = GetResource<Style>("BodySmall"),
                TextColor = GetResource<Color>("Gray"),
                VerticalOptions = LayoutOptions.Center
            };
            newDateStack.Children.Add(newDateLabel);

            var newDateValue = new Label
            {
                Style = GetResource<Style>("labelSmall"),
                TextColor = GetResource<Color>("Purple"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            newDateStack.Children.Add(newDateValue);
            continueStack.Children.Add(newDateStack);

            var requestButton = new Button
            {
                Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestExtension_RequestExtensionButton"),
                Style = GetResource<Style>("GradientButton"),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            requestButton.Clicked += continueButton_Clicked;
            continueStack.Children.Add(requestButton);

            rootGrid.Children.Add(continueStack);

            stackNothingBill = nothingBillStack;
            stackListBill = listBillStack;
            listBills = billsList;
            OverlayDigitalSignature = overlay;
            FramePopUpDigitalSignature = popUpFrame;
            ContinuePopUpButton = popUpButton;
            stackContinueButton = continueStack;
            stackNumberInstallments = numberInstallmentsStack;
            dateDLZ = newDateValue;
            continueButton = requestButton;

            Content = rootGrid;
        }

        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static T GetResource<T>(string key)
        {
            // The cast fails if the resource holds another type.
            return (T)Application.Current.Resources[key];
        }
    }
}
