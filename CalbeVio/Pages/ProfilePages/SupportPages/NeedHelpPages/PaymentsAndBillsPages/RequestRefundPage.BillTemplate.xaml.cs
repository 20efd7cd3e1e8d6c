using CalbeVio.Helpers;
using CalbeVio.ViewModel;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    /// <summary>
    /// This class handles the Request For Refund
    /// </summary>
    public partial class RequestRefundPage : BaseContentPage
    {
#if false
        #region Properties
        public int ModalNumber
        {
            get { return modalNumber; }
            set
            {
                modalNumber = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Constructors
        public RequestRefundPage()
        {
            InitializeComponent();

            customerDetails = new CustomerDetails();
            customerDetails = AppSettings.CustomerDetails;
            requestRefundViewModel = new RequestRefundViewModel();
            BindingContext = requestRefundViewModel; 
        }
        #endregion     
#endif

        #region Templates
        /// <summary>
        /// Builds the card of a single bill in the refund list
        /// </summary>
        /// <returns></returns>
        private DataTemplate CreateBillTemplate()
        {
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    StyleId = "frame",
                    HasShadow = false,
                    CornerRadius = 8,
                    Padding = new Thickness(0),
                    BackgroundColor = (Color)GetResource("White"),
                    BorderColor = (Color)GetResource("GrayLight"),
                    HeightRequest = 160
                };

                var uncheckedTrigger = new DataTrigger(typeof(Frame)) { Binding = new Binding("isChecked"), Value = "false" };
                uncheckedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = GetResource("GrayLight") });
                frame.Triggers.Add(uncheckedTrigger);

                var checkedTrigger = new DataTrigger(typeof(Frame)) { Binding = new Binding("isChecked"), Value = "true" };
                checkedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = GetResource("Pink") });
                frame.Triggers.Add(checkedTrigger);

                var content = new FlexLayout
                {
                    Padding = new Thickness(20),
                    Direction = FlexDirection.Column,
                    JustifyContent = FlexJustify.SpaceBetween
                };

                // Bill number and selection
                var numberLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                FlexLayout.SetBasis(numberLayout, new FlexBasis(0.33f, true));

                var idLayout = new StackLayout { Spacing = 3 };
                idLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("id", converter: (IValueConverter)GetResource("nullVisibilityConverter")));

                idLayout.Children.Add(new Label
                {
                    Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestRefund_NumberBills"),
                    Style = (Style)GetResource("labelSmall"),
                    TextColor = (Color)GetResource("Purple")
                });

                var idLabel = new Label
                {
                    Style = (Style)GetResource("BodySmall"),
                    TextColor = (Color)GetResource("Gray")
                };
                idLabel.SetBinding(Label.TextProperty, "id");
                idLayout.Children.Add(idLabel);
                numberLayout.Children.Add(idLayout);

                var radioButton = new RadioButton
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    GroupName = "filters",
                    ControlTemplate = (ControlTemplate)GetResource("CustomRadioTemplate")
                };
                radioButton.CheckedChanged += RadioButton_CheckedChanged;
                radioButton.SetBinding(RadioButton.ValueProperty, new Binding("."));
                radioButton.SetBinding(RadioButton.IsCheckedProperty, "isChecked");
                numberLayout.Children.Add(radioButton);
                content.Children.Add(numberLayout);

                // Bill amount
                var priceLayout = new StackLayout { Spacing = 3 };
                FlexLayout.SetBasis(priceLayout, new FlexBasis(0.33f, true));

                priceLayout.Children.Add(new Label
                {
                    Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestRefund_Price"),
                    Style = (Style)GetResource("labelSmall"),
                    TextColor = (Color)GetResource("Purple")
                });
                priceLayout.Children.Add(new Label
                {
                    Style = (Style)GetResource("BodySmall"),
                    TextColor = (Color)GetResource("Gray"),
                    FormattedText = CreatePriceText()
                });
                content.Children.Add(priceLayout);

                // Supply point and refund
                var bottomLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                FlexLayout.SetBasis(bottomLayout, new FlexBasis(0.33f, true));

                var podLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    Spacing = 3
                };

                var podTitleLabel = new Label
                {
                    Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestRefund_CodicePod"),
                    Style = (Style)GetResource("labelSmall"),
                    TextColor = (Color)GetResource("Purple")
                };

                var powerTrigger = new DataTrigger(typeof(Label)) { Binding = new Binding("commodityType"), Value = "luce" };
                powerTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestExtension_CodePod") });
                podTitleLabel.Triggers.Add(powerTrigger);

                var gasTrigger = new DataTrigger(typeof(Label)) { Binding = new Binding("commodityType"), Value = "gas" };
                gasTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestExtension_CodePdr") });
                podTitleLabel.Triggers.Add(gasTrigger);
                podLayout.Children.Add(podTitleLabel);

                var podLabel = new Label
                {
                    Style = (Style)GetResource("BodySmall"),
                    TextColor = (Color)GetResource("Gray")
                };
                podLabel.SetBinding(Label.TextProperty, "podPdr");
                podLayout.Children.Add(podLabel);
                bottomLayout.Children.Add(podLayout);

                var refundLayout = new StackLayout
                {
                    Spacing = 3,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };

                refundLayout.Children.Add(new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestRefund_Refund"),
                    Style = (Style)GetResource("BodySmall"),
                    TextColor = (Color)GetResource("Gray")
                });

                var refundLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    Style = (Style)GetResource("Headline1"),
                    TextColor = (Color)GetResource("Pink"),
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                refundLabel.SetBinding(Label.TextProperty, "price");
                refundLabel.FormattedText = CreatePriceText();
                refundLayout.Children.Add(refundLabel);
                bottomLayout.Children.Add(refundLayout);
                content.Children.Add(bottomLayout);

                frame.Content = content;

                var cardLayout = new StackLayout { Orientation = StackOrientation.Vertical };
                cardLayout.Children.Add(frame);
                cardLayout.Children.Add(new BoxView { HeightRequest = 10 });

                var item = new StackLayout();
                item.Children.Add(cardLayout);

                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += TapGestureRecognizer_Tapped;
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                item.GestureRecognizers.Add(tapGesture);

                return item;
            });
        }

        /// <summary>
        /// Builds the amount followed by the currency
        /// </summary>
        /// <returns></returns>
        private static FormattedString CreatePriceText()
        {
            var priceText = new FormattedString();
            var priceSpan = new Span();
            priceSpan.SetBinding(Span.TextProperty, "price");
            priceText.Spans.Add(priceSpan);
            priceText.Spans.Add(new Span { Text = " " });
            priceText.Spans.Add(new Span { Text = Translate("Lbl_currency") });
            return priceText;
        }

        /// <summary>
        /// Looks up a resource on the page first, then on the application
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Returns the translated text of a key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
        #endregion

