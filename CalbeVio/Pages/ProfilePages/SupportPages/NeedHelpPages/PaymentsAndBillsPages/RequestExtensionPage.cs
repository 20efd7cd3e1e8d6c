/*
 * Builds, in code, the item template for a list of bills from which the user picks one. Each item
 * becomes a tappable framed card showing the bill number, the price with a currency label and a
 * supply code, plus a radio button tied to the item and its isChecked flag. Data triggers recolour
 * the border and choose the code title from the commodity type. Colours, styles and the radio
 * control template come from GetStaticResource, which searches the page's resources before the
 * application's. Texts come from TranslateText, and taps and check changes go to the page's
 * TapGestureRecognizer_Tapped and RadioButton_CheckedChanged handlers.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Helpers;
using CalbeVio.ViewModels;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    public partial class RequestExtensionPage : BaseContentPage
    {
        private DataTemplate CreateBillTemplate()
        {
            // The lambda runs for every item view the list creates, so each card gets its own
            // views, triggers and event subscriptions, and its binding context is one bill item.
            return new DataTemplate(() =>
            {
                var container = new StackLayout { Orientation = StackOrientation.Vertical };

                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += TapGestureRecognizer_Tapped;
                // Binding(".") passes the whole bound bill as the command parameter, so a tap can
                // tell which bill was hit.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                container.GestureRecognizers.Add(tapGesture);

                var frame = new Frame
                {
                    StyleId = "frame",
                    HasShadow = false,
                    CornerRadius = 8f,
                    BackgroundColor = (Color)GetStaticResource("White"),
                    BorderColor = (Color)GetStaticResource("Gray")
                };

                // The two triggers switch the border between Gray and Pink as isChecked changes.
                // The Gray set on the frame above still shows when neither trigger matches.
                var uncheckedTrigger = new DataTrigger(typeof(Frame)) { Binding = new Binding("isChecked"), Value = "false" };
                uncheckedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = GetStaticResource("Gray") });
                frame.Triggers.Add(uncheckedTrigger);

                var checkedTrigger = new DataTrigger(typeof(Frame)) { Binding = new Binding("isChecked"), Value = "true" };
                checkedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = GetStaticResource("Pink") });
                frame.Triggers.Add(checkedTrigger);

                var content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(10, 5)
                };

                var details = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 10
                };

                var numberSection = new StackLayout { Spacing = 3 };
                numberSection.Children.Add(new Label
                {
                    Text = TranslateText("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestExtension_NumberBills"),
                    TextColor = (Color)GetStaticResource("Purple")
                });
                var numberLabel = new Label
                {
                    Style = (Style)GetStaticResource("BodySmall"),
                    TextColor = (Color)GetStaticResource("Gray")
                };
                // Bindings use the item's property names exactly as written here, so renaming a
                // model property silently blanks the label.
                numberLabel.SetBinding(Label.TextProperty, "id");
                numberSection.Children.Add(numberLabel);
                details.Children.Add(numberSection);

                var priceSection = new StackLayout { Spacing = 3 };
                priceSection.Children.Add(new Label
                {
                    Text = TranslateText("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestExtension_Price"),
                    Style = (Style)GetStaticResource("labelSmall"),
                    TextColor = (Color)GetStaticResource("Purple")
                });
                // The price line joins three spans: the bound price, a space and the translated
                // currency label. A price of 45.20 shows as "45.20" followed by a space and that
                // label.
                var priceSpan = new Span();
                priceSpan.SetBinding(Span.TextProperty, "price");
                var priceText = new FormattedString();
                priceText.Spans.Add(priceSpan);
                priceText.Spans.Add(new Span { Text = " " });
                priceText.Spans.Add(new Span { Text = TranslateText("Lbl_currency") });
                priceSection.Children.Add(new Label
                {
                    Style = (Style)GetStaticResource("BodySmall"),
                    TextColor = (Color)GetStaticResource("Gray"),
                    FormattedText = priceText
                });
                details.Children.Add(priceSection);

                var codeSection = new StackLayout { Spacing = 3 };
                // The title starts as the POD text. "luce" keeps it, "gas" switches it to the PDR
                // text, and any other commodity value leaves the POD default.
                var codeTitle = new Label
                {
                    Text = TranslateText("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestExtension_CodePod"),
                    Style = (Style)GetStaticResource("labelSmall"),
                    TextColor = (Color)GetStaticResource("Purple")
                };
                var electricityTrigger = new DataTrigger(typeof(Label)) { Binding = new Binding("commodityType"), Value = "luce" };
                electricityTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextProperty,
                    Value = TranslateText("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestExtension_CodePod")
                });
                codeTitle.Triggers.Add(electricityTrigger);
                var gasTrigger = new DataTrigger(typeof(Label)) { Binding = new Binding("commodityType"), Value = "gas" };
                gasTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextProperty,
                    Value = TranslateText("Lbl_Profilo_Support_NeedHelp_PaymentsAndBills_RequestExtension_CodePdr")
                });
                codeTitle.Triggers.Add(gasTrigger);
                codeSection.Children.Add(codeTitle);
                var codeLabel = new Label
                {
                    Style = (Style)GetStaticResource("BodySmall"),
                    TextColor = (Color)GetStaticResource("Gray")
                };
                codeLabel.SetBinding(Label.TextProperty, "podPdr");
                codeSection.Children.Add(codeLabel);
                details.Children.Add(codeSection);

                content.Children.Add(details);

                // Sharing the group name "filters" makes the radio buttons on all cards mutually
                // exclusive, so checking one bill unchecks the others.
                var radioButton = new RadioButton
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    GroupName = "filters",
                    ControlTemplate = (ControlTemplate)GetStaticResource("CustomRadioTemplate")
                };
                radioButton.CheckedChanged += RadioButton_CheckedChanged;
                // Binding Value to the whole item lets the CheckedChanged handler get the bill
                // from the sender's Value. IsChecked follows the item's isChecked, which also
                // drives the border triggers.
                radioButton.SetBinding(RadioButton.ValueProperty, new Binding("."));
                radioButton.SetBinding(RadioButton.IsCheckedProperty, "isChecked");
                content.Children.Add(radioButton);

                frame.Content = content;
                container.Children.Add(frame);

                // A 10-unit spacer below each card separates consecutive bills.
                container.Children.Add(new BoxView { HeightRequest = 10 });

                return container;
            });
        }

        /// <summary>
        /// The lookup searches the page's own dictionary first, so a page key overrides an
        /// application key with the same name. If the key is in neither dictionary, the application
        /// indexer fails, and callers cast the result, so a wrong type also fails.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private static string TranslateText(string key)
        {
            // Calls the XAML translate extension directly with a null service provider, turning a
            // resource key into its translated string from code.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
