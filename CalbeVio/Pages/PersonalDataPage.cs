/*
 * Builds the personal data page's view tree in code: a top bar with a back action, then a
 * scrolling column holding an alert area, a holder data card and a contacts card. Headings are
 * translated text, while values are bound to paths under CurrentUser on the binding context, and
 * the name and address are joined from several bound spans. Edit icons and the alert are kept in
 * fields for use elsewhere on the page.
 */
namespace CalbeVio.Pages {
    using System;
    using CalbeVio.Controls;
    using CalbeVio.Helpers;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using View = Xamarin.Forms.View;
    
    
    public partial class PersonalDataPage : BaseContentPage {
        
        /// <summary>
        /// The fields are assigned only at the end, so they stay unset until this method has run.
        /// </summary>
        private void InitializeComponent() {
            StackLayout root = new StackLayout {
                Spacing = 30,
                Padding = new Thickness(20, 50)
            };

            StackLayout topBarContainer = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            TopBar topBar = new TopBar {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            topBar.SetValue(TopBar.ViewLabelProperty, true);
            topBar.SetValue(TopBar.ViewBackProperty, true);
            topBar.SetValue(TopBar.ViewInfoProperty, false);
            topBar.Title = Translate("Lbl_Profile_Settings_Personal_Data");
            topBar.OnBackClicked += new TopBar.BackClickHandler(this.backButton);
            topBarContainer.Children.Add(topBar);
            root.Children.Add(topBarContainer);

            ScrollView scrollView = new ScrollView {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };
            StackLayout content = new StackLayout();

            AlertTemplate alertTemplate = new AlertTemplate();
            content.Children.Add(alertTemplate);
            content.Children.Add(new BoxView { HeightRequest = 40 });

            Label holderDataTitle = CreateLabel("Headline2", "Purple");
            holderDataTitle.Text = Translate("Lbl_Profile_Settings_PersonalData_HolderData");
            content.Children.Add(holderDataTitle);
            content.Children.Add(new BoxView { HeightRequest = 10 });

            // Holder data card
            StackLayout holderDataStack = new StackLayout();

            StackLayout nameStack = new StackLayout { Padding = new Thickness(25) };
            Label nameTitle = CreateLabel("labelBig", "Purple");
            nameTitle.Text = Translate("Lbl_Profile_Settings_PersonalData_NameSurname");
            nameTitle.VerticalOptions = LayoutOptions.Center;
            nameStack.Children.Add(nameTitle);
            Label nameValue = CreateLabel("BodySmall", "Gray");
            nameValue.VerticalOptions = LayoutOptions.Center;
            FormattedString nameText = new FormattedString();
            nameText.Spans.Add(CreateBoundSpan("CurrentUser.Name"));
            nameText.Spans.Add(new Span { Text = " " });
            nameText.Spans.Add(CreateBoundSpan("CurrentUser.Surname"));
            nameValue.FormattedText = nameText;
            nameStack.Children.Add(nameValue);
            holderDataStack.Children.Add(nameStack);
            holderDataStack.Children.Add(CreateSeparator());

            StackLayout fiscalCodeStack = new StackLayout { Padding = new Thickness(25) };
            Label fiscalCodeTitle = CreateLabel("labelBig", "Purple");
            fiscalCodeTitle.Text = Translate("Lbl_Profile_Settings_PersonalData_FiscalCode");
            fiscalCodeStack.Children.Add(fiscalCodeTitle);
            Label fiscalCodeValue = CreateLabel("BodySmall", "Gray");
            fiscalCodeValue.SetBinding(Label.TextProperty, "CurrentUser.FiscalCode");
            fiscalCodeValue.VerticalOptions = LayoutOptions.Center;
            fiscalCodeStack.Children.Add(fiscalCodeValue);
            holderDataStack.Children.Add(fiscalCodeStack);
            holderDataStack.Children.Add(CreateSeparator());

            StackLayout addressStack = new StackLayout();
            Label addressTitle = CreateLabel("labelBig", "Purple");
            addressTitle.Text = Translate("Lbl_Profile_Settings_PersonalData_HomeAddress");
            addressStack.Children.Add(addressTitle);
            Label addressValue = CreateLabel("BodySmall", "Gray");
            addressValue.VerticalOptions = LayoutOptions.Center;
            FormattedString addressText = new FormattedString();
            addressText.Spans.Add(CreateBoundSpan("CurrentUser.InfoAddress.residence.address"));
            addressText.Spans.Add(new Span { Text = ", " });
            addressText.Spans.Add(CreateBoundSpan("CurrentUser.InfoAddress.residence.civic"));
            addressText.Spans.Add(new Span { Text = " - " });
            addressText.Spans.Add(CreateBoundSpan("CurrentUser.InfoAddress.residence.city"));
            addressText.Spans.Add(new Span { Text = " " });
            addressText.Spans.Add(new Span { Text = "(" });
            addressText.Spans.Add(CreateBoundSpan("CurrentUser.InfoAddress.residence.province"));
            addressText.Spans.Add(new Span { Text = ")" });
            addressText.Spans.Add(new Span { Text = " - " });
            addressText.Spans.Add(CreateBoundSpan("CurrentUser.InfoAddress.residence.cap"));
            addressValue.FormattedText = addressText;
            addressStack.Children.Add(addressValue);
            IconSVG addressIcon = CreateEditIcon(new EventHandler(this.editAddress_Tapped));
            StackLayout addressEditStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            holderDataStack.Children.Add(CreateEditRow(addressStack, addressEditStack, addressIcon));

            Frame holderDataFrame = CreateCard();
            holderDataFrame.Content = holderDataStack;
            content.Children.Add(holderDataFrame);
            content.Children.Add(new BoxView());

            // Contacts section
            StackLayout contactsSection = new StackLayout { Spacing = 20 };
            Label contactsTitle = CreateLabel("Headline2", "Purple");
            contactsTitle.Text = Translate("Lbl_Profile_Settings_PersonalData_Contacts");
            contactsSection.Children.Add(contactsTitle);
            Label contactsSubtitle = CreateLabel("BodySmall", "Gray");
            contactsSubtitle.Text = Translate("Lbl_Profile_Settings_PersonalData_Contacts_Subtitle");
            contactsSection.Children.Add(contactsSubtitle);

            StackLayout contactsStack = new StackLayout();

            StackLayout emailStack = new StackLayout();
            Label emailTitle = CreateLabel("labelBig", "Purple");
            emailTitle.Text = Translate("Lbl_Profile_Settings_PersonalData_Email");
            emailTitle.VerticalOptions = LayoutOptions.Center;
            emailStack.Children.Add(emailTitle);
            Label emailValue = CreateLabel("BodySmall", "Gray");
            emailValue.SetBinding(Label.TextProperty, "CurrentUser.Email");
            emailValue.VerticalOptions = LayoutOptions.Center;
            emailStack.Children.Add(emailValue);
            IconSVG emailIcon = CreateEditIcon(new EventHandler(this.editEmail_Tapped));
            contactsStack.Children.Add(CreateEditRow(emailStack, new StackLayout(), emailIcon));
            contactsStack.Children.Add(CreateSeparator());

            StackLayout phoneStack = new StackLayout();
            Label phoneTitle = CreateLabel("labelBig", "Purple");
            phoneTitle.Text = Translate("Lbl_Profile_Settings_PersonalData_Telephone");
            phoneStack.Children.Add(phoneTitle);
            Label phoneValue = CreateLabel("BodySmall", "Gray");
            phoneValue.SetBinding(Label.TextProperty, "CurrentUser.Telephone");
            phoneValue.VerticalOptions = LayoutOptions.Center;
            phoneStack.Children.Add(phoneValue);
            IconSVG phoneIcon = CreateEditIcon(new EventHandler(this.editNumberPhone_Tapped));
            contactsStack.Children.Add(CreateEditRow(phoneStack, new StackLayout(), phoneIcon));

            Frame contactsFrame = CreateCard();
            contactsFrame.Content = contactsStack;
            contactsSection.Children.Add(contactsFrame);
            content.Children.Add(contactsSection);

            scrollView.Content = content;
            root.Children.Add(scrollView);

            this.page = this;
            this.AlertPersonalData = alertTemplate;
            this.editAddressButton = addressIcon;
            this.editEmailButton = emailIcon;
            this.editNumberPhoneButton = phoneIcon;

            this.Content = root;
        }

        private FlexLayout CreateEditRow(StackLayout infoStack, StackLayout editStack, IconSVG icon) {
            FlexLayout row = new FlexLayout {
                Padding = new Thickness(25),
                Direction = FlexDirection.Row,
                JustifyContent = FlexJustify.SpaceBetween
            };
            // The relative bases split the row 0.8 and 0.15, and SpaceBetween pushes the remaining
            // 0.05 between the two stacks.
            FlexLayout.SetBasis(infoStack, new FlexBasis(0.8f, true));
            row.Children.Add(infoStack);
            FlexLayout.SetBasis(editStack, new FlexBasis(0.15f, true));
            editStack.Children.Add(icon);
            row.Children.Add(editStack);
            return row;
        }

        private IconSVG CreateEditIcon(EventHandler tapped) {
            // Icons start hidden, so some other code has to set IsVisible before they can be
            // tapped.
            IconSVG icon = new IconSVG {
                HeightRequest = 25,
                WidthRequest = 25,
                IsVisible = false,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            icon.SetValue(IconSVG.ResourceIdProperty, "EditButton.svg");
            TapGestureRecognizer tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += tapped;
            icon.GestureRecognizers.Add(tapGesture);
            return icon;
        }

        private Frame CreateCard() {
            return new Frame {
                HasShadow = false,
                BackgroundColor = GetColor("White"),
                BorderColor = GetColor("GrayLight"),
                CornerRadius = 8,
                Padding = new Thickness(0)
            };
        }

        private BoxView CreateSeparator() {
            return new BoxView {
                HeightRequest = 1,
                BackgroundColor = GetColor("GrayLight")
            };
        }

        private Label CreateLabel(string styleKey, string colorKey) {
            return new Label {
                Style = GetStyle(styleKey),
                TextColor = GetColor(colorKey)
            };
        }

        private static Span CreateBoundSpan(string path) {
            Span span = new Span();
            span.SetBinding(Span.TextProperty, path);
            return span;
        }

        private static string Translate(string key) {
            // A null service provider is passed, and the as cast yields null for any result that
            // is not a string.
            return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null) as string;
        }

        private object FindResource(string key) {
            object value;
            // Page resources are checked before application resources, so a page key hides an
            // application key of the same name.
            if (this.Resources != null && this.Resources.TryGetValue(key, out value)) {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            return null;
        }

        private global::Xamarin.Forms.Style GetStyle(string key) {
            return FindResource(key) as global::Xamarin.Forms.Style;
        }

        private Color GetColor(string key) {
            object value = FindResource(key);
            // A missing key or a non-Color value gives Color.Default, while GetStyle gives null in
            // the same case.
            return value is Color ? (Color)value : Color.Default;
        }
    }
}
