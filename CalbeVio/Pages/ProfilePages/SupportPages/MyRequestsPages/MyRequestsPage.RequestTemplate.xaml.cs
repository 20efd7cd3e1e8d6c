/*
 * Builds, in code, the list cell for one support request: a padded card with a soft shadow,
 * showing the case type, a status badge, an optional parent badge, and the request number and
 * creation date. Each label binds to a property of the cell's binding context. Data triggers
 * recolor a control or swap its text when those values match a translated string or are empty.
 * Colors and styles come from FindResource, and display strings come from Translate.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Helpers;
using Sharpnado.Shades;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.MyRequestsPages
{
    public partial class MyRequestsPage : BaseContentPage
    {
        /// <summary>
        /// Builds a new set of controls, bindings and triggers on every call, so no two cells share
        /// them.
        /// </summary>
        private ViewCell LoadDataTemplate()
        {
            var cell = new ViewCell();

            var container = new StackLayout { Padding = new Thickness(5) };
            var tap = new TapGestureRecognizer();
            tap.Tapped += CellRequest_Tapped;
            // The "." path binds to the whole item behind the row, so the tap handler receives
            // that item as its command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            container.GestureRecognizers.Add(tap);

            var shade = new Shade
            {
                Opacity = 0.5,
                Offset = new Point(0, 5),
                BlurRadius = 12
            };
            var shadows = new Shadows();
            // The shades are set as a read-only list holding a single shade, which gives a
            // downward offset and blur of half opacity under the card.
            shadows.SetValue(Shadows.ShadesProperty, new List<Shade> { shade }.AsReadOnly());

            var frame = new Frame
            {
                HasShadow = false,
                CornerRadius = 8,
                BackgroundColor = (Color)FindResource("White")
            };

            var nameScope = new NameScope();
            // The name scope lets the card frame be looked up as "frame" from the cell; StyleId
            // carries the same string on the frame itself.
            NameScope.SetNameScope(cell, nameScope);
            ((INameScope)nameScope).RegisterName("frame", frame);
            frame.StyleId = "frame";

            var content = new StackLayout { Spacing = 15 };

            var typeLabel = new Label
            {
                Style = (Style)FindResource("Headline3"),
                TextColor = (Color)FindResource("Purple")
            };
            typeLabel.SetBinding(Label.TextProperty, "caseType");
            // When caseType equals the empty string, this trigger replaces the bound text with the
            // translated "Other" label.
            typeLabel.Triggers.Add(CreateTrigger(typeof(Label), "caseType", "", Label.TextProperty, Translate("Lbl_Profilo_Support_MyRequests_Other")));
            content.Children.Add(typeLabel);

            var badges = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            // The green colors are the default look, kept for any status that none of the triggers
            // below matches.
            var statusFrame = CreateBadgeFrame("UltraLightGreen");
            var statusLabel = new Label
            {
                Style = (Style)FindResource("Tiny"),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("GreenEntry")
            };
            statusLabel.SetBinding(Label.TextProperty, "caseStatus");
            // Each call adds one trigger to the badge and one to the label. caseStatus must hold
            // the translated text to match, so Closed and Cancelled turn red and the three
            // in-progress states turn orange.
            AddStatusTriggers(statusFrame, statusLabel, "Lbl_Profilo_Support_MyRequests_Closed", "LightRed", "Red");
            AddStatusTriggers(statusFrame, statusLabel, "Lbl_Profilo_Support_MyRequests_Cancelled", "LightRed", "Red");
            AddStatusTriggers(statusFrame, statusLabel, "Lbl_Profilo_Support_MyRequests_Working", "UltraLightOrange", "Orange");
            AddStatusTriggers(statusFrame, statusLabel, "Lbl_Profilo_Support_MyRequests_WorkingAgain", "UltraLightOrange", "Orange");
            AddStatusTriggers(statusFrame, statusLabel, "Lbl_Profilo_Support_MyRequests_Waiting", "UltraLightOrange", "Orange");
            statusFrame.Content = statusLabel;
            badges.Children.Add(statusFrame);

            var parentFrame = CreateBadgeFrame("Secondary");
            // With an empty parentTitle the badge background becomes transparent, leaving only an
            // empty label and so no visible pill.
            parentFrame.Triggers.Add(CreateTrigger(typeof(Frame), "parentTitle", "", VisualElement.BackgroundColorProperty, FindResource("Transparent")));
            var parentLabel = new Label
            {
                Style = (Style)FindResource("Tiny"),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("Gray")
            };
            parentLabel.SetBinding(Label.TextProperty, "parentTitle");
            parentFrame.Content = parentLabel;
            badges.Children.Add(parentFrame);

            content.Children.Add(badges);

            content.Children.Add(CreateField("Lbl_Profilo_Support_MyRequests_NumberRequest", new Binding("caseCode")));
            // The format gives a two-digit day, the full month name in the current culture and a
            // four-digit year.
            content.Children.Add(CreateField("Lbl_Profilo_Support_MyRequests_Date", new Binding("caseCreationDate", stringFormat: "{0:dd MMMM yyyy}")));

            frame.Content = content;
            shadows.Content = frame;
            container.Children.Add(shadows);
            // The 10-unit box adds the gap below each card.
            container.Children.Add(new BoxView { HeightRequest = 10 });

            cell.View = container;
            return cell;
        }

        private Frame CreateBadgeFrame(string backgroundKey)
        {
            // A corner radius of 11 is half the 22-unit height, which rounds both ends into a
            // pill.
            return new Frame
            {
                HasShadow = false,
                HeightRequest = 22,
                CornerRadius = 11,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = (Color)FindResource(backgroundKey),
                Margin = new Thickness(0),
                Padding = new Thickness(8, 0)
            };
        }

        private void AddStatusTriggers(Frame badge, Label label, string statusKey, string backgroundKey, string textColorKey)
        {
            // The key is translated once, so the badge trigger and the label trigger compare
            // against the same value.
            object status = Translate(statusKey);
            badge.Triggers.Add(CreateTrigger(typeof(Frame), "caseStatus", status, VisualElement.BackgroundColorProperty, FindResource(backgroundKey)));
            label.Triggers.Add(CreateTrigger(typeof(Label), "caseStatus", status, Label.TextColorProperty, FindResource(textColorKey)));
        }

        private StackLayout CreateField(string titleKey, Binding valueBinding)
        {
            var field = new StackLayout { Spacing = 0 };

            var titleLabel = new Label
            {
                Text = (string)Translate(titleKey),
                Style = (Style)FindResource("labelSmall"),
                TextColor = (Color)FindResource("Purple")
            };
            field.Children.Add(titleLabel);

            var valueLabel = new Label
            {
                Style = (Style)FindResource("BodySmall"),
                TextColor = (Color)FindResource("Gray")
            };
            valueLabel.SetBinding(Label.TextProperty, valueBinding);
            field.Children.Add(valueLabel);

            return field;
        }

        private static DataTrigger CreateTrigger(Type targetType, string path, object value, BindableProperty property, object setterValue)
        {
            // The binding path resolves against the target's binding context. The setter applies
            // while the bound value equals Value and is undone when it stops matching.
            var trigger = new DataTrigger(targetType)
            {
                Binding = new Binding(path),
                Value = value
            };
            trigger.Setters.Add(new Setter { Property = property, Value = setterValue });
            return trigger;
        }

        private static object Translate(string key)
        {
            // The extension's ProvideValue is called directly with a null service provider,
            // outside any XAML parse.
            return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private object FindResource(string key)
        {
            // Page resources take precedence. Otherwise the application dictionary's indexer is
            // used, which throws if the key is absent there too.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