#if false
        #region Events
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ModalNumber = AppSettings.UserProfile.BillHistory.BillsList.Count();
        }

        /// <summary>
        /// Fires when user select bill
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var billsHistory = ArrayListTapped((VisualElement)sender);

            AppSettings.IsRefundRequestPage = true;
            AppSettings.RefundBill = billsHistory;
            AppSettings.PayableBill = billsHistory.ToJson();
            await App.Current.MainPage.Navigation.PushAsync(new BillDetailPage());
        }

        /// <summary>
        /// This methos is used to find clicked item
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        private BillsHistory ArrayListTapped(VisualElement sender)
        {
            var databuttons = FindVisualParentByContent<FlexLayout>(sender);
            var bill = (databuttons.Parent as Frame).BindingContext as BillsHistory;
            if (bill is null)
            {
                bill = (databuttons as FlexLayout).BindingContext as BillsHistory;
            }
            return bill;
            
        }

        /// <summary>
        /// This method handles frames
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            RadioButton currentRadioButton = (RadioButton)sender;

            BillsHistory currentSelection = currentRadioButton.Value as BillsHistory;

            foreach (BillsHistory customerlist in AppSettings.UserProfile.BillHistory.BillsList)
            {
                if (customerlist == currentSelection)
                {
                    if (AppSettings.IsSelectAll)
                    {
                        AppSettings.IsSelectAll = false;
                        customerlist.IsChecked = true;
                        AppSettings.Refund.SelectedBills.Add(customerlist);

                        continue;
                    }

                    customerlist.IsChecked = true;
                    AppSettings.Refund.SelectedBills.Add(customerlist);
                }
                else
                {
                    customerlist.IsChecked = false;
                    AppSettings.Refund.SelectedBills.Remove(customerlist);
                }

            }
            if(AppSettings.Refund.SelectedBills.Count>0)
            {
                btnSelectAll.IsVisible = false;
            }
            else
            {
                btnSelectAll.IsVisible = true;
            }
        }

        /// <summary>
        /// This method is used for Select All button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAll_Clicked(object sender, EventArgs e)
        {  
            btnSelectAll.IsVisible = false;
            AppSettings.IsSelectAll = true;
            AppSettings.Refund.SelectedBills = new System.Collections.Generic.List<BillsHistory>();
            
            foreach (BillsHistory customerlist in AppSettings.UserProfile.BillHistory.BillsList)
            {
                customerlist.IsChecked = true;
                AppSettings.Refund.SelectedBills.Add(customerlist);

            }
        }

        /// <summary>
        /// This method fires up when user select a bill first time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FirstSelect_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var radio = (sender as RadioButton);

            if (radio.IsChecked==false)
            {
                btnSelectAll.IsVisible = true;
            }
        }


        /// <summary>
        /// This method fires up when user click for Next step
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void NextClicked_Red(object sender, EventArgs e)
        {
            if (AppSettings.IsSelectAll ==true)
            {
                Device.BeginInvokeOnMainThread(() => {
                    foreach (var x in AppSettings.UserProfile.BillHistory.BillsList)
                    {
                       if (x.DocumentType == "Pagamento")
                        {
                             x.Amount = AppSettings.CustomerDetails.Paid.Amount;
                        }
                      else if(x.DocumentType == "Bolletta emessa")
                        {
                            x.Amount = AppSettings.CustomerDetails.ToBePaid.Amount;
                        }
                    }
                });
            }

            if (AppSettings.Refund.SelectedBills.Count > 0)
            {
                AppCenterLogEvent evt = new AppCenterLogEvent(eventHelper.EventTimerStart(AppCenterName.OPEN_CREATE_RIMBORSO,
                                                                                          AppCenterName.CAPTION,
                                                                                          AppCenterName.OPEN_CREATE_RIMBORSO));
                new MainService().SendLogEvent(evt);

                RefundSelectedBills conditions = new RefundSelectedBills();
                      
                    conditions.ConditionsCustomerPage = await new MainService().GetConditionsPageAsync();
                   
                
                await App.Current.MainPage.Navigation.PushPopupAsync(new RequestRefundConditionsPage(conditions));
            }
        }

        /// <summary>
        /// This fires when user click on Chat
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Chat_Clicked_Red(object sender, EventArgs e)
        {
            AppCenterLogEvent evt = new AppCenterLogEvent(eventHelper.EventTimerStart(AppCenterName.OPEN_CHAT,
                                                                                         AppCenterName.CAPTION,
                                                                                         AppCenterName.OPEN_CHAT));
            new MainService().SendLogEvent(evt);
            App.Current.MainPage.Navigation.PushAsync(new ChatPage());
        }
      
        #endregion     
#endif
    }
}
