using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Helpers;
using CalbeVio.Controls;
using Xamarin.CommunityToolkit.Extensions;
using CalbeVio.Models;
using System.Threading.Tasks;

namespace CalbeVio.Pages.ProfilePages.SupportPages.MyRequestsPages
{
    public partial class MyRequestsPage : BaseContentPage
    {
        #region - Const -

        private const int SHORT_ANIMATION_DURATION = 200;

        #endregion

        #region - Private -
#if false

        List<ElementOptionsPopUp> RequestTypeList = new List<ElementOptionsPopUp>();
        List<ElementOptionsPopUp> RequestStatusList = new List<ElementOptionsPopUp>();

        List<MyRequestsFilterItem> finalData = new List<MyRequestsFilterItem>();
        List<MyRequestsFilterItem> userRequestItem = new List<MyRequestsFilterItem>();

        DestinatarioMicrodominio app;

#endif
        StackLayout stackNothingRequests;
        StackLayout stackListRequests;
        ListView listRequests;
        ContentView FilterBillsOverlay;
        CustomFrame FrameFilterPopUp;
        StackLayout resetFiltersButton;
        StackLayout stackRadioButtonsFilters;
        FlexLayout stackStatusRequestFilter;
        FlexLayout stackTypeFilter;
        Button applyFiltersButton;

        #endregion

        #region - Constructors -
#if false

        public MyRequestsPage()
        {
            InitializeComponent();
        }

        async void TopBar_OnFiltersClicked(object sender, EventArgs e)
        {
            if (FilterBillsOverlay.IsVisible == true)
            {
                await HideFilterPopup();
            }
            else
            {
                await ShowFilterPopup();
            }
        }

#endif
        #endregion

        #region - Layout -

