/*
 * Builds the self-reading second-step page entirely in code: a main column with a numeric entry
 * and a disabled send button, plus three pop-ups (error, success and back-end failure). Each
 * pop-up is a frame inside a full-screen overlay, and all four views share one Grid cell, so later
 * children draw over earlier ones. The overlays start hidden and their frames start pushed below
 * the screen. Tapping an overlay, tapping a close icon or swiping a frame down calls the same hide
 * handler for that pop-up. Controls are kept in fields and registered in the page's name scope so
 * that the class's handlers can reach them by field or by name.
 */
using System;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages.SelfReadingPages
{
    public partial class SendSelfReadingSecondStepPage : BaseContentPage
    {
        private Entry entryValue;
        private Button sendButton;
        private ContentView OverlayError;
        private CustomFrame FramePopUpError;
        private Switch switchTurn;
        private Button SendButtonPopUp;
        private ContentView OverlaySuccess;
        private CustomFrame FramePopUpSuccess;
        private ContentView OverlayErrorSapKO;
        private CustomFrame FramePopUpErrorSapKO;
        private Button SendButtonPopUpSapKO;

        private void InitializeComponent()
        {
            // Main content
            var topBar = new TopBar
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            topBar.OnBackClicked += backButton;
            topBar.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            topBar.SetValue(TopBar.ViewBackProperty, true);
            topBar.SetValue(TopBar.ViewInfoProperty, false);
            topBar.SetValue(TopBar.ViewLabelProperty, false);

            var title = CreateLabel("Headline1", "Lbl_SupplyDetailPage_SendSelfReading_SendSelfReadingSecondStep_Title", "Purple");

            entryValue = new Entry
            {
                BackgroundColor = GetResource<Color>("Transparent"),
                CursorPosition = 0,
                Keyboard = Keyboard.Numeric,
                Text = "",
                MaxLength = 5
            };
            entryValue.TextChanged += entryValue_TextChanged;
            entryValue.TextColor = GetResource<Color>("Purple");

            var entryFrame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = GetResource<Color>("White"),
                BorderColor = GetResource<Color>("LightGray"),
                CornerRadius = 8,
                HasShadow = false,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = entryValue
            };

            var entryRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children = { entryFrame }
            };

            sendButton = new Button
            {
                Padding = new Thickness(20, 0),
                IsEnabled = false,
                Style = GetResource<Style>("GrayButton"),
                Text = TranslateExtension.GetValueFromKey("Lbl_SupplyDetailPage_SendSelfReading_SendSelfReadingSecondStep_SendButton"),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            sendButton.Clicked += SendButton_Clicked;

            var mainContent = new StackLayout
            {
                Padding = new Thickness(20, 50),
                Spacing = 40,
                Children = { topBar, title, entryRow, sendButton }
            };
            Grid.SetRow(mainContent, 0);

            // Error pop-up
            var errorTitle = CreateLabel("Headline3", "Lbl_SupplyDetailPage_SendSelfReading_SendSelfReadingSecondStep_PopUpError_Title", "Purple");
            errorTitle.HorizontalOptions = LayoutOptions.CenterAndExpand;

            var errorDescription = CreateLabel("BodySmall", "Lbl_SupplyDetailPage_SendSelfReading_SendSelfReadingSecondStep_PopUpError_Description", "Gray");
            errorDescription.HorizontalOptions = LayoutOptions.CenterAndExpand;
            errorDescription.HorizontalTextAlignment = TextAlignment.Center;

            var turnLabel = CreateLabel("labelBig", "Lbl_SupplyDetailPage_SendSelfReading_SendSelfReadingSecondStep_PopUpError_Turn", "Purple");
            turnLabel.VerticalOptions = LayoutOptions.CenterAndExpand;

            switchTurn = new Switch
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                OnColor = GetResource<Color>("Pink")
            };
            switchTurn.PropertyChanged += switchTurn_PropertyChanged;

            var cancelButton = new Button
            {
                Padding = new Thickness(20, 0),
                Style = GetResource<Style>("SecondaryButtonPurple"),
                Text = TranslateExtension.GetValueFromKey("Lbl_SupplyDetailPage_SendSelfReading_SendSelfReadingSecondStep_PopUpError_CancelButton"),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            cancelButton.Clicked += HidePopupError;
            FlexLayout.SetBasis(cancelButton, new FlexBasis(0.48f, true));

            SendButtonPopUp = new Button
            {
                Padding = new Thickness(20, 0),
                IsEnabled = false,
                Style = GetResource<Style>("GrayButton"),
                Text = TranslateExtension.GetValueFromKey("Lbl_SupplyDetailPage_SendSelfReading_SendSelfReadingSecondStep_PopUpError_SendButton"),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            SendButtonPopUp.Clicked += SendPopUpButton_Clicked;
            FlexLayout.SetBasis(SendButtonPopUp, new FlexBasis(0.48f, true));

            FramePopUpError = CreatePopUpFrame(HidePopupError);
            FramePopUpError.Content = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 20),
                Spacing = 10,
                Children =
                {
                    CreateCloseIcon(HidePopupError),
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Spacing = 30,
                        Children =
                        {
                            CreateIcon("home_supply_document_err.svg"),
                            errorTitle,
                            errorDescription,
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children = { turnLabel, switchTurn }
                            },
                            new FlexLayout
                            {
                                Direction = FlexDirection.Row,
                                JustifyContent = FlexJustify.SpaceAround,
                                Children = { cancelButton, SendButtonPopUp }
                            }
                        }
                    }
                }
            };

            OverlayError = CreateOverlay(HidePopupError);
            OverlayError.Content = FramePopUpError;

            // Success pop-up
            var successTitle = CreateLabel("Headline3", "Lbl_SupplyDetailPage_SendSelfReading_SendSelfReadingSecondStep_PopUpSuccess_Title", "Purple");
            successTitle.HorizontalOptions = LayoutOptions.CenterAndExpand;

            var successDescription = CreateLabel("BodySmall", "Lbl_SupplyDetailPage_SendSelfReading_SendSelfReadingSecondStep_PopUpSuccess_Description", "Gray");
            successDescription.HorizontalOptions = LayoutOptions.CenterAndExpand;

            var okButton = new Button
            {
                Padding = new Thickness(20, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = GetResource<Style>("PurpleButton"),
                Text = TranslateExtension.GetValueFromKey("Lbl_SupplyDetailPage_SendSelfReading_SendSelfReadingSecondStep_PopUpSuccess_OKButton"),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            okButton.Clicked += HidePopupSuccess;

            FramePopUpSuccess = CreatePopUpFrame(HidePopupSuccess);
            FramePopUpSuccess.Content = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 20),
                Spacing = 10,
                Children =
                {
                    CreateCloseIcon(HidePopupSuccess),
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Spacing = 20,
                        Children =
                        {
                            CreateIcon("Mail.svg"),
                            successTitle,
                            successDescription,
                            okButton
                        }
                    }
                }
            };

            OverlaySuccess = CreateOverlay(HidePopupSuccess);
            OverlaySuccess.Content = FramePopUpSuccess;

            // Back-end failure pop-up
            var sapKOTitle = CreateLabel("Headline3", "Lbl_SupplyDetailPage_SendSelfReading_SendSelfReadingSecondStep_PopUpErrorSapKO_Title", "Purple");
            sapKOTitle.HorizontalOptions = LayoutOptions.CenterAndExpand;

            var sapKODescription = CreateLabel("BodySmall", "Lbl_SupplyDetailPage_SendSelfReading_SendSelfReadingSecondStep_PopUpErrorSapKO_Description", "Gray");
            sapKODescription.HorizontalOptions = LayoutOptions.CenterAndExpand;
            sapKODescription.HorizontalTextAlignment = TextAlignment.Center;

            SendButtonPopUpSapKO = new Button
            {
                Padding = new Thickness(20, 0),
                Style = GetResource<Style>("PurpleButton"),
                Text = TranslateExtension.GetValueFromKey("Lbl_SupplyDetailPage_SendSelfReading_SendSelfReadingSecondStep_PopUpErrorSapKO_SendButton"),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            SendButtonPopUpSapKO.Clicked += HidePopupErrorSapKO;
            FlexLayout.SetBasis(SendButtonPopUpSapKO, new FlexBasis(0.48f, true));

            FramePopUpErrorSapKO = CreatePopUpFrame(HidePopupErrorSapKO);
            FramePopUpErrorSapKO.Content = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 20),
                Spacing = 10,
                Children =
                {
                    CreateCloseIcon(HidePopupErrorSapKO),
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Spacing = 30,
                        Children =
                        {
                            CreateIcon("error.svg"),
                            sapKOTitle,
                            sapKODescription,
                            new FlexLayout
                            {
                                Direction = FlexDirection.Row,
                                JustifyContent = FlexJustify.SpaceAround,
                                Children = { SendButtonPopUpSapKO }
                            }
                        }
                    }
                }
            };

            OverlayErrorSapKO = CreateOverlay(HidePopupErrorSapKO);
            OverlayErrorSapKO.Content = FramePopUpErrorSapKO;

            Content = new Grid
            {
                Children = { mainContent, OverlayError, OverlaySuccess, OverlayErrorSapKO }
            };

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            RegisterElementName(nameScope, nameof(entryValue), entryValue);
            RegisterElementName(nameScope, nameof(sendButton), sendButton);
            RegisterElementName(nameScope, nameof(OverlayError), OverlayError);
            RegisterElementName(nameScope, nameof(FramePopUpError), FramePopUpError);
            RegisterElementName(nameScope, nameof(switchTurn), switchTurn);
            RegisterElementName(nameScope, nameof(SendButtonPopUp), SendButtonPopUp);
            RegisterElementName(nameScope, nameof(OverlaySuccess), OverlaySuccess);
            RegisterElementName(nameScope, nameof(FramePopUpSuccess), FramePopUpSuccess);
            RegisterElementName(nameScope, nameof(OverlayErrorSapKO), OverlayErrorSapKO);
            RegisterElementName(nameScope, nameof(FramePopUpErrorSapKO), FramePopUpErrorSapKO);
            RegisterElementName(nameScope, nameof(SendButtonPopUpSapKO), SendButtonPopUpSapKO);
        }

        private static void RegisterElementName(INameScope nameScope, string name, Element element)
        {
            // StyleId is set only when it is still null, so a value assigned earlier is kept.
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
                element.StyleId = name;
        }

        private static T GetResource<T>(string key)
        {
            // A missing key makes the ResourceDictionary indexer throw, and a value of the wrong
            // type makes the cast throw.
            return (T)Application.Current.Resources[key];
        }

        private static Label CreateLabel(string styleKey, string textKey, string colorKey)
        {
            return new Label
            {
                Style = GetResource<Style>(styleKey),
                Text = TranslateExtension.GetValueFromKey(textKey),
                TextColor = GetResource<Color>(colorKey)
            };
        }

        private static IconSVG CreateIcon(string resourceId)
        {
            var icon = new IconSVG();
            icon.SetValue(IconSVG.ResourceIdProperty, resourceId);
            return icon;
        }

        private static IconSVG CreateCloseIcon(EventHandler onTapped)
        {
            var icon = new IconSVG
            {
                ColorSVG = GetResource<Color>("Gray"),
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            icon.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0, 10));
            icon.SetValue(IconSVG.ResourceIdProperty, "Exit.svg");
            var tap = new TapGestureRecognizer();
            tap.Tapped += onTapped;
            icon.GestureRecognizers.Add(tap);
            return icon;
        }

        private static CustomFrame CreatePopUpFrame(EventHandler<SwipedEventArgs> onSwiped)
        {
            // A TranslationY of 1000 moves the frame off-screen below its laid-out position, so it
            // stays out of view until TranslationY changes.
            var frame = new CustomFrame
            {
                TranslationY = 1000,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            frame.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(30, 30, 0, 0));
            var swipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Down };
            swipe.Swiped += onSwiped;
            frame.GestureRecognizers.Add(swipe);
            return frame;
        }

        private static ContentView CreateOverlay(EventHandler onTapped)
        {
            // In this ARGB hex value, the alpha byte C0 (192 of 255) makes the gray about 75%
            // opaque, dimming the page beneath.
            var overlay = new ContentView
            {
                BackgroundColor = Color.FromHex("#C0808080"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(overlay, 0);
            var tap = new TapGestureRecognizer();
            tap.Tapped += onTapped;
            overlay.GestureRecognizers.Add(tap);
            return overlay;
        }
    }
}
