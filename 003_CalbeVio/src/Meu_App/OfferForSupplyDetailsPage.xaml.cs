/*
 * Builds in code the item template for a row that pairs an icon with a text label, both bound to
 * the item's properties. The label's style and color come from resources looked up first on the
 * page and then on the application.
 */
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Models.Request;
using CalbeVio.Objects;
using CalbeVio.Resources.Languages;
using CalbeVio.Service.User;
using CalbeVio.Service.Supply;
using CalbeVio.Service.Utils;
using CalbeVio.SoundPlayer;
using Sharpnado.Shadows;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BaseDisplayInfo = CalbeVio.Models.BaseDisplayInfo;
using CalbeVio.Pages.SuppliesPages;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages
{
    public partial class OfferForSupplyDetailsPage : BaseContentPage
    {
        DataTemplate CreateVasPointTemplate()
        {
            // The factory runs once per item, so each row gets its own new layout and views.
            return new DataTemplate(() =>
            {
                var layout = new FlexLayout
                {
                    Direction = FlexDirection.Row,
                    JustifyContent = FlexJustify.SpaceBetween
                };

                var icon = new Controls.IconSVG();
                // With relative basis, the icon takes 10% and the label 88% of the row width, and
                // SpaceBetween turns the remaining 2% into the gap.
                FlexLayout.SetBasis(icon, new FlexBasis(0.10f, true));
                icon.SetBinding(Controls.IconSVG.ResourceUrlProperty, "VarPointImage_Url");
                icon.HeightRequest = 30d;
                icon.WidthRequest = 30d;
                layout.Children.Add(icon);

                var label = new Label();
                FlexLayout.SetBasis(label, new FlexBasis(0.88f, true));
                label.SetBinding(Label.TextProperty, "VasPointText");
                // The style and color are applied only when the key exists with the expected type,
                // so a missing resource leaves the label's defaults.
                if (FindTemplateResource("labelSmall") is Style style)
                    label.Style = style;
                if (FindTemplateResource("Purple") is Color color)
                    label.TextColor = color;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.VerticalOptions = LayoutOptions.Center;
                layout.Children.Add(label);

                return layout;
            });
        }

        object FindTemplateResource(string key)
        {
            // Page resources take precedence over application resources with the same key, and
            // null means neither has it.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