        private void InitializeComponent()
        {
            TopBar topBar = new TopBar
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            topBar.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            topBar.SetValue(TopBar.ViewLabelProperty, true);
            topBar.SetValue(TopBar.ViewBackProperty, true);
            topBar.SetValue(TopBar.ViewFiltersProperty, true);
            topBar.Title = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_MyRequests");
            topBar.OnBackClicked += backButton;
            topBar.OnFiltersClicked += TopBar_OnFiltersClicked;

            Label lblDescription = new Label
            {
                Text = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_MyRequests_Description"),
                Style = (Style)Application.Current.Resources["BodyBig"],
                TextColor = (Color)Application.Current.Resources["Gray"]
            };

            IconSVG iconDocuments = new IconSVG
            {
                HeightRequest = 110,
                WidthRequest = 90
            };
            iconDocuments.SetValue(IconSVG.ResourceIdProperty, "iconDocuments.svg");

            Label lblNoRequestTitle = new Label
            {
                Text = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_MyRequests_NoRequestTitle"),
                Style = (Style)Application.Current.Resources["Headline2"],
                TextColor = (Color)Application.Current.Resources["Purple"],
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            Label lblNoRequestDescription = new Label
            {
                Text = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_MyRequests_NoRequestDescription"),
                Style = (Style)Application.Current.Resources["BodyBig"],
                TextColor = (Color)Application.Current.Resources["UltraLightGray"],
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            stackNothingRequests = new StackLayout
            {
                StyleId = "stackNothingRequests",
                Orientation = StackOrientation.Vertical,
                IsVisible = false,
                Spacing = 30
            };
            stackNothingRequests.Children.Add(new BoxView());
            stackNothingRequests.Children.Add(iconDocuments);
            stackNothingRequests.Children.Add(lblNoRequestTitle);
            stackNothingRequests.Children.Add(lblNoRequestDescription);

            listRequests = new ListView
            {
                StyleId = "listRequests",
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = (Color)Application.Current.Resources["White"],
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemTemplate = new DataTemplate(LoadDataTemplate)
            };

            stackListRequests = new StackLayout
            {
                StyleId = "stackListRequests",
                IsVisible = true
            };
            stackListRequests.Children.Add(listRequests);

            StackLayout stackPage = new StackLayout
            {
                Padding = new Thickness(20, 50),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 20
            };
            Grid.SetRow(stackPage, 0);
            stackPage.Children.Add(topBar);
            stackPage.Children.Add(lblDescription);
            stackPage.Children.Add(stackNothingRequests);
            stackPage.Children.Add(stackListRequests);

            IconSVG iconExit = new IconSVG
            {
                ColorSVG = (Color)Application.Current.Resources["Gray"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 18
            };
            iconExit.SetValue(IconSVG.ResourceIdProperty, "Exit.svg");
            iconExit.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0));
            TapGestureRecognizer exitTap = new TapGestureRecognizer();
            exitTap.Tapped += HideFilterPopup;
            iconExit.GestureRecognizers.Add(exitTap);

            Label lblReset = new Label
            {
                TextColor = (Color)Application.Current.Resources["Purple"],
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_MyRequests_Reset"),
                Style = (Style)Application.Current.Resources["ButtonSmall"]
            };
            TapGestureRecognizer resetTap = new TapGestureRecognizer();
            resetTap.Tapped += ResetFilters;
            lblReset.GestureRecognizers.Add(resetTap);

            BoxView resetUnderline = new BoxView
            {
                Style = (Style)Application.Current.Resources["GradientBoxView"],
                HeightRequest = 2
            };

            resetFiltersButton = new StackLayout
            {
                StyleId = "resetFiltersButton",
                Spacing = 2,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = false
            };
            resetFiltersButton.Children.Add(lblReset);
            resetFiltersButton.Children.Add(resetUnderline);

            StackLayout stackPopUpHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            stackPopUpHeader.Children.Add(iconExit);
            stackPopUpHeader.Children.Add(resetFiltersButton);

            Label lblFilters = new Label
            {
                Text = TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_Filters"),
                Style = (Style)Application.Current.Resources["Headline1"],
                TextColor = (Color)Application.Current.Resources["Purple"],
                HorizontalOptions = LayoutOptions.Start
            };

            Label lblPeriod = new Label
            {
                Text = TranslateHelper.GetTranslateByKey("bills_page_private_area_period_select_title"),
                Style = (Style)Application.Current.Resources["subheading"],
                TextColor = (Color)Application.Current.Resources["Gray"],
                TextTransform = TextTransform.Uppercase
            };

            stackRadioButtonsFilters = new StackLayout
            {
                StyleId = "stackRadioButtonsFilters",
                Orientation = StackOrientation.Vertical,
                Spacing = 20
            };
            BindableLayout.SetItemTemplate(stackRadioButtonsFilters, new DataTemplate(CreatePeriodFilterItem));

            StackLayout stackRadioButtonsContainer = new StackLayout();
            stackRadioButtonsContainer.Children.Add(stackRadioButtonsFilters);

            Label lblRequestStatus = new Label
            {
                TextColor = (Color)Application.Current.Resources["Gray"],
                Style = (Style)Application.Current.Resources["subheading"],
                Text = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_MyRequests_PopUp_RequestStatus")
            };

            stackStatusRequestFilter = new FlexLayout
            {
                StyleId = "stackStatusRequestFilter",
                Wrap = FlexWrap.Wrap,
                JustifyContent = FlexJustify.Start
            };
            BindableLayout.SetItemTemplate(stackStatusRequestFilter, new DataTemplate(CreateFilterButtonItem));

            StackLayout stackStatus = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 20
            };
            stackStatus.Children.Add(lblRequestStatus);
            stackStatus.Children.Add(stackStatusRequestFilter);

            Label lblRequestType = new Label
            {
                TextColor = (Color)Application.Current.Resources["Gray"],
                Style = (Style)Application.Current.Resources["subheading"],
                Text = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_MyRequests_PopUp_RequestType")
            };

            stackTypeFilter = new FlexLayout
            {
                StyleId = "stackTypeFilter",
                Wrap = FlexWrap.Wrap,
                JustifyContent = FlexJustify.Start
            };
            BindableLayout.SetItemTemplate(stackTypeFilter, new DataTemplate(CreateFilterButtonItem));

            StackLayout stackType = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 20
            };
            stackType.Children.Add(lblRequestType);
            stackType.Children.Add(stackTypeFilter);

