using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.OfferAndServicePages
{
    public partial class RequestInfo : BaseContentPage
    {
        private CustomPicker pickerAddresses;
        private CustomShortPicker pickerType;
        private StackLayout stackPickerArguments;
        private CustomShortPicker pickerArguments;
        private Editor MessageEditorView;
        private Button sendButton;
        private ContentView OverlayDigitalSignature;
        private CustomFrame FramePopUpDigitalSignature;
        private Button ContinuePopUpButton;

#if false
        public RequestInfo()
        {
            try
            {
                if (AccountManager.Account != null)
                {
                    BindingContext = new ExtendedContentPage(AppPages.ProfilePages_NeedHelp_OfferAndService_RequestInfo, enCalbeVioSections.LOGIN, AppActions.ACTION_CLOSE, Xamarin.Forms.Application.Current.MainPage, this);

                    InitializeComponent();
                    this.Padding = new Xamarin.Forms.Thickness(0, Device.RuntimePlatform == Device.iOS ? 10 : 1, 0, 0);
                    AccountManager.PopupDigitalSignature = false;

                    #region Binding
                    MessageEditorView.BindingContext = MessageEditorViewModel = new MessageEditorViewModel();
                    #endregion

                    sendButton.IsEnabled = false;

                    // Controllo se sono in integrazione
                    if (new RequestInfoManager().CheckToUpdateFromIntegration())
                    {
                        var DTO = new RequestInfoManager().GetIntegrationData();

                        pickerType.SelectedIndex = DTO.SupportValue;
                        pickerArguments.SelectedIndex = DTO.SupportArgumentValue;

                        MessageEditorView.Text = DTO.Message;
                        stackPickerArguments.IsVisible = true;
                    }
                }
                else
                {
                    NavigationManager.Instance.PopUntilToZeroRestart(false);
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Alert(ex.Message);
            }
        }

#endif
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

            var contentStack = new StackLayout { Spacing = 35 };

            contentStack.Children.Add(new Label
            {
                Text = TranslateText("Lbl_Profilo_Support_NeedHelp_OfferAndService_Option3"),
                Style = GetResource<Style>("Headline1"),
                TextColor = GetResource<Color>("Purple")
            });

            contentStack.Children.Add(new Label
            {
                Text = TranslateText("Lbl_Profilo_Support_NeedHelp_OfferAndService_RequestInfo_Description"),
                Style = GetResource<Style>("BodyBig"),
                TextColor = GetResource<Color>("Gray")
            });

            #region Address
            var addressStack = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 5 };
            addressStack.Children.Add(new Label
            {
                Text = TranslateText("Lbl_Profilo_Support_NeedHelp_OfferAndService_RequestInfo_AddressSupply"),
                Style = GetResource<Style>("labelBig"),
                TextColor = GetResource<Color>("Gray")
            });

            var addressFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = 8,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HeightRequest = 50,
                BackgroundColor = GetResource<Color>("White"),
                BorderColor = GetResource<Color>("GrayLight")
            };

            var addressRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 3)
            };

            pickerAddresses = new CustomPicker
            {
                PlaceHolderText = TranslateText("Lbl_PHPickerAddress"),
                PlaceHolderColorText = GetResource<Color>("Gray"),
                ItemDisplayBinding = new Binding("."),
                TextColor = GetResource<Color>("Purple"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            addressRow.Children.Add(pickerAddresses);
            addressRow.Children.Add(ChevronIcon(AddressPickerFocus));

            addressFrame.Content = addressRow;
            addressStack.Children.Add(addressFrame);
            contentStack.Children.Add(addressStack);
            #endregion

            #region Type
            var typeStack = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 5 };
            typeStack.Children.Add(new Label
            {
                Text = TranslateText("Lbl_Profilo_Support_NeedHelp_OfferAndService_RequestInfo_TypeInfo"),
                Style = GetResource<Style>("labelBig"),
                TextColor = GetResource<Color>("Gray")
            });

            var typeFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = 8,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = GetResource<Color>("White"),
                HeightRequest = 50,
                BorderColor = GetResource<Color>("GrayLight")
            };

            var typeRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 3)
            };

            pickerType = new CustomShortPicker
            {
                PlaceHolderText = TranslateText("Lbl_PHPickerType"),
                ItemDisplayBinding = new Binding("SupportValue"),
                HeightRequest = 50,
                PlaceHolderColorText = GetResource<Color>("Gray"),
                TextColor = GetResource<Color>("Purple"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            pickerType.SelectedIndexChanged += pickerType_SelectedIndexChanged;
            typeRow.Children.Add(pickerType);
            typeRow.Children.Add(ChevronIcon(TypePickerFocus));

            typeFrame.Content = typeRow;
            typeStack.Children.Add(typeFrame);
            contentStack.Children.Add(typeStack);
            #endregion

            #region Arguments
            stackPickerArguments = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 5, IsVisible = false };
            stackPickerArguments.Children.Add(new Label
            {
                Text = TranslateText("Lbl_Profilo_Support_NeedHelp_OfferAndService_RequestInfo_Arguments"),
                Style = GetResource<Style>("labelBig"),
                TextColor = GetResource<Color>("Gray")
            });

            var argumentsFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = 8,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HeightRequest = 50,
                BackgroundColor = GetResource<Color>("White"),
                BorderColor = GetResource<Color>("GrayLight")
            };

            var argumentsRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 3)
            };

            pickerArguments = new CustomShortPicker
            {
                ItemDisplayBinding = new Binding("SupportValue"),
                HeightRequest = 50,
                PlaceHolderText = TranslateText("Lbl_PHPickerArguments"),
                TextColor = GetResource<Color>("Purple"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            argumentsRow.Children.Add(pickerArguments);
            argumentsRow.Children.Add(ChevronIcon(ArgumentsPickerFocus));

            argumentsFrame.Content = argumentsRow;
            stackPickerArguments.Children.Add(argumentsFrame);
            contentStack.Children.Add(stackPickerArguments);
            #endregion

            #region Message
            var messageStack = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 5 };
            messageStack.Children.Add(new Label
            {
                Text = TranslateText("Lbl_Profilo_Support_NeedHelp_OfferAndService_RequestInfo_Mess"),
                Style = GetResource<Style>("labelBig"),
                TextColor = GetResource<Color>("Gray")
            });

            var messageFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = 8,
                Padding = new Thickness(5),
                BackgroundColor = GetResource<Color>("White"),
                BorderColor = GetResource<Color>("GrayLight")
            };

            MessageEditorView = new Editor
            {
                MaxLength = 255,
                BackgroundColor = GetResource<Color>("White"),
                HeightRequest = 140
            };
            MessageEditorView.TextColor = GetResource<Color>("Purple");

            messageFrame.Content = MessageEditorView;
            messageStack.Children.Add(messageFrame);
            contentStack.Children.Add(messageStack);
            #endregion

            sendButton = new Button
            {
                Text = TranslateText("Lbl_Profilo_Support_NeedHelp_OfferAndService_RequestInfo_SendButton"),
                Style = GetResource<Style>("GrayButton"),
                IsEnabled = false
            };
            sendButton.Clicked += sendButton_Tapped;
            MessageEditorView.PropertyChanged += EnableSendButton;
            sendButton.VerticalOptions = LayoutOptions.EndAndExpand;
            contentStack.Children.Add(sendButton);

            var scroll = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = contentStack
            };

            var mainStack = new StackLayout
            {
                Padding = new Thickness(20, 50),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 35
            };
            Grid.SetRow(mainStack, 0);
            mainStack.Children.Add(topBar);
            mainStack.Children.Add(scroll);

            #region PopUp digital signature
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

            FramePopUpDigitalSignature = new CustomFrame();
            Grid.SetRow(FramePopUpDigitalSignature, 0);
            FramePopUpDigitalSignature.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(30, 30, 0, 0));
            FramePopUpDigitalSignature.HasShadow = true;
            FramePopUpDigitalSignature.VerticalOptions = LayoutOptions.EndAndExpand;
            FramePopUpDigitalSignature.TranslationY = 1000;
            var popUpSwipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Down };
            popUpSwipe.Swiped += HidePopupDigitalSignature;
            FramePopUpDigitalSignature.GestureRecognizers.Add(popUpSwipe);

            var popUpStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 20,
                Padding = new Thickness(0, 30)
            };

            var securityIcon = new IconSVG();
            securityIcon.SetValue(IconSVG.ResourceIdProperty, "security-user.svg");
            popUpStack.Children.Add(securityIcon);

            popUpStack.Children.Add(new Label
            {
                Text = TranslateText("Lbl_Profile_Settings_ChangeUsernameSecondStep_PopUpTitle"),
                Style = GetResource<Style>("Headline3"),
                TextColor = GetResource<Color>("Purple"),
                HorizontalOptions = LayoutOptions.Center
            });

            popUpStack.Children.Add(new Label
            {
                Text = TranslateText("Lbl_Profile_Settings_ChangeUsernameSecondStep_DescriptionPopUp"),
                Style = GetResource<Style>("BodySmall"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = GetResource<Color>("Purple")
            });

            ContinuePopUpButton = new Button
            {
                Text = TranslateText("Lbl_Profile_Settings_ChangeUsername_Button"),
                Style = GetResource<Style>("GradientButton"),
                IsEnabled = true,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            ContinuePopUpButton.Clicked += GoToPinPage;
            popUpStack.Children.Add(ContinuePopUpButton);

            FramePopUpDigitalSignature.Content = popUpStack;
            OverlayDigitalSignature.Content = FramePopUpDigitalSignature;
            #endregion

            var grid = new Grid();
            grid.Children.Add(mainStack);
            grid.Children.Add(OverlayDigitalSignature);

            Content = grid;
        }

        IconSVG ChevronIcon(EventHandler tapped)
        {
            var icon = new IconSVG();
            icon.SetValue(IconSVG.ResourceIdProperty, "ChevronDown.svg");
            icon.HeightRequest = 15;
            icon.WidthRequest = 15;
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            icon.GestureRecognizers.Add(tap);
            return icon;
        }

        string TranslateText(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        static T GetResource<T>(string key)
        {
            return (T)Xamarin.Forms.Application.Current.Resources[key];
        }

#if false
        public bool sendChecked = false;
        protected override bool OnBackButtonPressed()
        {
            if (FramePopUpDigitalSignature.TranslationY <= 0)
            {
                Hide_FramePopUpDigitalSignature(); return true;
            }
            return base.OnBackButtonPressed();
        }

        MessageEditorViewModel MessageEditorViewModel { get; set; }
        public void sendButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                ShowLoading(this.View);
                string supportValue = pickerType.Items[pickerType.SelectedIndex];
                RequestInfoToSend rInfoToSend = new RequestInfoToSend
                {
                    Message = MessageEditorView.Text,
                    Requestsupport = new RequestSupport()
                };

                rInfoToSend.Requestsupport.SupportValue = supportValue;
                if (pickerType.SelectedIndex == 1)
                {
                    supportValue = pickerArguments.Items[pickerArguments.SelectedIndex];
                    rInfoToSend.Requestsupport.SupportValue += "_" + supportValue;
                }

                AccountManager.PopupDigitalSignature = true;
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                    DismissLoading();
                sendChecked = false;
                Task.Run(async () =>
                {
                    if (!this.sendChecked)
                    {
                        await Task.Delay(5000);
                        this.sendChecked = true;
                        Task.Run(async () =>
                        {
                            await Task.Delay(250);
                            this.sendChecked = false;
                        });
                    }
                    else
                    {
                        this.sendChecked = false;
                        AccountManager.PopupDigitalSignature = false;
                    }

                });

                if (NetworkManager.IsConnected)
                {
                    ServicesManager.sendRequestInfo(rInfoToSend);
                }
            }
            catch(Exception ex)
            {

            }
        }

        public void pickerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (pickerType.SelectedIndex == 1)
            {
                stackPickerArguments.IsVisible = true;
                MessageEditorViewModel.Hint = "Lbl_Profilo_Support_NeedHelp_OfferAndService_RequestsInfoForm_WriteHereYourRequest";
            }
            else
            {
                pickerArguments.SelectedIndex = -1;
                stackPickerArguments.IsVisible = false;
                MessageEditorViewModel.Hint = "Lbl_Profilo_Support_NeedHelp_OfferAndService_RequestsInfoForm_HintText";
            }
        }

        public void OnPickerAddressesSelectionChanged(object sender, object e)
        {
        }

        void TypePickerFocus(object sender, EventArgs e)
        {
            pickerType.Focus();
        }

        void ArgumentsPickerFocus(object sender, EventArgs e)
        {
            pickerArguments.Focus();
        }

        void AddressPickerFocus(object sender, EventArgs e)
        {
            pickerAddresses.Focus();
        }

        private void backButton(object sender, EventArgs e)
        {
            NavigationManager.Instance.PopPrevious();
        }

        void EnableSendButton(object sender, object e)
        {
            sendButton.IsEnabled = !string.IsNullOrEmpty(this.MessageEditorView.Text);
        }

        void Hide_FramePopUpDigitalSignature()
        {
            FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);

            OverlayDigitalSignature.FadeTo(0, 500);

            AccountManager.PopupDigitalSignature = false;
        }

        public void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            Hide_FramePopUpDigitalSignature();
        }

        public void HidePopupDigitalSignature(object sender, SwipedEventArgs e)
        {
            FramePopUpDigitalSignature.TranslateTo(0, 500, 500);
            OverlayDigitalSignature.FadeTo(0, 500);

            AccountManager.PopupDigitalSignature = false;
        }

        async void GoToPinPage(object sender, EventArgs e)
        {
        }

        public async Task<bool> GenerateKey()
        {
            ShowLoading(this.View);
            bool process = false;
            String key_temp = await ServicesManager.generaChiaveEntrsutura();

            if (key_temp != "")
            {
                KeyAccessManager.setChiave(key_temp);
                process = true;
            }
            DismissLoading();
            return process;
        }
#endif
    }
}
