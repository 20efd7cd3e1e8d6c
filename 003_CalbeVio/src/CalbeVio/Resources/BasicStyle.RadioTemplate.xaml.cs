/*
 * Builds a radio-button template's visual tree in code and returns its root grid. The grid holds a
 * checked indicator (a ring with a smaller dot inside), an unchecked circle and a content
 * presenter. A visual state group switches the two indicators' IsVisible by the names registered
 * in the grid's name scope. Brushes are looked up by key, first through parentValues and then in
 * the application's resources.
 */
using System.Collections.Generic;
using CalbeVio.Controls;
using CalbeVio.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Resources
{
    public partial class BasicStyle : ResourceDictionary
    {
        private sealed partial class cs
        {
            /// <summary>
            /// Each call builds new elements and a new name scope.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var radioGrid = new Grid();
                var checkedCircle = new Grid();
                var uncheckedCircle = new Ellipse();
                var contentPresenter = new ContentPresenter();

                // The Setters' TargetName strings are resolved against this scope on the root
                // grid, so they must match the registered names exactly.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(radioGrid, nameScope);
                nameScope.RegisterName("CheckedCircle", checkedCircle);
                // StyleId is set only when it is still null, so an identifier that is already
                // there is kept.
                if (checkedCircle.StyleId == null)
                    checkedCircle.StyleId = "CheckedCircle";
                nameScope.RegisterName("UncheckedCircle", uncheckedCircle);
                if (uncheckedCircle.StyleId == null)
                    uncheckedCircle.StyleId = "UncheckedCircle";

                // Checked shows the ring-and-dot grid and hides the gray circle. Unchecked does
                // the reverse, so in either state exactly one indicator is visible.
                var checkedState = new VisualState { Name = "Checked" };
                checkedState.Setters.Add(new Setter
                {
                    TargetName = "CheckedCircle",
                    Property = VisualElement.IsVisibleProperty,
                    Value = true
                });
                checkedState.Setters.Add(new Setter
                {
                    TargetName = "UncheckedCircle",
                    Property = VisualElement.IsVisibleProperty,
                    Value = false
                });

                var uncheckedState = new VisualState { Name = "Unchecked" };
                uncheckedState.Setters.Add(new Setter
                {
                    TargetName = "CheckedCircle",
                    Property = VisualElement.IsVisibleProperty,
                    Value = false
                });
                uncheckedState.Setters.Add(new Setter
                {
                    TargetName = "UncheckedCircle",
                    Property = VisualElement.IsVisibleProperty,
                    Value = true
                });

                var checkState = new VisualStateGroup { Name = "CheckeState" };
                checkState.States.Add(checkedState);
                checkState.States.Add(uncheckedState);

                var visualStateGroups = new VisualStateGroupList { checkState };
                // The state groups are attached to the root grid, so a state change on the root
                // drives these setters.
                radioGrid.SetValue(VisualStateManager.VisualStateGroupsProperty, visualStateGroups);

                // Outer ring: white fill, 2-unit pink stroke, 24 by 24, centered.
                Ellipse ellipse = new Ellipse();
                ellipse.SetValue(Shape.FillProperty, new SolidColorBrush(Color.White));
                ((Shape)ellipse).Stroke = FindBrush("PinkBrush");
                ellipse.SetValue(Shape.StrokeThicknessProperty, 2.0);
                ellipse.SetValue(VisualElement.HeightRequestProperty, 24.0);
                ellipse.SetValue(VisualElement.WidthRequestProperty, 24.0);
                ellipse.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                ellipse.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                checkedCircle.Children.Add(ellipse);

                // The inner dot is 14 by 14 and centered inside the 24-unit ring, which leaves (24
                // - 14) / 2 = 5 units on each side.
                Ellipse ellipse1 = new Ellipse();
                ((Shape)ellipse1).Fill = FindBrush("PinkBrush");
                // A zero stroke means the dot is drawn by its fill alone.
                ellipse1.SetValue(Shape.StrokeThicknessProperty, 0.0);
                ellipse1.SetValue(VisualElement.HeightRequestProperty, 14.0);
                ellipse1.SetValue(VisualElement.WidthRequestProperty, 14.0);
                ellipse1.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                ellipse1.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                checkedCircle.Children.Add(ellipse1);
                // No rows or columns are defined, so all children share one cell and overlap,
                // centered.
                radioGrid.Children.Add(checkedCircle);

                uncheckedCircle.SetValue(VisualElement.HeightRequestProperty, 24.0);
                uncheckedCircle.SetValue(VisualElement.WidthRequestProperty, 24.0);
                ((Shape)uncheckedCircle).Fill = FindBrush("Secondary");
                ((Shape)uncheckedCircle).Stroke = FindBrush("GrayBrush");
                uncheckedCircle.SetValue(Shape.StrokeThicknessProperty, 2.0);
                uncheckedCircle.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                uncheckedCircle.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                radioGrid.Children.Add(uncheckedCircle);
                // The content presenter is added last, so it draws above both circles.
                radioGrid.Children.Add(contentPresenter);
                return radioGrid;
            }

            /// <summary>
            /// Checks each entry of parentValues in order. A ResourceDictionary is searched
            /// directly, and a VisualElement through its Resources. The first match wins. A value
            /// that is not a Brush fails the cast and throws InvalidCastException.
            /// </summary>
            private Brush FindBrush(string key)
            {
                foreach (var parent in parentValues)
                {
                    var resources = parent as ResourceDictionary ?? (parent as VisualElement)?.Resources;
                    if (resources != null && resources.TryGetValue(key, out var value))
                        return (Brush)value;
                }
                // Application resources are searched only when no parent entry has the key. If
                // that also fails, the method throws instead of returning null.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                    return (Brush)applicationValue;
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