            StackLayout stackFilters = new StackLayout
            {
                Spacing = 20
            };
            stackFilters.Children.Add(lblPeriod);
            stackFilters.Children.Add(stackRadioButtonsContainer);
            stackFilters.Children.Add(stackStatus);
            stackFilters.Children.Add(stackType);

            ScrollView scrollFilters = new ScrollView
            {
                Content = stackFilters
            };

            applyFiltersButton = new Button
            {
                StyleId = "applyFiltersButton",
                Text = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_MyRequests_PopUp_ApplyButton"),
                Style = (Style)Application.Current.Resources["PurpleButton"],
                IsEnabled = false,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            applyFiltersButton.Clicked += applyFiltersButton_Clicked;

            StackLayout stackPopUp = new StackLayout
            {
                Spacing = 20,
                Padding = new Thickness(0, 30)
            };
            stackPopUp.Children.Add(stackPopUpHeader);
            stackPopUp.Children.Add(lblFilters);
            stackPopUp.Children.Add(scrollFilters);
            stackPopUp.Children.Add(applyFiltersButton);

            FrameFilterPopUp = new CustomFrame
            {
                StyleId = "FrameFilterPopUp",
                HasShadow = true,
                VerticalOptions = LayoutOptions.EndAndExpand,
                TranslationY = 1000,
                Content = stackPopUp
            };
            Grid.SetRow(FrameFilterPopUp, 0);
            FrameFilterPopUp.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(30, 30, 0, 0));
            SwipeGestureRecognizer popUpSwipe = new SwipeGestureRecognizer
            {
                Direction = SwipeDirection.Down
            };
            popUpSwipe.Swiped += HideFilterPopup;
            FrameFilterPopUp.GestureRecognizers.Add(popUpSwipe);

            FilterBillsOverlay = new ContentView
            {
                StyleId = "FilterBillsOverlay",
                IsVisible = false,
                BackgroundColor = Color.FromRgba(128, 128, 128, 192),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = FrameFilterPopUp
            };
            Grid.SetRow(FilterBillsOverlay, 0);
            TapGestureRecognizer overlayTap = new TapGestureRecognizer();
            overlayTap.Tapped += HideFilterPopup;
            FilterBillsOverlay.GestureRecognizers.Add(overlayTap);

            Grid mainGrid = new Grid();
            mainGrid.Children.Add(stackPage);
            mainGrid.Children.Add(FilterBillsOverlay);

            Content = mainGrid;
        }

        #endregion
#if false

        #region - Events -

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Device.BeginInvokeOnMainThread(async () => { await HideFilterPopup(); });

            if (app == null || app.CodAmbito != (int)ScopeTypes.Fisconline)
            {
                app = new DestinatarioMicrodominio();
                foreach (DestinatarioMicrodominio dest in DatiGlobali.Destinatari.Destinatari)
                {
                    if (dest.CodAmbito == (int)ScopeTypes.Fisconline)
                        app = dest;
                }
            }

            RequestTypeList.Clear();
            RequestStatusList.Clear();

            RequestType requestType = new RequestType(); RequestTypeList.Add(new ElementOptionsPopUp { Code = 0, Name = Utilities.Translate(requestType.CodeId.ToString()), groupName = "BillType" });
            DataRequestStatus eDataRequestStatus = default(DataRequestStatus); RequestStatusList.Add(new ElementOptionsPopUp { Code = 0, Name = Utilities.Translate(eDataRequestStatus.ToString()), groupName = "BillOrder" });
            
            DataRequestStatus[] data = (DataRequestStatus[])Enum.GetValues(eDataRequestStatus.GetType());
            for(int i=1; i < data.Length-1; i++)
            {
                RequestStatusList.Add(new ElementOptionsPopUp { Code = (int)data[i], Name = Utilities.Translate(data[i].ToString()), groupName = "BillOrder" });
            }

