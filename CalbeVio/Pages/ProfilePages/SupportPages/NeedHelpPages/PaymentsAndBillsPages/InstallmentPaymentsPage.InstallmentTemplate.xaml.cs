using CalbeVio.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    [XamlFilePath("Pages/ProfilePages/SupportPages/NeedHelpPages/PaymentsAndBillsPages/InstallmentPaymentsPages/InstallmentPaymentsPage.xaml")]
    public partial class InstallmentPaymentsPage : BaseContentPage
    {
#if false
        public InstallmentPaymentsPage()
        {
            InitializeComponent ();
        }
#endif

        private DataTemplate CreateInstallmentItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new StackLayout { Orientation = StackOrientation.Vertical };

                var frame = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 8f,
                    BackgroundColor = (Color)FindResource("White"),
                    BorderColor = (Color)FindResource("GrayLight"),
                    StyleId = "frame"
                };

                var nameScope = new NameScope();
                NameScope.SetNameScope(container, nameScope);
                nameScope.RegisterName("frame", frame);

                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += TapGestureRecognizer_Tapped;
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                container.GestureRecognizers.Add(tapGesture);

                var uncheckedTrigger = new DataTrigger(typeof(Frame))
                {
                    Binding = new Binding("isChecked"),
                    Value = "false"
                };
                uncheckedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = FindResource("GrayLight") });
                frame.Triggers.Add(uncheckedTrigger);

                var checkedTrigger = new DataTrigger(typeof(Frame))
                {
                    Binding = new Binding("isChecked"),
                    Value = "true"
                };
                checkedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = FindResource("Pink") });
                frame.Triggers.Add(checkedTrigger);

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(10d, 5d)
                };

                var details = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 10d
                };

                var billNumberStack = new StackLayout { Spacing = 3d };
                billNumberStack.Children.Add(new Label
                {
                    Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_installmentPayments_NumberBill"),
                    Style = (Style)FindResource("labelSmall"),
                    TextColor = (Color)FindResource("Purple")
                });
                var billNumberLabel = new Label();
                billNumberLabel.SetBinding(Label.TextProperty, new Binding("id"));
                billNumberLabel.Style = (Style)FindResource("BodySmall");
                billNumberLabel.TextColor = (Color)FindResource("Gray");
                billNumberStack.Children.Add(billNumberLabel);
                details.Children.Add(billNumberStack);

                var priceStack = new StackLayout { Spacing = 3d };
                priceStack.Children.Add(new Label
                {
                    Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_installmentPayments_Price"),
                    Style = (Style)FindResource("labelSmall"),
                    TextColor = (Color)FindResource("Purple")
                });
                var priceLabel = new Label();
                priceLabel.SetBinding(Label.TextProperty, new Binding("price"));
                priceLabel.Style = (Style)FindResource("BodySmall");
                priceLabel.TextColor = (Color)FindResource("Gray");
                var priceText = new FormattedString();
                var priceSpan = new Span();
                priceSpan.SetBinding(Span.TextProperty, new Binding("price"));
                priceText.Spans.Add(priceSpan);
                priceText.Spans.Add(new Span { Text = " " });
                priceText.Spans.Add(new Span { Text = Translate("Lbl_currency") });
                priceLabel.FormattedText = priceText;
                priceStack.Children.Add(priceLabel);
                details.Children.Add(priceStack);

                var podStack = new StackLayout { Spacing = 3d };
                podStack.Children.Add(new Label
                {
                    Text = Translate("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_installmentPayments_CodePod"),
                    Style = (Style)FindResource("labelSmall"),
                    TextColor = (Color)FindResource("Purple")
                });
                var podLabel = new Label();
                podLabel.SetBinding(Label.TextProperty, new Binding("podPdr"));
                podLabel.Style = (Style)FindResource("BodySmall");
                podLabel.TextColor = (Color)FindResource("Gray");
                podStack.Children.Add(podLabel);
                details.Children.Add(podStack);

                row.Children.Add(details);

                var radioButton = new RadioButton
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    GroupName = "filters",
                    ControlTemplate = (ControlTemplate)FindResource("CustomRadioTemplate")
                };
                radioButton.CheckedChanged += RadioButton_CheckedChanged;
                radioButton.SetBinding(RadioButton.ValueProperty, new Binding("."));
                radioButton.SetBinding(RadioButton.IsCheckedProperty, new Binding("isChecked"));
                row.Children.Add(radioButton);

                frame.Content = row;
                container.Children.Add(frame);
                container.Children.Add(new BoxView { HeightRequest = 10d });

                return container;
            });
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

#if false
        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
#endif
    }
}
