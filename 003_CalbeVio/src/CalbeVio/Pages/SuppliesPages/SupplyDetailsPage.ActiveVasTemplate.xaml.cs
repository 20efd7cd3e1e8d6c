/*
 * Builds in code the visual tree for one list row: a three-column grid with a subtitle, a price
 * block and an arrow icon, each bound to properties of the row's binding context. Tapping anywhere
 * on the grid raises root.vasActivedTapped with the row item itself as the command parameter.
 * Styles, colors and a converter come from FindResource, which checks the parent elements'
 * resource dictionaries before the application's. Two multi-triggers with identical conditions
 * strike through the regular price and show the discounted price together.
 */
using System;
using CalbeVio.Controls;
using Xamarin.Forms;

namespace CalbeVio.Pages
{
	public partial class SupplyDetailsPage : BaseContentPage
	{
		private sealed partial class it
		{
			internal object LoadDataTemplate()
			{
				Grid grid = new Grid();
				// The two star columns split whatever width the Auto icon column leaves, 40 to 60:
				// with 300 units and a 15-unit icon column, they get 114 and 171.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
				// The "." path binds to the whole binding context, so the handler receives the row
				// item rather than a single property.
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				// A new subscription is made for each row created from this template.
				tapGestureRecognizer.Tapped += new EventHandler(root.vasActivedTapped);
				grid.GestureRecognizers.Add(tapGestureRecognizer);

				Label subtitleLabel = new Label
				{
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Style = (Style)FindResource("labelSmall"),
					TextColor = (Color)FindResource("Purple"),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					VerticalTextAlignment = TextAlignment.Center
				};
				subtitleLabel.SetBinding(Label.TextProperty, "VasSubtitle");
				Grid.SetColumn(subtitleLabel, 0);
				grid.Children.Add(subtitleLabel);

				StackLayout priceLayout = new StackLayout
				{
					Margin = new Thickness(0.0),
					Padding = new Thickness(0.0)
				};
				// The column is set now, but the layout joins the grid only after both price
				// labels have been added to it.
				Grid.SetColumn(priceLayout, 1);

				Label priceLabel = new Label
				{
					LineBreakMode = LineBreakMode.CharacterWrap,
					MaxLines = 2,
					Style = (Style)FindResource("BodySmall"),
					TextColor = (Color)FindResource("Gray"),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};
				Span priceSpan = new Span();
				priceSpan.SetBinding(Span.TextProperty, "VasPriceCurrency");
				Span priceMonthSpan = new Span();
				priceMonthSpan.SetBinding(Span.TextProperty, "VasPriceMonth_Text");
				FormattedString priceText = new FormattedString();
				priceText.Spans.Add(priceSpan);
				priceText.Spans.Add(priceMonthSpan);
				priceLabel.FormattedText = priceText;

				// Both conditions must hold at once: VasGreenEmbedded matching "False" and the
				// converted discounted price matching "True".
				MultiTrigger strikethroughTrigger = new MultiTrigger(typeof(Label));
				strikethroughTrigger.Conditions.Add(new BindingCondition
				{
					Binding = new Binding("VasGreenEmbedded"),
					Value = "False"
				});
				strikethroughTrigger.Conditions.Add(new BindingCondition
				{
					Binding = new Binding("VasDiscountedPriceCurrency", converter: (IValueConverter)FindResource("visibleConverter")),
					Value = "True"
				});
				strikethroughTrigger.Setters.Add(new Setter
				{
					Property = Label.TextDecorationsProperty,
					Value = TextDecorations.Strikethrough
				});
				priceLabel.Triggers.Add(strikethroughTrigger);
				priceLayout.Children.Add(priceLabel);

				// Starts hidden, and only visibleTrigger shows it; when either condition stops
				// holding, the trigger's setter is undone and the label hides again.
				Label discountedPriceLabel = new Label
				{
					LineBreakMode = LineBreakMode.CharacterWrap,
					MaxLines = 2,
					Style = (Style)FindResource("BodySmall"),
					TextColor = (Color)FindResource("Gray"),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					IsVisible = false
				};
				Span discountedPriceSpan = new Span();
				discountedPriceSpan.SetBinding(Span.TextProperty, "VasDiscountedPriceCurrency");
				Span discountedPriceMonthSpan = new Span();
				// The same month suffix follows both the regular and the discounted amount.
				discountedPriceMonthSpan.SetBinding(Span.TextProperty, "VasPriceMonth_Text");
				FormattedString discountedPriceText = new FormattedString();
				discountedPriceText.Spans.Add(discountedPriceSpan);
				discountedPriceText.Spans.Add(discountedPriceMonthSpan);
				discountedPriceLabel.FormattedText = discountedPriceText;

				// These conditions repeat those of strikethroughTrigger, so changing one trigger
				// without the other can leave both prices showing without a strikethrough, or the
				// regular price struck with no discounted price shown.
				MultiTrigger visibleTrigger = new MultiTrigger(typeof(Label));
				visibleTrigger.Conditions.Add(new BindingCondition
				{
					Binding = new Binding("VasGreenEmbedded"),
					Value = "False"
				});
				visibleTrigger.Conditions.Add(new BindingCondition
				{
					Binding = new Binding("VasDiscountedPriceCurrency", converter: (IValueConverter)FindResource("visibleConverter")),
					Value = "True"
				});
				visibleTrigger.Setters.Add(new Setter
				{
					Property = VisualElement.IsVisibleProperty,
					Value = true
				});
				discountedPriceLabel.Triggers.Add(visibleTrigger);
				priceLayout.Children.Add(discountedPriceLabel);

				grid.Children.Add(priceLayout);

				IconSVG arrowIcon = new IconSVG
				{
					HeightRequest = 15.0,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 15.0
				};
				arrowIcon.SetValue(IconSVG.ResourceIdProperty, "right_arrow.svg");
				Grid.SetColumn(arrowIcon, 2);
				grid.Children.Add(arrowIcon);

				return grid;
			}

			/// <summary>
			/// Walks parentValues in order and returns the first match from a VisualElement's own
			/// Resources, skipping entries of any other type. A null parentValues goes straight to
			/// the application dictionary.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (object parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
						{
							return value;
						}
					}
				}
				// The ResourceDictionary indexer throws when the key is absent, and the casts at
				// the call sites throw if the resource has a different type.
				return Application.Current.Resources[key];
			}
		}
	}
}