            RequestType[] types = (RequestType[])Enum.GetValues(requestType.GetType());
            for (int j = 1; j <= types.Length - 1; j++)
            {
                RequestTypeList.Add(new ElementOptionsPopUp { Code = j, Name = Utilities.Translate(types[j-1].CodeId.ToString()), groupName = "BillType" });
            }

            stackTypeFilter.BindingContext = RequestTypeList;
            stackStatusRequestFilter.BindingContext = RequestStatusList;

            finalData.Clear();
           

            LoadRequestsMethod(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            App.ViewRequestInDetail = null;
        }

        private async void backButton(object sender, EventArgs e)
        {
            await Utilities.PopAsync(false);
        }


        void ResetFilters(System.Object sender, System.EventArgs e)
        {
            if (DatiGlobali.DataRequestFilter == null)
                return;

            if(DatiGlobali.DataRequestFilter.IsFiltered == false)
            {
                applyFiltersButton.IsEnabled = false;

                return;
            }

            applyFiltersButton.IsEnabled = true;

            foreach (var item in RequestTypeList)
            {
                item.IsSelected = false;
            }

            foreach (var item in RequestStatusList)
            {
                item.IsSelected = false;
            }

            stackTypeFilter.BindingContext = RequestTypeList;
            stackStatusRequestFilter.BindingContext = RequestStatusList;

            DatiGlobali.DataRequestFilter.IsFiltered = false;
            DatiGlobali.DataRequestFilter.GetFlow = null;
            DatiGlobali.DataRequestFilter.DataCreazione = null;

            DatiGlobali.DataRequestFilter.CallWhenFilterReset();
        }

        void applyFiltersButton_Clicked(System.Object sender, System.EventArgs e)
        {
            DatiGlobali.DataRequestFilter.IsFiltered = true;

            HideFilterPopup();
         
            DatiGlobali.DataRequestFilter.CallWhenApplyFilter();

            
        }

        #endregion

        #region - Private Methods -

        ContentView LoadRequestsMethod(bool showLoading)
        {
            ContentView requestView = new ContentView();
            StackLayout stackRequest= new StackLayout();
            StackLayout stackRequestInfo = new StackLayout();
            StackLayout stackRequestState = new StackLayout();

            App.ServiceFenrelio = new ReceiveNotificationsService(DatiGlobali.setupApiEndpoints());

            #region - Stack Info -

            Utilities.DataRequestFilter DataOrdineFliterFilter = new Utilities.DataRequestFilter(Filter);
            DataOrdineFliterFilter.DataCreazione = DataCreazione;
            DataOrdineFliterFilter.GetFlow = GetFlow;


            stackNothingRequests.IsVisible = false;
            stackListRequests.IsVisible = true;


            if (userRequestItem == null || userRequestItem.Count == 0)
            {
                stackNothingRequests.IsVisible = true;
                stackListRequests.IsVisible = false;

                return null;
            }
            
            for (int i = 0; i < userRequestItem.Count; i++)
            {
                StackLayout stackRequestDetails = new StackLayout
                {
                    Spacing = 20
                };

                StackLayout stackBills = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BindingContext = (userRequestItem[i].TipoEnum),
                    Spacing = 20
                };
                stackBills.SetBinding(BindableLayout.ItemTemplateProperty, new Binding("."));

                stackRequestDetails.Children.Add(stackBills);

                stackRequest.Children.Add(stackRequestInfo);
            }

            #endregion

