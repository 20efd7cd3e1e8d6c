// Stand-in for Xamarin.Forms (not served here): layouts and content holders (StackLayout, Grid, AbsoluteLayout, FlexLayout, ContentView, ScrollView, Frame, BindableLayout).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    internal class ChildList<T> : ObservableCollection<T> where T : Element
    {
        readonly Element _owner;
        public ChildList(Element owner) { _owner = owner; }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _owner.AddLogical(item, index);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            _owner.RemoveLogical(item);
        }

        protected override void SetItem(int index, T item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            var old = this.ToList();
            base.ClearItems();
            foreach (var e in old) _owner.RemoveLogical(e);
        }
    }

    public abstract class Layout : View
    {
        public static readonly BindableProperty IsClippedToBoundsProperty = BindableProperty.Create(nameof(IsClippedToBounds), typeof(bool), typeof(Layout), false);
        public static readonly BindableProperty CascadeInputTransparentProperty = BindableProperty.Create(nameof(CascadeInputTransparent), typeof(bool), typeof(Layout), true);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness),
            defaultValueCreator: b => b is Frame ? new Thickness(20) : default(Thickness));

        public bool IsClippedToBounds { get => (bool)GetValue(IsClippedToBoundsProperty); set => SetValue(IsClippedToBoundsProperty, value); }
        public bool CascadeInputTransparent { get => (bool)GetValue(CascadeInputTransparentProperty); set => SetValue(CascadeInputTransparentProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        public event EventHandler LayoutChanged;

        /// <summary>
        /// Only raises LayoutChanged, with no measuring or arranging; Xamarin.Forms re-runs the
        /// layout pass for this layout here.
        /// </summary>
        public void ForceLayout() => LayoutChanged?.Invoke(this, EventArgs.Empty);
        /// <summary>
        /// These two are empty here, so the order of the children never changes; in Xamarin.Forms
        /// they move the view to the top or to the bottom of the z-order.
        /// </summary>
        public void RaiseChild(View view) { }
        public void LowerChild(View view) { }
        /// <summary>
        /// These three do nothing in this stub, so no layout here ever positions or sizes its
        /// children. In Xamarin.Forms, LayoutChildren is abstract and each layout arranges its
        /// children there, while the other two invalidate and redo the layout.
        /// </summary>
        protected virtual void LayoutChildren(double x, double y, double width, double height) { }
        protected void UpdateChildrenLayout() { }
        protected virtual void InvalidateLayout() { }
    }

    [ContentProperty(nameof(Children))]
    public abstract class Layout<T> : Layout where T : View
    {
        readonly ChildList<T> _children;

        protected Layout() { _children = new ChildList<T>(this); }

        public new IList<T> Children => _children;

        protected virtual void OnAdded(T view) { }
        protected virtual void OnRemoved(T view) { }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child is T t) OnAdded(t);
        }

        protected override void OnChildRemoved(Element child, int oldLogicalIndex)
        {
            base.OnChildRemoved(child, oldLogicalIndex);
            if (child is T t) OnRemoved(t);
        }
    }

    public class StackLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(StackLayout), 6d);

        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
    }

    public abstract class DefinitionCollection<T> : IList<T>, ICollection<T> where T : IDefinition
    {
        readonly List<T> _list = new List<T>();
        internal DefinitionCollection() { }
        public T this[int index] { get => _list[index]; set => _list[index] = value; }
        public int Count => _list.Count;
        public bool IsReadOnly => false;
        public void Add(T item) => _list.Add(item);
        public void Clear() => _list.Clear();
        public bool Contains(T item) => _list.Contains(item);
        public void CopyTo(T[] array, int arrayIndex) => _list.CopyTo(array, arrayIndex);
        public IEnumerator<T> GetEnumerator() => _list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _list.GetEnumerator();
        public int IndexOf(T item) => _list.IndexOf(item);
        public void Insert(int index, T item) => _list.Insert(index, item);
        public bool Remove(T item) => _list.Remove(item);
        public void RemoveAt(int index) => _list.RemoveAt(index);
        /// <summary>
        /// This event is never raised here. In Xamarin.Forms it fires when the size of a row or
        /// column definition changes, so the grid can lay itself out again.
        /// </summary>
        public event EventHandler ItemSizeChanged;
    }

    public interface IDefinition { }

    public sealed class RowDefinition : BindableObject, IDefinition
    {
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), GridLength.Star);
        public RowDefinition() { }
        public RowDefinition(GridLength height) { Height = height; }
        public GridLength Height { get => (GridLength)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
    }

    public sealed class ColumnDefinition : BindableObject, IDefinition
    {
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), GridLength.Star);
        public ColumnDefinition() { }
        public ColumnDefinition(GridLength width) { Width = width; }
        public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
    }

    [TypeConverter(typeof(RowDefinitionCollectionTypeConverter))]
    public sealed class RowDefinitionCollection : DefinitionCollection<RowDefinition> { }

    [TypeConverter(typeof(ColumnDefinitionCollectionTypeConverter))]
    public sealed class ColumnDefinitionCollection : DefinitionCollection<ColumnDefinition> { }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 6d);
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 6d);
        public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create(nameof(RowDefinitions), typeof(RowDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new RowDefinitionCollection());
        public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create(nameof(ColumnDefinitions), typeof(ColumnDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new ColumnDefinitionCollection());

        readonly GridList _grid;

        public Grid() { _grid = new GridList(this, base.Children); }

        public new IGridList<View> Children => _grid;
        public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }
        public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }
        public RowDefinitionCollection RowDefinitions { get => (RowDefinitionCollection)GetValue(RowDefinitionsProperty); set => SetValue(RowDefinitionsProperty, value); }
        public ColumnDefinitionCollection ColumnDefinitions { get => (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty); set => SetValue(ColumnDefinitionsProperty, value); }

        public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);
        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static int GetRowSpan(BindableObject bindable) => (int)bindable.GetValue(RowSpanProperty);
        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
        public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
        public static int GetColumnSpan(BindableObject bindable) => (int)bindable.GetValue(ColumnSpanProperty);
        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

        public interface IGridList<T> : IList<T> where T : View
        {
            void Add(View view, int left, int top);
            void Add(View view, int left, int right, int top, int bottom);
            void AddHorizontal(IEnumerable<View> views);
            void AddHorizontal(View view);
            void AddVertical(IEnumerable<View> views);
            void AddVertical(View view);
        }

        sealed class GridList : Collection<View>, IGridList<View>
        {
            readonly Grid _grid;
            public GridList(Grid grid, IList<View> inner) : base(inner) { _grid = grid; }

            /// <summary>
            /// Neither Add overload checks its numbers here. Xamarin.Forms throws
            /// ArgumentOutOfRangeException for a negative left or top. In the span overload it also
            /// throws when right is not greater than left or bottom is not greater than top. So
            /// here Add(v, 2, 2, 0, 1) gives a column span of 0 without an error.
            /// </summary>
            public void Add(View view, int left, int top)
            {
                SetRow(view, top); SetColumn(view, left);
                Add(view);
            }

            public void Add(View view, int left, int right, int top, int bottom)
            {
                SetRow(view, top); SetColumn(view, left); SetRowSpan(view, bottom - top); SetColumnSpan(view, right - left);
                Add(view);
            }

            int MaxRow => this.Select(v => GetRow(v) + GetRowSpan(v)).DefaultIfEmpty(0).Max();
            int MaxCol => this.Select(v => GetColumn(v) + GetColumnSpan(v)).DefaultIfEmpty(0).Max();
            public void AddHorizontal(IEnumerable<View> views) { foreach (var v in views.ToList()) AddHorizontal(v); }
            public void AddHorizontal(View view) => Add(view, MaxCol, 0);
            public void AddVertical(IEnumerable<View> views) { foreach (var v in views.ToList()) AddVertical(v); }
            public void AddVertical(View view) => Add(view, 0, MaxRow);
        }
    }

    [Flags]
    public enum AbsoluteLayoutFlags { None = 0, XProportional = 1, YProportional = 2, WidthProportional = 4, HeightProportional = 8, PositionProportional = 3, SizeProportional = 12, All = -1 }

    public class AbsoluteLayout : Layout<View>
    {
        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout), AbsoluteLayoutFlags.None);
        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout), new Rectangle(0, 0, AutoSize, AutoSize));
        public static double AutoSize => -1;

        readonly AbsoluteList _list;
        public AbsoluteLayout() { _list = new AbsoluteList(base.Children); }
        public new IAbsoluteList<View> Children => _list;

        public static AbsoluteLayoutFlags GetLayoutFlags(BindableObject bindable) => (AbsoluteLayoutFlags)bindable.GetValue(LayoutFlagsProperty);
        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
        [TypeConverter(typeof(BoundsTypeConverter))]
        public static Rectangle GetLayoutBounds(BindableObject bindable) => (Rectangle)bindable.GetValue(LayoutBoundsProperty);
        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);

        public interface IAbsoluteList<T> : IList<T> where T : View
        {
            void Add(View view, Rectangle bounds, AbsoluteLayoutFlags flags = AbsoluteLayoutFlags.None);
            void Add(View view, Point position);
        }

        sealed class AbsoluteList : Collection<View>, IAbsoluteList<View>
        {
            public AbsoluteList(IList<View> inner) : base(inner) { }
            public void Add(View view, Rectangle bounds, AbsoluteLayoutFlags flags = AbsoluteLayoutFlags.None)
            {
                SetLayoutBounds(view, bounds); SetLayoutFlags(view, flags);
                Add(view);
            }
            public void Add(View view, Point position)
            {
                SetLayoutBounds(view, new Rectangle(position.X, position.Y, AutoSize, AutoSize));
                Add(view);
            }
        }
    }

    [TypeConverter(typeof(FlexBasisTypeConverter))]
    public struct FlexBasis
    {
        public static FlexBasis Auto = new FlexBasis();
        readonly bool _set;
        public FlexBasis(float length, bool isRelative = false)
        {
            if (length < 0) throw new ArgumentException("should be a positive value", nameof(length));
            if (isRelative && length > 1) throw new ArgumentException("relative length should be in [0, 1]", nameof(length));
            Length = length; IsRelative = isRelative; _set = true;
        }
        public bool IsAuto => !_set;
        public bool IsRelative { get; }
        public float Length { get; }
        public static implicit operator FlexBasis(float length) => new FlexBasis(length);
    }

    public enum FlexDirection { Column, ColumnReverse, Row, RowReverse }
    public enum FlexJustify { Start = 3, Center = 2, End = 4, SpaceBetween = 5, SpaceAround = 6, SpaceEvenly = 7 }
    public enum FlexWrap { NoWrap, Wrap, Reverse }
    public enum FlexAlignItems { Stretch = 1, Center = 2, Start = 3, End = 4 }
    public enum FlexAlignContent { Stretch = 1, Center = 2, Start = 3, End = 4, SpaceBetween = 5, SpaceAround = 6, SpaceEvenly = 7 }
    public enum FlexAlignSelf { Auto = 0, Stretch = 1, Center = 2, Start = 3, End = 4 }
    public enum FlexPosition { Relative, Absolute }

    public class FlexLayout : Layout<View>
    {
        public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(FlexDirection), typeof(FlexLayout), FlexDirection.Row);
        public static readonly BindableProperty JustifyContentProperty = BindableProperty.Create(nameof(JustifyContent), typeof(FlexJustify), typeof(FlexLayout), FlexJustify.Start);
        public static readonly BindableProperty AlignContentProperty = BindableProperty.Create(nameof(AlignContent), typeof(FlexAlignContent), typeof(FlexLayout), FlexAlignContent.Stretch);
        public static readonly BindableProperty AlignItemsProperty = BindableProperty.Create(nameof(AlignItems), typeof(FlexAlignItems), typeof(FlexLayout), FlexAlignItems.Stretch);
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(FlexPosition), typeof(FlexLayout), FlexPosition.Relative);
        public static readonly BindableProperty WrapProperty = BindableProperty.Create(nameof(Wrap), typeof(FlexWrap), typeof(FlexLayout), FlexWrap.NoWrap);
        public static readonly BindableProperty OrderProperty = BindableProperty.CreateAttached("Order", typeof(int), typeof(FlexLayout), 0);
        public static readonly BindableProperty GrowProperty = BindableProperty.CreateAttached("Grow", typeof(float), typeof(FlexLayout), 0f);
        public static readonly BindableProperty ShrinkProperty = BindableProperty.CreateAttached("Shrink", typeof(float), typeof(FlexLayout), 1f);
        public static readonly BindableProperty AlignSelfProperty = BindableProperty.CreateAttached("AlignSelf", typeof(FlexAlignSelf), typeof(FlexLayout), FlexAlignSelf.Auto);
        public static readonly BindableProperty BasisProperty = BindableProperty.CreateAttached("Basis", typeof(FlexBasis), typeof(FlexLayout), FlexBasis.Auto);

        public FlexDirection Direction { get => (FlexDirection)GetValue(DirectionProperty); set => SetValue(DirectionProperty, value); }
        public FlexJustify JustifyContent { get => (FlexJustify)GetValue(JustifyContentProperty); set => SetValue(JustifyContentProperty, value); }
        public FlexAlignContent AlignContent { get => (FlexAlignContent)GetValue(AlignContentProperty); set => SetValue(AlignContentProperty, value); }
        public FlexAlignItems AlignItems { get => (FlexAlignItems)GetValue(AlignItemsProperty); set => SetValue(AlignItemsProperty, value); }
        public FlexPosition Position { get => (FlexPosition)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public FlexWrap Wrap { get => (FlexWrap)GetValue(WrapProperty); set => SetValue(WrapProperty, value); }

        public static int GetOrder(BindableObject bindable) => (int)bindable.GetValue(OrderProperty);
        public static void SetOrder(BindableObject bindable, int value) => bindable.SetValue(OrderProperty, value);
        public static float GetGrow(BindableObject bindable) => (float)bindable.GetValue(GrowProperty);
        public static void SetGrow(BindableObject bindable, float value) => bindable.SetValue(GrowProperty, value);
        public static float GetShrink(BindableObject bindable) => (float)bindable.GetValue(ShrinkProperty);
        public static void SetShrink(BindableObject bindable, float value) => bindable.SetValue(ShrinkProperty, value);
        public static FlexAlignSelf GetAlignSelf(BindableObject bindable) => (FlexAlignSelf)bindable.GetValue(AlignSelfProperty);
        public static void SetAlignSelf(BindableObject bindable, FlexAlignSelf value) => bindable.SetValue(AlignSelfProperty, value);
        public static FlexBasis GetBasis(BindableObject bindable) => (FlexBasis)bindable.GetValue(BasisProperty);
        public static void SetBasis(BindableObject bindable, FlexBasis value) => bindable.SetValue(BasisProperty, value);
    }

    public class TemplatedView : Layout
    {
        /// <summary>
        /// There is no property-changed callback, so setting ControlTemplate builds nothing and
        /// OnApplyTemplate is never called. Xamarin.Forms instantiates the template and then calls
        /// OnApplyTemplate.
        /// </summary>
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedView), null);
        public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }
        protected virtual void OnApplyTemplate() { }
        protected object GetTemplateChild(string name) => FindByStyleId(name);
    }

    [ContentProperty(nameof(Content))]
    public class ContentView : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null,
            propertyChanged: (b, o, n) => { ((Element)b).RemoveLogical((Element)o); ((Element)b).AddLogical((Element)n); });
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public class ContentPresenter : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPresenter), null,
            propertyChanged: (b, o, n) => { ((Element)b).RemoveLogical((Element)o); ((Element)b).AddLogical((Element)n); });
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public class Frame : ContentView
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Frame), Color.Default);
        [Obsolete] public static readonly BindableProperty OutlineColorProperty = BorderColorProperty;
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(Frame), true);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(Frame), -1f);

        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        [Obsolete] public Color OutlineColor { get => BorderColor; set => BorderColor = value; }
        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
        public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

    public enum ScrollToPosition { MakeVisible, Start, Center, End }

    public class ScrolledEventArgs : EventArgs
    {
        public ScrolledEventArgs(double x, double y) { ScrollX = x; ScrollY = y; }
        public double ScrollX { get; }
        public double ScrollY { get; }
    }

    [ContentProperty(nameof(Content))]
    public class ScrollView : Layout
    {
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(ScrollOrientation), typeof(ScrollView), ScrollOrientation.Vertical);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);

        View _content;

        public View Content
        {
            get => _content;
            set
            {
                if (_content == value) return;
                OnPropertyChanging();
                RemoveLogical(_content);
                _content = value;
                AddLogical(value);
                OnPropertyChanged();
            }
        }

        public ScrollOrientation Orientation { get => (ScrollOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public double ScrollX { get; private set; }
        public double ScrollY { get; private set; }

        public event EventHandler<ScrolledEventArgs> Scrolled;

        /// <summary>
        /// Sets ScrollX and ScrollY at once, raises Scrolled and completes synchronously, ignoring
        /// animated. In Xamarin.Forms the platform renderer performs the scroll, and the task
        /// completes afterwards.
        /// </summary>
        public Task ScrollToAsync(double x, double y, bool animated)
        {
            ScrollX = x; ScrollY = y;
            Scrolled?.Invoke(this, new ScrolledEventArgs(x, y));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Does nothing and completes at once. Xamarin.Forms scrolls so that the element shows at
        /// the given position, and throws when the element does not belong to this ScrollView.
        /// </summary>
        public Task ScrollToAsync(Element element, ScrollToPosition position, bool animated) => Task.CompletedTask;
    }

    public class RefreshView : ContentView
    {
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(RefreshView), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => { if ((bool)n) ((RefreshView)b).OnRefreshing(); });
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(RefreshView), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(RefreshView), null);
        public static readonly BindableProperty RefreshColorProperty = BindableProperty.Create(nameof(RefreshColor), typeof(Color), typeof(RefreshView), Color.Default);

        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public Color RefreshColor { get => (Color)GetValue(RefreshColorProperty); set => SetValue(RefreshColorProperty, value); }

        public event EventHandler Refreshing;

        void OnRefreshing()
        {
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
            Refreshing?.Invoke(this, EventArgs.Empty);
        }
    }

    public static class BindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.CreateAttached("ItemsSource", typeof(IEnumerable), typeof(BindableLayout), null, propertyChanged: Refresh);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached("ItemTemplate", typeof(DataTemplate), typeof(BindableLayout), null, propertyChanged: Refresh);
        public static readonly BindableProperty ItemTemplateSelectorProperty = BindableProperty.CreateAttached("ItemTemplateSelector", typeof(DataTemplateSelector), typeof(BindableLayout), null, propertyChanged: Refresh);
        public static readonly BindableProperty EmptyViewProperty = BindableProperty.CreateAttached("EmptyView", typeof(object), typeof(BindableLayout), null, propertyChanged: Refresh);
        public static readonly BindableProperty EmptyViewTemplateProperty = BindableProperty.CreateAttached("EmptyViewTemplate", typeof(DataTemplate), typeof(BindableLayout), null, propertyChanged: Refresh);

        public static IEnumerable GetItemsSource(BindableObject b) => (IEnumerable)b.GetValue(ItemsSourceProperty);
        public static void SetItemsSource(BindableObject b, IEnumerable value) => b.SetValue(ItemsSourceProperty, value);
        public static DataTemplate GetItemTemplate(BindableObject b) => (DataTemplate)b.GetValue(ItemTemplateProperty);
        public static void SetItemTemplate(BindableObject b, DataTemplate value) => b.SetValue(ItemTemplateProperty, value);
        public static DataTemplateSelector GetItemTemplateSelector(BindableObject b) => (DataTemplateSelector)b.GetValue(ItemTemplateSelectorProperty);
        public static void SetItemTemplateSelector(BindableObject b, DataTemplateSelector value) => b.SetValue(ItemTemplateSelectorProperty, value);
        public static object GetEmptyView(BindableObject b) => b.GetValue(EmptyViewProperty);
        public static void SetEmptyView(BindableObject b, object value) => b.SetValue(EmptyViewProperty, value);
        public static DataTemplate GetEmptyViewTemplate(BindableObject b) => (DataTemplate)b.GetValue(EmptyViewTemplateProperty);
        public static void SetEmptyViewTemplate(BindableObject b, DataTemplate value) => b.SetValue(EmptyViewTemplateProperty, value);

        static void Refresh(BindableObject b, object oldValue, object newValue)
        {
            var src = GetItemsSource(b);
            var listened = Listened(b);
            if (!ReferenceEquals(src, listened))
            {
                if (listened is INotifyCollectionChanged o) o.CollectionChanged -= Handler(b);
                Listeners.Remove(b);
                if (src is INotifyCollectionChanged n) { n.CollectionChanged += Handler(b); Listeners.AddOrUpdate(b, src); }
            }
            Fill(b);
        }

        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<BindableObject, object> Listeners = new System.Runtime.CompilerServices.ConditionalWeakTable<BindableObject, object>();
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<BindableObject, NotifyCollectionChangedEventHandler> Handlers = new System.Runtime.CompilerServices.ConditionalWeakTable<BindableObject, NotifyCollectionChangedEventHandler>();

        static object Listened(BindableObject b) => Listeners.TryGetValue(b, out var o) ? o : null;

        static NotifyCollectionChangedEventHandler Handler(BindableObject b)
            => Handlers.GetValue(b, k => (s, e) => { if (Device.IsInvokeRequired) Device.BeginInvokeOnMainThread(() => Fill(k)); else Fill(k); });

        static void Fill(BindableObject b)
        {
            if (!(b is Layout<View> layout)) return;
            layout.Children.Clear();
            var source = GetItemsSource(b);
            var items = source?.Cast<object>().ToList() ?? new List<object>();
            if (items.Count == 0)
            {
                var empty = GetEmptyView(b) as View ?? GetEmptyViewTemplate(b)?.CreateContent() as View;
                if (empty != null) layout.Children.Add(empty);
                return;
            }
            DataTemplate template = (DataTemplate)GetItemTemplateSelector(b) ?? GetItemTemplate(b);
            foreach (var item in items) layout.Children.Add(DataTemplate.CreateView(template, item, layout));
        }
    }
}
