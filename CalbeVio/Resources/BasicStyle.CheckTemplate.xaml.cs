/*
 * Builds, in code, a circular check indicator and can also load this resource dictionary's XAML at
 * runtime. The checked look is an outlined ring with an inner dot, and the unchecked look is a
 * plain outlined circle. A ContentPresenter sits on top of both. Brushes are looked up by key,
 * first here and then in the application's resources. The "Checked" and "Unchecked" states swap
 * which circle is visible by name, so both names must be registered in the root's name scope.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Resources
{
    public partial class BasicStyle : ResourceDictionary
    {
        void __InitComponentRuntime()
        {
            // Fills this dictionary from its XAML, so the keys defined there become visible to
            // FindResource.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(BasicStyle));
        }

        private object FindResource(string key)
        {
            // A local entry wins over an application entry with the same key. A key found nowhere
            // yields null, and casting that null to Brush leaves the stroke or fill unset.
            if (TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private Grid CreateCheckTemplateContent()
        {
            var root = new Grid();
            var nameScope = new NameScope();
            // The setters' TargetName values resolve against the names registered in this scope.
            NameScope.SetNameScope(root, nameScope);

            var checkedCircle = new Grid();
            var uncheckedCircle = new Ellipse();

            ((INameScope)nameScope).RegisterName("CheckedCircle", checkedCircle);
            // Only a null StyleId is replaced, so one that is already set is kept.
            if (checkedCircle.StyleId == null)
                checkedCircle.StyleId = "CheckedCircle";
            ((INameScope)nameScope).RegisterName("UncheckedCircle", uncheckedCircle);
            if (uncheckedCircle.StyleId == null)
                uncheckedCircle.StyleId = "UncheckedCircle";

            var checkedState = new VisualState { Name = "Checked" };
            checkedState.Setters.Add(new Setter { TargetName = "CheckedCircle", Property = VisualElement.IsVisibleProperty, Value = true });
            checkedState.Setters.Add(new Setter { TargetName = "UncheckedCircle", Property = VisualElement.IsVisibleProperty, Value = false });

            var uncheckedState = new VisualState { Name = "Unchecked" };
            uncheckedState.Setters.Add(new Setter { TargetName = "CheckedCircle", Property = VisualElement.IsVisibleProperty, Value = false });
            uncheckedState.Setters.Add(new Setter { TargetName = "UncheckedCircle", Property = VisualElement.IsVisibleProperty, Value = true });

            var checkStateGroup = new VisualStateGroup { Name = "CheckeState" };
            checkStateGroup.States.Add(checkedState);
            checkStateGroup.States.Add(uncheckedState);

            var groups = new VisualStateGroupList();
            groups.Add(checkStateGroup);
            // Visibility alone is toggled, so once either state is applied exactly one circle
            // shows.
            root.SetValue(VisualStateManager.VisualStateGroupsProperty, groups);

            var outerRing = new Ellipse
            {
                Fill = new SolidColorBrush(Color.White),
                Stroke = (Brush)FindResource("PinkBrush"),
                StrokeThickness = 2d,
                HeightRequest = 24d,
                WidthRequest = 24d,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            checkedCircle.Children.Add(outerRing);

            // The 24 by 24 ring and the 14 by 14 dot are both centered, so (24 - 14) / 2 = 5 units
            // separate the dot's edge from the ring's outer edge.
            var innerDot = new Ellipse
            {
                Fill = (Brush)FindResource("PinkBrush"),
                StrokeThickness = 0d,
                HeightRequest = 14d,
                WidthRequest = 14d,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            checkedCircle.Children.Add(innerDot);
            root.Children.Add(checkedCircle);

            uncheckedCircle.HeightRequest = 24d;
            uncheckedCircle.WidthRequest = 24d;
            uncheckedCircle.Fill = new SolidColorBrush(Color.White);
            uncheckedCircle.Stroke = (Brush)FindResource("PurpleBrush");
            uncheckedCircle.StrokeThickness = 2d;
            uncheckedCircle.HorizontalOptions = LayoutOptions.Center;
            uncheckedCircle.VerticalOptions = LayoutOptions.Center;
            root.Children.Add(uncheckedCircle);

            // This presenter is added last, so it shares the single grid cell and draws above both
            // circles.
            root.Children.Add(new ContentPresenter());
            return root;
        }
    }
}
