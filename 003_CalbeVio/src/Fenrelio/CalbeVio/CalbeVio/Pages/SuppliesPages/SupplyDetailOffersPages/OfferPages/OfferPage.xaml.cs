/*
 * Builds the list item template for this page: for each bound item it creates a tappable row with
 * the item's title and address, a coloured status badge and a right-arrow icon. The constructor
 * loads the XAML and then assigns ItemTemplate a factory that runs once per item. Styles and
 * colours are read by key from the application's resource dictionary. Status colours switch
 * through data triggers on statusCode, and taps go to Supply_Tapped with the item itself as the
 * command parameter.
 */
using CalbeVio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferPage : BaseContentPage
    {
        public OfferPage()
        {
            InitializeComponent();
            // The lambda runs every time the template is inflated, so each row gets its own views,
            // gesture recognizer and triggers; rows share only the resource values.
            ItemTemplate = new DataTemplate(() =>
            {
                StackLayout pociWrapperFirst = new StackLayout();
                // Attaching a new NameScope to the root gives each inflated row its own scope for
                // element names.
                NameScope.SetNameScope(pociWrapperFirst, new NameScope());
                // Nesting is first (the tap target), then second (a horizontal row with 20 left
                // and right and 10 top and bottom padding), then third (the vertical text column),
                // with the arrow beside third.
                StackLayout pociWrapperSecond = new StackLayout
                {
                    Padding = new Thickness(20,10),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                StackLayout pociWrapperThird = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                };
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += Supply_Tapped;
                // A Binding with no path binds to the BindingContext itself, so the
                // CommandParameter is the whole data item rather than one of its properties.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding());

                pociWrapperFirst.GestureRecognizers.Add(tapGestureRecognizer);
                // The resource indexer throws if the key is absent, while "as Style" yields null
                // if the entry is not a Style.
                Label title = new Label() { Style = Xamarin.Forms.Application.Current.Resources["labelSmall"] as Style};
                title.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Purple"];
                title.SetBinding(Label.TextProperty, new Binding("title"));

                pociWrapperThird.Children.Add(title);
                Label text = new Label() { Style = Xamarin.Forms.Application.Current.Resources["CaptionLight"] as Style };
                text.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["LightGray"];
                text.SetBinding(Label.TextProperty, new Binding("address"));

                pociWrapperThird.Children.Add(text);

                // CornerRadius 11 is half of HeightRequest 22, which gives the badge rounded pill
                // ends.
                Frame state = new Frame
                {
                    HasShadow = false, CornerRadius = 11, HeightRequest = 22, Padding = new Thickness(8, 0),
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                // The triggers compare statusCode with exact strings, so any value other than
                // "Active" or "Pending" matches neither and the badge keeps its default
                // background.
                state.Triggers.Add(new DataTrigger(typeof(Frame)) {
                    Binding = new Binding("statusCode"),
                    Value = "Active",
                    Setters = {
                        new Setter {
                            Property = Frame.BackgroundColorProperty,
                            Value = (Color)Application.Current.Resources["UltraLightGreen"]
                        }
                    }
                });

                state.Triggers.Add(new DataTrigger(typeof(Frame)) {
                    Binding = new Binding("statusCode"),
                    Value = "Pending",
                    Setters = {
                        new Setter {
                            Property = Frame.BackgroundColorProperty,
                            Value = (Color)Application.Current.Resources["UltraLightOrange"]
                        }
                    }
                });
                StackLayout stateWrapper = new StackLayout();
                // LightOrange is the default text colour, and the "Pending" trigger sets that same
                // colour, so only "Active" visibly changes the label.
                Label stateLabel = new Label() {Style = (Xamarin.Forms.Application.Current.Resources["labelxs"] as Style), HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.CenterAndExpand};
                stateLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["LightOrange"];
                stateLabel.SetBinding(Label.TextProperty, new Binding("statusTitle"));
                
                stateLabel.Triggers.Add(new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("statusCode"),
                    Value = "Active",
                    Setters = {
                        new Setter {
                            Property = Label.TextColorProperty,
                            Value = (Color)Application.Current.Resources["GreenEntry"]
                        }
                    }
                });

                stateLabel.Triggers.Add(new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("statusCode"),
                    Value = "Pending",
                    Setters = {
                        new Setter {
                            Property = Label.TextColorProperty,
                            Value = (Color)Application.Current.Resources["LightOrange"]
                        }
                    }
                });

                stateWrapper.Children.Add(stateLabel);
                // A Frame holds a single Content view, so the label is placed inside a
                // StackLayout.
                state.Content = stateWrapper;
                pociWrapperThird.Children.Add(state);
                pociWrapperSecond.Children.Add(pociWrapperThird);
                // EndAndExpand pushes the icon to the right end of the horizontal row.
                IconSVG arrow = new IconSVG
                {
                    ResourceId = "arrowRight.svg",
                    HeightRequest = 15,
                    WidthRequest = 15,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                pociWrapperSecond.Children.Add(arrow);
                pociWrapperFirst.Children.Add(pociWrapperSecond);

                // The outermost layout carries the tap recognizer, so a tap anywhere on the row
                // raises Supply_Tapped.
                return pociWrapperFirst;
            });
        }
    }
}
