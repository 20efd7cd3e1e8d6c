// Stand-in for Xamarin.Forms (not served here): templates, cells and items views (ListView, CollectionView, CarouselView, IndicatorView).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class ElementTemplate
    {
        internal ElementTemplate() { }
        internal ElementTemplate(Type type) { LoadTemplate = () => Activator.CreateInstance(type); }
        internal ElementTemplate(Func<object> loadTemplate) { LoadTemplate = loadTemplate ?? throw new ArgumentNullException(nameof(loadTemplate)); }

        public Func<object> LoadTemplate { get; set; }

        public object CreateContent()
        {
            if (LoadTemplate == null) throw new InvalidOperationException("LoadTemplate should not be null");
            var content = LoadTemplate();
            SetupContent(content);
            return content;
        }

        internal virtual void SetupContent(object content) { }
    }

    public class DataTemplate : ElementTemplate
    {
        public DataTemplate() { }
        public DataTemplate(Type type) : base(type) { }
        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }

        public IDictionary<BindableProperty, BindingBase> Bindings { get; } = new Dictionary<BindableProperty, BindingBase>();
        public IDictionary<BindableProperty, object> Values { get; } = new Dictionary<BindableProperty, object>();

        public void SetBinding(BindableProperty property, BindingBase binding) { Values.Remove(property); Bindings[property] = binding; }
        public void SetValue(BindableProperty property, object value) { Bindings.Remove(property); Values[property] = value; }

        internal override void SetupContent(object content)
        {
            if (!(content is BindableObject b)) return;
            foreach (var kv in Values) b.SetValue(kv.Key, kv.Value);
            foreach (var kv in Bindings) b.SetBinding(kv.Key, kv.Value);
        }

        internal static DataTemplate Resolve(DataTemplate t, object item, BindableObject container)
            => t is DataTemplateSelector s ? s.SelectTemplate(item, container) : t;

        internal static View CreateView(DataTemplate template, object item, BindableObject container)
        {
            var t = Resolve(template, item, container);
            var content = t != null ? t.CreateContent() : new Label { Text = item?.ToString() };
            var view = content as View ?? (content as ViewCell)?.View;
            if (view != null) view.BindingContext = item;
            return view;
        }
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            var t = OnSelectTemplate(item, container);
            if (t is DataTemplateSelector) throw new NotSupportedException("DataTemplateSelector.OnSelectTemplate must not return another DataTemplateSelector");
            return t;
        }

        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public class ControlTemplate : ElementTemplate
    {
        public ControlTemplate() { }
        public ControlTemplate(Type type) : base(type) { }
        public ControlTemplate(Func<object> createTemplate) : base(createTemplate) { }
    }

    internal sealed class ItemsRealizer
    {
        readonly Element _owner;
        readonly Func<object, Element> _create;
        readonly List<Element> _elements = new List<Element>();
        INotifyCollectionChanged _listened;
        public List<object> Items = new List<object>();

        public ItemsRealizer(Element owner, Func<object, Element> create) { _owner = owner; _create = create; }

        public IReadOnlyList<Element> Elements => _elements;

        public void Reset(IEnumerable source)
        {
            if (!ReferenceEquals(_listened, source))
            {
                if (_listened != null) _listened.CollectionChanged -= OnChanged;
                _listened = source as INotifyCollectionChanged;
                if (_listened != null) _listened.CollectionChanged += OnChanged;
            }
            foreach (var e in _elements) _owner.RemoveLogical(e);
            _elements.Clear();
            Items = source?.Cast<object>().ToList() ?? new List<object>();
            foreach (var item in Items)
            {
                var e = _create(item);
                if (e == null) continue;
                e.BindingContext = item;
                _elements.Add(e);
                _owner.AddLogical(e);
            }
        }

        void OnChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Device.IsInvokeRequired) Device.BeginInvokeOnMainThread(() => Reset((IEnumerable)sender));
            else Reset((IEnumerable)sender);
        }
    }

    public abstract class Cell : Element
    {
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(Cell), true);
        public const int DefaultCellHeight = 40;

        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public double Height { get; set; } = -1;
        public IList<MenuItem> ContextActions { get; } = new List<MenuItem>();

        public event EventHandler Tapped;
        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        protected internal virtual void OnTapped() => Tapped?.Invoke(this, EventArgs.Empty);
        protected virtual void OnAppearing() => Appearing?.Invoke(this, EventArgs.Empty);
        protected virtual void OnDisappearing() => Disappearing?.Invoke(this, EventArgs.Empty);
        /// <summary>
        /// ForceUpdateSize has an empty body in this stub, so calling it does nothing. In
        /// Xamarin.Forms, a cell inside a ListView with uneven rows uses this call to ask the list
        /// to measure it again.
        /// </summary>
        public void ForceUpdateSize() { }
    }

    [ContentProperty(nameof(View))]
    public class ViewCell : Cell
    {
        View _view;

        public View View
        {
            get => _view;
            set
            {
                if (_view == value) return;
                OnPropertyChanging();
                RemoveLogical(_view);
                _view = value;
                AddLogical(value);
                OnPropertyChanged();
            }
        }
    }

    public class TextCell : Cell
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextCell), null);
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(TextCell), null);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TextCell), null);
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Detail { get => (string)GetValue(DetailProperty); set => SetValue(DetailProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        protected internal override void OnTapped()
        {
            base.OnTapped();
            // The command always runs with a null parameter here, because this stub has no
            // CommandParameter. Xamarin.Forms TextCell has a CommandParameter bindable property
            // and passes its value to CanExecute and Execute.
            if (Command?.CanExecute(null) == true) Command.Execute(null);
        }
    }

    public abstract class ItemsView<TVisual> : View where TVisual : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView<TVisual>), null,
            propertyChanged: (b, o, n) => ((ItemsView<TVisual>)b).Realize());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView<TVisual>), null,
            propertyChanged: (b, o, n) => ((ItemsView<TVisual>)b).Realize());

        readonly ItemsRealizer _realizer;

        internal ItemsView() { _realizer = new ItemsRealizer(this, CreateItem); }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public IReadOnlyList<Element> ItemElements => _realizer.Elements;
        internal IList<object> Items => _realizer.Items;

        void Realize() => _realizer.Reset(ItemsSource);

        Element CreateItem(object item)
        {
            var t = DataTemplate.Resolve(ItemTemplate, item, this);
            return t != null ? t.CreateContent() as Element : CreateDefault(item) as Element;
        }

        protected abstract TVisual CreateDefault(object item);
    }

    public enum ListViewCachingStrategy { RetainElement = 0, RecycleElement = 1, RecycleElementAndDataTemplate = 3 }
    public enum SeparatorVisibility { Default, None }
    public enum ListViewSelectionMode { None, Single }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item, int itemIndex) { Group = group; Item = item; ItemIndex = itemIndex; }
        public object Group { get; }
        public object Item { get; }
        public int ItemIndex { get; }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex) { SelectedItem = selectedItem; SelectedItemIndex = selectedItemIndex; }
        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }

    public class ListView : ItemsView<Cell>
    {
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
            propertyChanged: (b, o, n) => { var l = (ListView)b; l.ItemSelected?.Invoke(l, new SelectedItemChangedEventArgs(n, n == null ? -1 : l.Items.IndexOf(n))); });
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(ListViewSelectionMode), typeof(ListView), ListViewSelectionMode.Single);
        public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create(nameof(HasUnevenRows), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty RowHeightProperty = BindableProperty.Create(nameof(RowHeight), typeof(int), typeof(ListView), -1);
        public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility), typeof(ListView), SeparatorVisibility.Default);
        public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(ListView), Color.Default);
        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(ListView), false, BindingMode.TwoWay);
        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(ListView), null);
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(ListView), null);
        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(ListView), null);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ListView), ScrollBarVisibility.Default);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ListView), ScrollBarVisibility.Default);

        public ListView() { }
        public ListView(ListViewCachingStrategy strategy) { CachingStrategy = strategy; }

        public ListViewCachingStrategy CachingStrategy { get; }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ListViewSelectionMode SelectionMode { get => (ListViewSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public int RowHeight { get => (int)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
        public SeparatorVisibility SeparatorVisibility { get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); set => SetValue(SeparatorVisibilityProperty, value); }
        public Color SeparatorColor { get => (Color)GetValue(SeparatorColorProperty); set => SetValue(SeparatorColorProperty, value); }
        public bool IsPullToRefreshEnabled { get => (bool)GetValue(IsPullToRefreshEnabledProperty); set => SetValue(IsPullToRefreshEnabledProperty, value); }
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand RefreshCommand { get => (ICommand)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler Refreshing;

        protected override Cell CreateDefault(object item) => new TextCell { Text = item?.ToString() };

        public void NotifyRowTapped(int index, Cell cell = null)
        {
            var item = Items[index];
            if (SelectionMode != ListViewSelectionMode.None) SelectedItem = item;
            cell?.OnTapped();
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, index));
        }

        public void BeginRefresh()
        {
            IsRefreshing = true;
            if (RefreshCommand?.CanExecute(null) == true) RefreshCommand.Execute(null);
            Refreshing?.Invoke(this, EventArgs.Empty);
        }

        public void EndRefresh() => IsRefreshing = false;
        /// <summary>
        /// This method does nothing in this stub and ignores all its arguments. In Xamarin.Forms,
        /// ListView.ScrollTo sends a scroll request to the platform renderer, which moves the given
        /// item into view.
        /// </summary>
        public void ScrollTo(object item, ScrollToPosition position, bool animated) { }
    }

    public enum ItemsLayoutOrientation { Vertical, Horizontal }
    public enum SnapPointsType { None, Mandatory, MandatorySingle }
    public enum SnapPointsAlignment { Start, Center, End }
    public enum ItemSizingStrategy { MeasureAllItems, MeasureFirstItem }
    public enum SelectionMode { None, Single, Multiple }

    [TypeConverter(typeof(ItemsLayoutTypeConverter))]
    public interface IItemsLayout : INotifyPropertyChanged { }

    public abstract class ItemsLayout : BindableObject, IItemsLayout
    {
        public static readonly BindableProperty SnapPointsAlignmentProperty = BindableProperty.Create(nameof(SnapPointsAlignment), typeof(SnapPointsAlignment), typeof(ItemsLayout), SnapPointsAlignment.Start);
        public static readonly BindableProperty SnapPointsTypeProperty = BindableProperty.Create(nameof(SnapPointsType), typeof(SnapPointsType), typeof(ItemsLayout), SnapPointsType.None);

        protected ItemsLayout(ItemsLayoutOrientation orientation) { Orientation = orientation; }
        public ItemsLayoutOrientation Orientation { get; set; }
        public SnapPointsAlignment SnapPointsAlignment { get => (SnapPointsAlignment)GetValue(SnapPointsAlignmentProperty); set => SetValue(SnapPointsAlignmentProperty, value); }
        public SnapPointsType SnapPointsType { get => (SnapPointsType)GetValue(SnapPointsTypeProperty); set => SetValue(SnapPointsTypeProperty, value); }
    }

    public class LinearItemsLayout : ItemsLayout
    {
        public LinearItemsLayout(ItemsLayoutOrientation orientation) : base(orientation) { }
        public static readonly IItemsLayout Vertical = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
        public static readonly IItemsLayout Horizontal = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
        public double ItemSpacing { get; set; }
    }

    public class GridItemsLayout : ItemsLayout
    {
        public GridItemsLayout(ItemsLayoutOrientation orientation) : base(orientation) { }
        public GridItemsLayout(int span, ItemsLayoutOrientation orientation) : base(orientation) { Span = span; }
        public int Span { get; set; } = 1;
        public double VerticalItemSpacing { get; set; }
        public double HorizontalItemSpacing { get; set; }
    }

    public abstract class ItemsView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).Realize());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).Realize());
        public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(nameof(EmptyView), typeof(object), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => { if (o is Element oe) ((Element)b).RemoveLogical(oe); if (n is Element ne) ((Element)b).AddLogical(ne); });
        public static readonly BindableProperty EmptyViewTemplateProperty = BindableProperty.Create(nameof(EmptyViewTemplate), typeof(DataTemplate), typeof(ItemsView), null);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);
        public static readonly BindableProperty RemainingItemsThresholdProperty = BindableProperty.Create(nameof(RemainingItemsThreshold), typeof(int), typeof(ItemsView), -1);

        readonly ItemsRealizer _realizer;

        protected ItemsView() { _realizer = new ItemsRealizer(this, CreateItem); }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object EmptyView { get => GetValue(EmptyViewProperty); set => SetValue(EmptyViewProperty, value); }
        public DataTemplate EmptyViewTemplate { get => (DataTemplate)GetValue(EmptyViewTemplateProperty); set => SetValue(EmptyViewTemplateProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public int RemainingItemsThreshold { get => (int)GetValue(RemainingItemsThresholdProperty); set => SetValue(RemainingItemsThresholdProperty, value); }
        public IReadOnlyList<Element> ItemElements => _realizer.Elements;
        internal IList<object> Items => _realizer.Items;

        /// <summary>
        /// Nothing in this stub raises this event, so handlers attached to it never run. In
        /// Xamarin.Forms, the platform renderer raises it once scrolling comes within
        /// RemainingItemsThreshold items of the end of the source.
        /// </summary>
        public event EventHandler RemainingItemsThresholdReached;

        void Realize() { _realizer.Reset(ItemsSource); OnItemsRealized(); }

        internal virtual void OnItemsRealized() { }

        Element CreateItem(object item) => DataTemplate.CreateView(ItemTemplate, item, this);

        /// <summary>
        /// Both ScrollTo overloads do nothing in this stub and ignore their arguments. In
        /// Xamarin.Forms they raise a scroll request that the platform renderer carries out.
        /// </summary>
        public void ScrollTo(int index, int groupIndex = -1, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true) { }
        public void ScrollTo(object item, object group = null, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true) { }
    }

    public class StructuredItemsView : ItemsView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(StructuredItemsView), null);
        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(StructuredItemsView), null);
        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(IItemsLayout), typeof(StructuredItemsView), LinearItemsLayout.Vertical);
        public static readonly BindableProperty ItemSizingStrategyProperty = BindableProperty.Create(nameof(ItemSizingStrategy), typeof(ItemSizingStrategy), typeof(StructuredItemsView), ItemSizingStrategy.MeasureAllItems);

        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }
        [TypeConverter(typeof(ItemsLayoutTypeConverter))]
        public IItemsLayout ItemsLayout { get => (IItemsLayout)GetValue(ItemsLayoutProperty); set => SetValue(ItemsLayoutProperty, value); }
        public ItemSizingStrategy ItemSizingStrategy { get => (ItemSizingStrategy)GetValue(ItemSizingStrategyProperty); set => SetValue(ItemSizingStrategyProperty, value); }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IReadOnlyList<object> previousSelection, IReadOnlyList<object> currentSelection) { PreviousSelection = previousSelection; CurrentSelection = currentSelection; }
        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    public class SelectableItemsView : StructuredItemsView
    {
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SelectableItemsView), SelectionMode.None);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableItemsView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectableItemsView)b).OnSelected(o, n));
        public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SelectableItemsView), null);
        public static readonly BindableProperty SelectionChangedCommandParameterProperty = BindableProperty.Create(nameof(SelectionChangedCommandParameter), typeof(object), typeof(SelectableItemsView), null);

        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        /// <summary>
        /// SelectedItems is a plain property in this stub, not a bindable one. Each SelectedItem
        /// change replaces it with a list of zero or one item, even in Multiple mode. In
        /// Xamarin.Forms it is a bindable property that can hold several items when SelectionMode
        /// is Multiple.
        /// </summary>
        public IList<object> SelectedItems { get; set; } = new List<object>();
        public ICommand SelectionChangedCommand { get => (ICommand)GetValue(SelectionChangedCommandProperty); set => SetValue(SelectionChangedCommandProperty, value); }
        public object SelectionChangedCommandParameter { get => GetValue(SelectionChangedCommandParameterProperty); set => SetValue(SelectionChangedCommandParameterProperty, value); }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        void OnSelected(object oldItem, object newItem)
        {
            SelectedItems = newItem == null ? new List<object>() : new List<object> { newItem };
            var cmd = SelectionChangedCommand;
            if (cmd?.CanExecute(SelectionChangedCommandParameter) == true) cmd.Execute(SelectionChangedCommandParameter);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(oldItem == null ? new object[0] : new[] { oldItem }, newItem == null ? new object[0] : new[] { newItem }));
        }
    }

    public class CollectionView : SelectableItemsView
    {
        public static readonly BindableProperty IsGroupedProperty = BindableProperty.Create(nameof(IsGrouped), typeof(bool), typeof(CollectionView), false);
        public bool IsGrouped { get => (bool)GetValue(IsGroupedProperty); set => SetValue(IsGroupedProperty, value); }
    }

    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(int previousPosition, int currentPosition) { PreviousPosition = previousPosition; CurrentPosition = currentPosition; }
        public int PreviousPosition { get; }
        public int CurrentPosition { get; }
    }

    public class CurrentItemChangedEventArgs : EventArgs
    {
        public CurrentItemChangedEventArgs(object previousItem, object currentItem) { PreviousItem = previousItem; CurrentItem = currentItem; }
        public object PreviousItem { get; }
        public object CurrentItem { get; }
    }

    public class CarouselView : ItemsView
    {
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselView), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselView)b).OnPosition((int)o, (int)n));
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(object), typeof(CarouselView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselView)b).OnCurrentItem(o, n));
        public static readonly BindableProperty IsSwipeEnabledProperty = BindableProperty.Create(nameof(IsSwipeEnabled), typeof(bool), typeof(CarouselView), true);
        public static readonly BindableProperty LoopProperty = BindableProperty.Create(nameof(Loop), typeof(bool), typeof(CarouselView), true);
        public static readonly BindableProperty PeekAreaInsetsProperty = BindableProperty.Create(nameof(PeekAreaInsets), typeof(Thickness), typeof(CarouselView), default(Thickness));
        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(IItemsLayout), typeof(CarouselView), LinearItemsLayout.Horizontal);

        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public object CurrentItem { get => GetValue(CurrentItemProperty); set => SetValue(CurrentItemProperty, value); }
        public bool IsSwipeEnabled { get => (bool)GetValue(IsSwipeEnabledProperty); set => SetValue(IsSwipeEnabledProperty, value); }
        public bool Loop { get => (bool)GetValue(LoopProperty); set => SetValue(LoopProperty, value); }
        public Thickness PeekAreaInsets { get => (Thickness)GetValue(PeekAreaInsetsProperty); set => SetValue(PeekAreaInsetsProperty, value); }
        public IItemsLayout ItemsLayout { get => (IItemsLayout)GetValue(ItemsLayoutProperty); set => SetValue(ItemsLayoutProperty, value); }
        /// <summary>
        /// The setter binds only the indicator's ItemsSource to this view's ItemsSource.
        /// Xamarin.Forms also binds IndicatorView.Position to this view's Position, so in this stub
        /// the indicator's Position does not follow the carousel.
        /// </summary>
        public IndicatorView IndicatorView { set { if (value != null) value.SetBinding(IndicatorView.ItemsSourceProperty, new Binding(nameof(ItemsSource), source: this)); } }

        public event EventHandler<PositionChangedEventArgs> PositionChanged;
        public event EventHandler<CurrentItemChangedEventArgs> CurrentItemChanged;

        internal override void OnItemsRealized() => CurrentItem = Items.Count > Position && Position >= 0 ? Items[Position] : null;

        void OnPosition(int o, int n)
        {
            if (n >= 0 && n < Items.Count) CurrentItem = Items[n];
            PositionChanged?.Invoke(this, new PositionChangedEventArgs(o, n));
        }

        void OnCurrentItem(object o, object n)
        {
            int i = Items.IndexOf(n);
            if (i >= 0) Position = i;
            CurrentItemChanged?.Invoke(this, new CurrentItemChangedEventArgs(o, n));
        }
    }

    public enum IndicatorShape { Circle, Square }

    public class IndicatorView : TemplatedView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(IndicatorView), null,
            propertyChanged: (b, o, n) => ((IndicatorView)b).Count = (n as IEnumerable)?.Cast<object>().Count() ?? 0);
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(IndicatorView), 0, BindingMode.TwoWay);
        public static readonly BindableProperty CountProperty = BindableProperty.Create(nameof(Count), typeof(int), typeof(IndicatorView), 0);
        public static readonly BindableProperty IndicatorColorProperty = BindableProperty.Create(nameof(IndicatorColor), typeof(Color), typeof(IndicatorView), Color.Default);
        public static readonly BindableProperty SelectedIndicatorColorProperty = BindableProperty.Create(nameof(SelectedIndicatorColor), typeof(Color), typeof(IndicatorView), Color.Default);
        public static readonly BindableProperty IndicatorSizeProperty = BindableProperty.Create(nameof(IndicatorSize), typeof(double), typeof(IndicatorView), 6d);
        public static readonly BindableProperty IndicatorsShapeProperty = BindableProperty.Create(nameof(IndicatorsShape), typeof(IndicatorShape), typeof(IndicatorView), IndicatorShape.Circle);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public int Count { get => (int)GetValue(CountProperty); set => SetValue(CountProperty, value); }
        public Color IndicatorColor { get => (Color)GetValue(IndicatorColorProperty); set => SetValue(IndicatorColorProperty, value); }
        public Color SelectedIndicatorColor { get => (Color)GetValue(SelectedIndicatorColorProperty); set => SetValue(SelectedIndicatorColorProperty, value); }
        public double IndicatorSize { get => (double)GetValue(IndicatorSizeProperty); set => SetValue(IndicatorSizeProperty, value); }
        public IndicatorShape IndicatorsShape { get => (IndicatorShape)GetValue(IndicatorsShapeProperty); set => SetValue(IndicatorsShapeProperty, value); }
    }
}