            #region - Stack Status -
            for (int i = 0; i < userRequestItem.Count; i++)
            {
                Label lblStatus = new Label
                {
                    TextColor = (Color)Application.Current.Resources["Gray"],
                    Style = (Style)Application.Current.Resources["subheading"],
                    Text = Utilities.Translate("Lbl_Profilo_Support_MyRequests_PopUp_RequestStatus"),
                    TextTransform = TextTransform.Uppercase
                };
                
                FlexLayout stackBills = new FlexLayout
                {
                    Wrap = Xamarin.Forms.FlexWrap.Wrap,
                    JustifyContent = Xamarin.Forms.FlexJustify.Start,
                    BindingContext = (userRequestItem[i].TicketState)
                };
                stackBills.SetBinding(BindableLayout.ItemTemplateProperty, new Binding("."));

                StackLayout billStatusStack = new StackLayout
                {
                    Spacing = 20,
                    HorizontalOptions = LayoutOptions.Start
                };

                billStatusStack.Children.Add(lblStatus);
                billStatusStack.Children.Add(stackBills);

                stackRequestState.Children.Add(billStatusStack);

                Label lblDate = new Label
                {
                    TextColor = (Color)Application.Current.Resources["Gray"],
                    Style = (Style)Application.Current.Resources["subheading"],
                    Text = Utilities.Translate("Lbl_Profilo_Support_MyRequests_PopUp_RequestType"),
                    TextTransform = TextTransform.Uppercase
                };
                
                FlexLayout StackState = new FlexLayout
                {
                    Wrap = Xamarin.Forms.FlexWrap.Wrap,
                    JustifyContent = Xamarin.Forms.FlexJustify.Start,
                    BindingContext = userRequestItem[i].TipoEnum
                };

                StackState.SetBinding(BindableLayout.ItemTemplateProperty, new Binding("."));

                StackLayout stackType = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Spacing = 20
                };

                stackType.Children.Add(lblDate);
                stackType.Children.Add(StackState);
                stackRequestState.Children.Add(stackType);

                stackRequest.Children.Add(stackRequestState);
            }
            #endregion

            #region - Stack Buttons -
            Button downloadButton = new Button
            {
                Text = Utilities.Translate("Lbl_Profilo_Support_MyRequests_PopUp_ApplyButton"),
                TextColor = (Color)Application.Current.Resources["White"],
                Style = (Style)Application.Current.Resources["PurpleButton"],
                IsEnabled = false,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            downloadButton.Clicked += applyFiltersButton_Clicked;

            StackLayout stackButtons = new StackLayout();
            stackButtons.Children.Add(downloadButton);
            #endregion

            stackRequest.Children.Add(stackButtons);

            requestView.Content = stackRequest;
            return requestView;
        }

        async Task ShowFilterPopup()
        {
            FilterBillsOverlay.IsVisible = true;
            FrameFilterPopUp.IsVisible = true;
            await FrameFilterPopUp.TranslateTo(0, 0, SHORT_ANIMATION_DURATION, Easing.Linear);
            return;
        }



        public async Task HideFilterPopup()
        {
            await FrameFilterPopUp.TranslateTo(0, 1000, SHORT_ANIMATION_DURATION, Easing.Linear);
            FilterBillsOverlay.IsVisible = false;
            FrameFilterPopUp.IsVisible = false;
            return;
        }

        #endregion

        void GetFlow(string param1)
        {
            foreach (var item in RequestStatusList)
                item.IsSelected = false;

            foreach (var item in RequestStatusList)
            {
                if (item.Code.ToString() == param1)
                    item.IsSelected = true;
            }

            stackStatusRequestFilter.BindingContext = RequestStatusList;
        }

        void Filter(string param1)
        {
            if (param1 == DataTypeFilter.Type.ToString())
            {
                foreach (var item in RequestTypeList)
                {
                    item.IsSelected = false;
                }

                stackTypeFilter.BindingContext = RequestTypeList;
            }
            else if (param1 == DataTypeFilter.Flow.ToString())
            {
                foreach (var item in RequestStatusList)
                {
                    item.IsSelected = false;
                }

                stackStatusRequestFilter.BindingContext = RequestStatusList;
            }

            DatiGlobali.DataRequestFilter.IsFiltered = false;
            DatiGlobali.DataRequestFilter.GetFlow = null;

            applyFiltersButton.IsEnabled = false;

            return;
        }
        void DataCreazione(string param1, DateTime param2)
        {
            DatiGlobali.DataRequestFilter.DataCreazione = param2;
        }
#endif
    }
}
