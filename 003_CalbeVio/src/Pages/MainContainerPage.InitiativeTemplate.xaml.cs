/*
 * Builds a two-column row showing the two initiatives of a bound tuple as side-by-side cards, each
 * hidden when its initiative is null and sending clicks to the shared card handler.
 */
using CalbeVio.Controls;
using CalbeVio.Model;
using Xamarin.Forms;
namespace CalbeVio.Pages;

public partial class MainContainerPage
{
	private object LoadInitiativePairTemplate()
	{
		var grid = new Grid();
		// Two equal star widths give each card half the row.
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
		grid.Children.Add(CreateInitiativeCard(0, nameof(CMS_Initiative_Tuple.Initiative1)));
		grid.Children.Add(CreateInitiativeCard(1, nameof(CMS_Initiative_Tuple.Initiative2)));
		return grid;
	}

	private InitiativeCard CreateInitiativeCard(int column, string path)
	{
		var card = new InitiativeCard();
		Grid.SetColumn(card, column);
		// Visibility and the card's data bind to the same path, so an empty slot hides its card.
		card.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: FindNullVisibilityConverter()));
		card.HorizontalOptions = LayoutOptions.Fill;
		card.SetBinding(InitiativeCard.InitiativeProperty, new Binding(path));
		card.ClickOnCard += InitiativeCard_Clicked;
		return card;
	}

	private IValueConverter FindNullVisibilityConverter()
	{
		// Looks in the page's own resources first, then falls back to the application's.
		if (Resources != null && Resources.TryGetValue("nullVisibilityConverter", out var converter))
		{
			return (IValueConverter)converter;
		}
		return (IValueConverter)Application.Current.Resources["nullVisibilityConverter"];
	}
}
