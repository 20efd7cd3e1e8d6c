namespace CalbeVio.Pages.LoginPages
{
    using CalbeVio.Controls;
    using CalbeVio.Helpers;
    using CalbeVio.Models;
    using CalbeVio.ViewModels;
    using System;
    using Xamarin.Forms;

    public partial class CheckOtpPage : BaseContentPage
    {
        public CheckOtpPage()
        {
            this.InitializeComponent();
        }

        #region Layout
        private Label descriptionLabel;
        private PinEntryTemplate pinGroup;
        private ContentView OverlaySentMess;
        private CustomFrame FramePopUpSentMess;
        private Label popUpSentMessDescriptionLabel;
        private ContentView OverlayOTPError;
        private CustomFrame FramePopUpOTPError;
        private Label popUpOTPErrorTitle;
        private Label popUpOTPErrorDescription;
        private ContentView InfoOverlay;
        private CustomFrame FramePopUp;
        private HelpPopupTemplate HelpPopupTemplate;
        private AlertPopupTemplate AlertPopupTemplate;

        private void InitializeComponent()
        {
            var overlayColor = Color.FromHex("#C0808080");

            // Main content
            var topBar = new TopBar
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            topBar.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            topBar.SetValue(TopBar.ViewLabelProperty, false);
            topBar.SetValue(TopBar.ViewBackProperty, true);
            topBar.SetValue(TopBar.ViewInfoProperty, false);
            topBar.SetValue(TopBar.TitleProperty, "");
            topBar.OnBackClicked += backButton;

            var titleLabel = new Label
            {
                Text = Translate("Lbl_RecoveryUsername_OTPRecoveryUsername_Title"),
                Style = FromResources<Style>("Headline1"),
                TextColor = FromResources<Color>("Purple")
            };

            descriptionLabel = new Label
            {
                Style = FromResources<Style>("BodySmall"),
                TextColor = FromResources<Color>("LightGray")
            };

            var resendTap = new TapGestureRecognizer();
            resendTap.Tapped += ResendButton_Clicked;
            var resendSpan = new Span
            {
                Text = Translate("Lbl_Profile_Settings_ChangeUsernameOTP_ButtonResend"),
                TextColor = FromResources<Color>("Pink"),
                FontAttributes = FontAttributes.Bold
            };
            resendSpan.GestureRecognizers.Add(resendTap);

            var resendLabel = new Label
            {
                Style = FromResources<Style>("BodySmall"),
                TextColor = FromResources<Color>("LightGray"),
                VerticalTextAlignment = TextAlignment.Center,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = Translate("Lbl_Profile_Settings_ChangeUsernameOTP_SMSNotRecevied") },
                        new Span { Text = " " },
                        resendSpan
                    }
                }
            };
            resendLabel.SetBinding(VisualElement.IsVisibleProperty, "IsResendOtpLabelVisible");

            var countdownSpan = new Span
            {
                TextColor = FromResources<Color>("Pink")
            };
            countdownSpan.SetBinding(Span.TextProperty, "ResendOtpLabelText");

            var countdownLabel = new Label
            {
                Style = FromResources<Style>("BodySmall"),
                TextColor = FromResources<Color>("LightGray"),
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = Translate("Lbl_Profile_Settings_ChangeUsernameOTP_AskAnotherOne") },
                        new Span { Text = " " },
                        countdownSpan
                    }
                }
            };
            countdownLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsResendOtpLabelVisible",
                converter: FromResources<IValueConverter>("inverseBoolConverter"),
                converterParameter: "True"));

            var resendRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { resendLabel, countdownLabel }
            };

            var descriptionStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Margin = new Thickness(0, 20, 0, 0),
                Children = { descriptionLabel, resendRow }
            };

            pinGroup = new PinEntryTemplate();
            pinGroup.SetValue(PinEntryTemplate.NumberOfCellsProperty, 4);
            pinGroup.OnTextChangedHandler += pinGroup_OnTextChangedHandler;

            var continueTrigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsContinueButtonEnabled", BindingMode.TwoWay),
                Value = "True"
            };
            continueTrigger.Setters.Add(new Setter
            {
                Property = VisualElement.StyleProperty,
                Value = FromResources<Style>("GradientButton")
            });

            var confirmButton = new Button
            {
                Text = Translate("Lbl_Profile_Settings_ChangeUsername_Button"),
                Style = FromResources<Style>("GrayButton"),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            confirmButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsContinueButtonEnabled", BindingMode.TwoWay));
            confirmButton.Clicked += confirmButton_Tapped;
            confirmButton.Triggers.Add(continueTrigger);

            var mainLayout = new StackLayout
            {
                Padding = new Thickness(20, 50),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    topBar,
                    new BoxView { HeightRequest = 30 },
                    titleLabel,
                    descriptionStack,
                    new BoxView { HeightRequest = 40 },
                    pinGroup,
                    confirmButton
                }
            };
            Grid.SetRow(mainLayout, 0);

            // Sent message popup
            var sentMessSwipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Down };
            sentMessSwipe.Swiped += HidePopupSentMess;

            popUpSentMessDescriptionLabel = new Label
            {
                Text = Translate("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description"),
                Style = FromResources<Style>("BodySmall"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = FromResources<Color>("Purple")
            };

            FramePopUpSentMess = new CustomFrame
            {
                HasShadow = true,
                VerticalOptions = LayoutOptions.EndAndExpand,
                TranslationY = 1000,
                Content = new StackLayout
                {
                    Spacing = 10,
                    Padding = new Thickness(0, 10, 0, 20),
                    Children =
                    {
                        CreateCloseIcon(HidePopupSentMess),
                        CreateCenteredIcon("Mail.svg"),
                        new Label
                        {
                            Text = Translate("Lbl_Offer_OfferOTPPage_PopUpSentMess_Title"),
                            Style = FromResources<Style>("Headline3"),
                            TextColor = FromResources<Color>("Purple"),
                            HorizontalOptions = LayoutOptions.Center
                        },
                        popUpSentMessDescriptionLabel
                    }
                }
            };
            Grid.SetRow(FramePopUpSentMess, 0);
            FramePopUpSentMess.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(30, 30, 0, 0));
            FramePopUpSentMess.GestureRecognizers.Add(sentMessSwipe);

            var sentMessTap = new TapGestureRecognizer();
            sentMessTap.Tapped += HidePopupSentMess;

            OverlaySentMess = new ContentView
            {
                IsVisible = false,
                BackgroundColor = overlayColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = FramePopUpSentMess
            };
            Grid.SetRow(OverlaySentMess, 0);
            OverlaySentMess.GestureRecognizers.Add(sentMessTap);

            // OTP error popup
            var otpErrorSwipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Down };
            otpErrorSwipe.Swiped += HidePopupOTPError;

            popUpOTPErrorTitle = new Label
            {
                Text = Translate("Lbl_Offer_OfferOTPPage_PopUpOTPError_Title"),
                Style = FromResources<Style>("Headline3"),
                TextColor = FromResources<Color>("Purple"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };

            popUpOTPErrorDescription = new Label
            {
                Text = Translate("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description"),
                Style = FromResources<Style>("BodySmall"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = FromResources<Color>("Purple")
            };

            var tryAgainButton = new Button
            {
                Text = Translate("Lbl_Offer_OfferOTPPage_PopUpOTPError_TryAgaingButton"),
                Style = FromResources<Style>("PurpleButton"),
                VerticalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(20, 0)
            };
            tryAgainButton.Clicked += HidePopupOTPError;

            FramePopUpOTPError = new CustomFrame
            {
                HasShadow = true,
                VerticalOptions = LayoutOptions.EndAndExpand,
                TranslationY = 1000,
                Content = new StackLayout
                {
                    Spacing = 20,
                    Padding = new Thickness(0, 10, 0, 20),
                    Children =
                    {
                        CreateCloseIcon(HidePopupOTPError),
                        CreateCenteredIcon("error.svg"),
                        popUpOTPErrorTitle,
                        popUpOTPErrorDescription,
                        tryAgainButton
                    }
                }
            };
            Grid.SetRow(FramePopUpOTPError, 0);
            FramePopUpOTPError.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(30, 30, 0, 0));
            FramePopUpOTPError.GestureRecognizers.Add(otpErrorSwipe);

            var otpErrorTap = new TapGestureRecognizer();
            otpErrorTap.Tapped += HidePopupOTPError;

            OverlayOTPError = new ContentView
            {
                IsVisible = false,
                BackgroundColor = overlayColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = FramePopUpOTPError
            };
            Grid.SetRow(OverlayOTPError, 0);
            OverlayOTPError.GestureRecognizers.Add(otpErrorTap);

            // No internet popup
            HelpPopupTemplate = new HelpPopupTemplate
            {
                IsVisible = false
            };

            AlertPopupTemplate = new AlertPopupTemplate
            {
                IsVisible = false,
                Origin = "CheckOtpPage",
                TitleText = Translate("Lbl_Alert_Login_No_Connection"),
                IsVisibleTitle = true,
                IsVisibleSubTitle = false,
                Icon = "alert.svg",
                IsVisibleIcon = true,
                ButtonName = Translate("Lbl_RecoveryUsernamePage_Ok"),
                IsVisibleButton = true
            };
            AlertPopupTemplate.SetBinding(AlertPopupTemplate.ParentCheckOtpPageProperty, new Binding(".",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CheckOtpPage))));

            var infoSwipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Down };
            infoSwipe.Swiped += HideNoInternetPopup;

            FramePopUp = new CustomFrame
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                TranslationY = 2000,
                Content = new StackLayout
                {
                    Children =
                    {
                        CreateCloseIcon(HideNoInternetPopup),
                        HelpPopupTemplate,
                        AlertPopupTemplate
                    }
                }
            };
            FramePopUp.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(30, 30, 0, 0));
            FramePopUp.GestureRecognizers.Add(infoSwipe);

            var infoTap = new TapGestureRecognizer();
            infoTap.Tapped += HideNoInternetPopup;

            InfoOverlay = new ContentView
            {
                IsVisible = false,
                BackgroundColor = overlayColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = FramePopUp
            };
            Grid.SetRow(InfoOverlay, 0);
            InfoOverlay.GestureRecognizers.Add(infoTap);

            Content = new Grid
            {
                Children = { mainLayout, OverlaySentMess, OverlayOTPError, InfoOverlay }
            };
        }

        private IconSVG CreateCloseIcon(EventHandler tapped)
        {
            var icon = new IconSVG
            {
                ColorSVG = FromResources<Color>("Gray"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 18
            };
            icon.SetValue(IconSVG.ResourceIdProperty, "Exit.svg");
            icon.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0, 10));

            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            icon.GestureRecognizers.Add(tap);
            return icon;
        }

        private static IconSVG CreateCenteredIcon(string resourceId)
        {
            var icon = new IconSVG
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            icon.SetValue(IconSVG.ResourceIdProperty, resourceId);
            return icon;
        }

        private static string Translate(string key)
        {
            return (string)((Xamarin.Forms.Xaml.IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static T FromResources<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }
        #endregion
#if false

        private void backButton(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
        private void pinGroup_OnTextChangedHandler(object sender, string newtext, int position)
        {
            this.pinGroup.BorderColor = Color.FromHex("#75B1CD");
            LiveOTPText = newtext;
            ValidCheckLiveOtp(newtext);
            something = false;
        }

        #region "confirmed button tapped"
        private async void confirmButton_Tapped(object sender, EventArgs e)
        {
            if (lockPasscode)
                return;
            lockPasscode = true;

            try
            {
                
                pinGroup.Unfocus();
                OTPPage.Instance.SetCurrentInput(pinGroup.Text);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    #region Analytic
                    UserDialogs.Instance.ShowLoading();
                    var attributes = new System.Collections.Generic.Dictionary<string, string>
                    {
                        {AnalyticsUtility.CommonParamName.Username, UserHelper.Username ?? string.Empty },
                        {AnalyticsUtility.CommonParamName.CreatedDate, AnalyticsHelper.GetCurrentVietnamTimeString() },
                        {AnalyticsUtility.CommonParamName.TriggerType, AnalyticsUtility.TriggerType.Manual },
                        {AnalyticsUtility.CommonParamName.IPModel, AnalyticsHelper.GetIPModel() }
                    };
                    AnalyticsUtility.TrackEvent(AnalyticsUtility.Track_EventName.RVA_Trigger_ChangeUsernameConfirm, attributes);
                    #endregion analytic
                    await OTPPage.CurrentPage.ConfirmUpdate("");
                    pinGroup.IsEnabled = true;
                    lockPasscode = false;

                    UserDialogs.Instance.HideLoading();
                });
            }
            catch (Exception f)
            {
            }
        }
        #endregion

        /// <summary>
        /// This Event arises when the user is trying to get back/ close the App
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        #region "Resend"
        private async void ResendButton_Clicked(object sender, EventArgs e)
        {
            this.IsResendOtpLabelVisible = false;
            
            if (isReplaySendOTP == false)
            {
                if (countResend < 3)
                {
                    #region Analytic
                    UserDialogs.Instance.ShowLoading();
                    var attributes = new System.Collections.Generic.Dictionary<string, string>
                    {
                        {AnalyticsUtility.CommonParamName.Username, UserHelper.Username ?? string.Empty },
                        {AnalyticsUtility.CommonParamName.CreatedDate, AnalyticsHelper.GetCurrentVietnamTimeString() },
                        {AnalyticsUtility.CommonParamName.TriggerType, AnalyticsUtility.TriggerType.Manual },
                        {AnalyticsUtility.CommonParamName.IPModel, AnalyticsHelper.GetIPModel() }
                    };
                    AnalyticsUtility.TrackEvent(AnalyticsUtility.Track_EventName.RVA_Trigger_ChangeUsername_SendOTPClick, attributes);
                    #endregion analytic
                    await OTPPage.Instance.IsResend(nextPage);
                    countResend++;
                    genNewID();
                    isReplaySendOTP = true;

                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    #region Analytic
                    UserDialogs.Instance.ShowLoading();
                    var attributes = new System.Collections.Generic.Dictionary<string, string>
                    {
                        {AnalyticsUtility.CommonParamName.Username, UserHelper.Username ?? string.Empty },
                        {AnalyticsUtility.CommonParamName.CreatedDate, AnalyticsHelper.GetCurrentVietnamTimeString() },
                        {AnalyticsUtility.CommonParamName.TriggerType, AnalyticsUtility.TriggerType.Manual },
                        {AnalyticsUtility.CommonParamName.IPModel, AnalyticsHelper.GetIPModel() }
                    };
                    AnalyticsUtility.TrackEvent(AnalyticsUtility.Track_EventName.RVA_Trigger_ChangeUsername_SendOTPClick, attributes);
                    #endregion analytic
                    await OTPPage.Instance.IsResend(nextPage);
                    isRun_LimitOtpMess(true);
                    pinGroup.IsEnabled = true;
                    IsResendOtpLabelVisible = true;

                    UserDialogs.Instance.HideLoading();
                }
            }
            else
            {
                countSpamOtp++;
                if (countSpamOtp > 2)
                {
                    await Method.ShowDialog.ShowDialogAsyncWithCloseTime("Bạn đã lặp lại gửi OTP quá nhiều, hãy đăng nhập vào dịch vụ tin nhắn cơ bản trong vài ngày tới. Trân trọng cảm ơn", "Thông báo", "Đóng");
                    popUpInfo();
                    UICheckResendOtp();
                    
                }
                else
                {
                    await Method.ShowDialog.ShowDialogAsyncWithCloseTime("Mã xác nhận vẫn còn giá trị trong vài phút tới. Bạn vui lòng kiểm tra tin nhắn.", "Thông báo", "Đóng");
                }
            }

        }
        #endregion

        #region CountDown OTP
        private async void isRun_LimitOtpMess(bool IsStart)
        {
            try
            {
                if ((IsStart || currentCountDown == maxCountDown))
                {
                    if (timerMessage == null)
                    {
                        currentCountDown = 0;
                        this.IsResendOtpLabelVisible = false;
                        isReplaySendOTP = true;
                        // Instantiates the timer 
                        timerMessage = new System.Timers.Timer();
                        timerMessage.Interval = 1000; // Every 1 second
                        timerMessage.AutoReset = true; // keeps repeating
                        timerMessage.Elapsed += new System.Timers.ElapsedEventHandler(OnTimerEvent_LimitOtpMess);
                        timerMessage.Enabled = true;
                    }
                }
                else
                {
                    timerMessage.Stop();
                    timerMessage = null;
                    if (something)
                    {
                        OTPPage.Instance.SetCurrentInput("");
                        pinGroup.Text = "";
                    }
                    pinGroup.IsEnabled = true;
                    this.IsResendOtpLabelVisible = true;
                    isReplaySendOTP = false;
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// OTP
        /// </summary>
        private async void OnTimerEvent_LimitOtpMess(object source, System.Timers.ElapsedEventArgs e)
        {

            currentCountDown++;
            if (currentCountDown < maxCountDown)
            {
                int currentCountDown_temp = currentCountDown;

                // Set the minutes and seconds
                var val = TimeSpan.FromSeconds(maxCountDown - currentCountDown_temp);
                string temp = val.Minutes.ToString() + ":" + (val.Seconds >= 10 ? val.Seconds.ToString() : ("0" + val.Seconds.ToString()));

                pinGroup.IsEnabled = false;
                Method.Method.RunOpenThread(() =>
                {
                    ResendOtpLabelText = String.Format("Vui lòng gửi lại mã OTP sau {0}s", maxCountDown - currentCountDown_temp);
                });
            }
            else
            {
                this.IsResendOtpLabelVisible = true;
                currentCountDown = 0;
                await ResendOTPAsync();
                try
                {
                    timerMessage.Stop();
                    timerMessage.Dispose();
                    isReplaySendOTP = false;
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Trở lại được gửi mã, 
        /// </summary>
        private async System.Threading.Tasks.Task ResendOTPAsync()
        {
            pinGroup.IsEnabled = true;

        }
        #endregion

        #region Date_Func
        public void UICheckResendOtp()
        {
            this.IsResendOtpLabelVisible = false;
            ResendOtpLabelText = "Bạn vui lòng vui lòng thực hiện lại thao tác Đổi SĐT sau vài phút nhé.";
            pinGroup.IsEnabled = false;
        }
        #endregion

        #region OTP Error
        public void popUpOTPError(string title, string Description)
        {
            OverlayOTPError.IsVisible = true;
            FramePopUpOTPError.TranslateTo(0, 0, 200);
        }
        #endregion


        #region Next
        private void popUpSentMess()
        {
            OverlaySentMess.IsVisible = true;
            FramePopUpSentMess.TranslateTo(0, 0, 200);
            DoingProgress = false;
        }


        private async void HideNoInternetPopup(object sender, EventArgs e)
        {
            IsContinueButtonEnabled = true;
            ExecutionChainTask.SetReady();


            await Navigation.PopAsync();
        }

        #endregion
#endif
    }
}
