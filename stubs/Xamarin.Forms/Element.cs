// Stand-in for Xamarin.Forms (not served here): the element tree (Element, VisualElement, View), gestures, effects, animations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    /// <summary>
    /// Models the element tree. Adding or removing an Element's logical child sets that child's
    /// Parent, and setting Parent pushes the binding context down. VisualElement keeps its
    /// appearance in bindable properties and attaches triggers and behaviors as they enter its
    /// collections. View and GestureElement parent their gesture recognizers so these inherit the
    /// binding context too. Animations and focus take effect at once.
    /// </summary>
    public class ElementEventArgs : EventArgs
    {
        public ElementEventArgs(Element element) { Element = element; }
        public Element Element { get; }
    }

    public abstract class Element : BindableObject
    {
        public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element), null);
        public static readonly BindableProperty ClassIdProperty = BindableProperty.Create(nameof(ClassId), typeof(string), typeof(Element), null);

        internal readonly List<Element> Logical = new List<Element>();
        Element _parent;
        string _styleId;

        public string AutomationId { get => (string)GetValue(AutomationIdProperty); set => SetValue(AutomationIdProperty, value); }
        public string ClassId { get => (string)GetValue(ClassIdProperty); set => SetValue(ClassIdProperty, value); }
        public string StyleId { get => _styleId; set { if (_styleId == value) return; OnPropertyChanging(); _styleId = value; OnPropertyChanged(); } }
        /// <summary>
        /// A plain collection here: adding an effect neither attaches it nor sets its Element,
        /// unlike the library, which attaches effects to the platform control.
        /// </summary>
        public IList<Effect> Effects { get; } = new ObservableCollection<Effect>();
        public ReadOnlyCollection<Element> LogicalChildren => Logical.AsReadOnly();

        public event EventHandler<ElementEventArgs> ChildAdded;
        public event EventHandler<ElementEventArgs> ChildRemoved;

        public Element Parent
        {
            get => _parent;
            set
            {
                if (_parent == value) return;
                OnPropertyChanging();
                _parent = value;
                SetInheritedBindingContext(this, value?.BindingContext);
                OnParentSet();
                OnPropertyChanged();
                BindingExpression.RetryPending();
            }
        }

        protected virtual void OnParentSet() { }

        internal virtual IEnumerable<BindableObject> ContextChildren => Logical;

        protected override void OnBindingContextChanged()
        {
            var ctx = BindingContext;
            foreach (var c in ContextChildren.ToList()) SetInheritedBindingContext(c, ctx);
            base.OnBindingContextChanged();
        }

        internal void AddLogical(Element child, int index = -1)
        {
            if (child == null) return;
            if (index < 0 || index > Logical.Count) Logical.Add(child); else Logical.Insert(index, child);
            OnChildAdded(child);
        }

        internal void RemoveLogical(Element child)
        {
            if (child == null) return;
            int i = Logical.IndexOf(child);
            if (i < 0) return;
            Logical.RemoveAt(i);
            OnChildRemoved(child, i);
        }

        protected virtual void OnChildAdded(Element child)
        {
            child.Parent = this;
            ChildAdded?.Invoke(this, new ElementEventArgs(child));
        }

        protected virtual void OnChildRemoved(Element child, int oldLogicalIndex)
        {
            child.Parent = null;
            ChildRemoved?.Invoke(this, new ElementEventArgs(child));
        }

        internal IEnumerable<Element> Descendants()
        {
            foreach (var c in Logical)
            {
                yield return c;
                foreach (var d in c.Descendants()) yield return d;
            }
        }

        internal Element FindByStyleId(string name)
        {
            if (StyleId == name) return this;
            return Descendants().FirstOrDefault(e => e.StyleId == name);
        }
    }

    public abstract class NavigableElement : Element
    {
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(NavigableElement), null,
            propertyChanged: (b, o, n) => { ((Style)o)?.UnApply(b); ((Style)n)?.Apply(b); });

        INavigation _navigation;

        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
        [System.ComponentModel.TypeConverter(typeof(ListStringTypeConverter))]
        public IList<string> StyleClass { get; set; } = new List<string>();
        public INavigation Navigation => _navigation ??= new NavigationProxy(this);
    }

    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused) { VisualElement = visualElement; IsFocused = isFocused; }
        public bool IsFocused { get; }
        public VisualElement VisualElement { get; }
    }

    public class VisualElement : NavigableElement
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty InputTransparentProperty = BindableProperty.Create(nameof(InputTransparent), typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d, coerceValue: (b, v) => Math.Min(1, Math.Max(0, (double)v)));
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(Brush), typeof(VisualElement), null);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create(nameof(MinimumWidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create(nameof(MinimumHeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty TranslationXProperty = BindableProperty.Create(nameof(TranslationX), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty TranslationYProperty = BindableProperty.Create(nameof(TranslationY), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty RotationProperty = BindableProperty.Create(nameof(Rotation), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty AnchorXProperty = BindableProperty.Create(nameof(AnchorX), typeof(double), typeof(VisualElement), .5d);
        public static readonly BindableProperty AnchorYProperty = BindableProperty.Create(nameof(AnchorY), typeof(double), typeof(VisualElement), .5d);
        public static readonly BindableProperty FlowDirectionProperty = BindableProperty.Create(nameof(FlowDirection), typeof(FlowDirection), typeof(VisualElement), FlowDirection.MatchParent);
        public static readonly BindablePropertyKey IsFocusedPropertyKey = BindableProperty.CreateReadOnly(nameof(IsFocused), typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty IsFocusedProperty = IsFocusedPropertyKey.BindableProperty;
        public static readonly BindableProperty WidthProperty = BindableProperty.CreateReadOnly(nameof(Width), typeof(double), typeof(VisualElement), -1d).BindableProperty;
        public static readonly BindableProperty HeightProperty = BindableProperty.CreateReadOnly(nameof(Height), typeof(double), typeof(VisualElement), -1d).BindableProperty;

        static VisualElement s_focused;
        ResourceDictionary _resources;
        readonly ObservableCollection<TriggerBase> _triggers = new ObservableCollection<TriggerBase>();
        readonly ObservableCollection<Behavior> _behaviors = new ObservableCollection<Behavior>();
        Rectangle _bounds = new Rectangle(0, 0, -1, -1);

        public VisualElement()
        {
            _triggers.CollectionChanged += (s, e) => Attach(e, t => ((TriggerBase)t).AttachTo(this), t => ((TriggerBase)t).DetachFrom(this));
            _behaviors.CollectionChanged += (s, e) => Attach(e, b => ((IAttachedObject)b).AttachTo(this), b => ((IAttachedObject)b).DetachFrom(this));
        }

        static void Attach(NotifyCollectionChangedEventArgs e, Action<object> attach, Action<object> detach)
        {
            if (e.OldItems != null) foreach (var o in e.OldItems) detach(o);
            if (e.NewItems != null) foreach (var o in e.NewItems) attach(o);
        }

        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public bool InputTransparent { get => (bool)GetValue(InputTransparentProperty); set => SetValue(InputTransparentProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
        public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
        public double MinimumWidthRequest { get => (double)GetValue(MinimumWidthRequestProperty); set => SetValue(MinimumWidthRequestProperty, value); }
        public double MinimumHeightRequest { get => (double)GetValue(MinimumHeightRequestProperty); set => SetValue(MinimumHeightRequestProperty, value); }
        public double TranslationX { get => (double)GetValue(TranslationXProperty); set => SetValue(TranslationXProperty, value); }
        public double TranslationY { get => (double)GetValue(TranslationYProperty); set => SetValue(TranslationYProperty, value); }
        public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
        public double Rotation { get => (double)GetValue(RotationProperty); set => SetValue(RotationProperty, value); }
        public double AnchorX { get => (double)GetValue(AnchorXProperty); set => SetValue(AnchorXProperty, value); }
        public double AnchorY { get => (double)GetValue(AnchorYProperty); set => SetValue(AnchorYProperty, value); }
        public FlowDirection FlowDirection { get => (FlowDirection)GetValue(FlowDirectionProperty); set => SetValue(FlowDirectionProperty, value); }
        public bool IsFocused => (bool)GetValue(IsFocusedProperty);
        /// <summary>
        /// Width, Height, X and Y read the stored bounds. Layout never sets WidthProperty or
        /// HeightProperty and raises no property changes for these values, whereas the library
        /// does, so bindings to them do not update here.
        /// </summary>
        public double Width => _bounds.Width;
        public double Height => _bounds.Height;
        public double X => _bounds.X;
        public double Y => _bounds.Y;
        public Rectangle Bounds => _bounds;
        public IList<TriggerBase> Triggers => _triggers;
        public IList<Behavior> Behaviors => _behaviors;

        public ResourceDictionary Resources
        {
            get => _resources ??= new ResourceDictionary();
            set { _resources = value; OnPropertyChanged(); }
        }

        internal bool HasResources => _resources != null;

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;
        public event EventHandler SizeChanged;

        /// <summary>
        /// Always succeeds and moves one shared focus between elements without any platform
        /// control; the library asks the platform to focus the control and returns whether it did.
        /// </summary>
        public bool Focus()
        {
            if (IsFocused) return true;
            if (s_focused != null && s_focused != this) s_focused.Unfocus();
            s_focused = this;
            SetValue(IsFocusedPropertyKey, true);
            Focused?.Invoke(this, new FocusEventArgs(this, true));
            return true;
        }

        public void Unfocus()
        {
            if (!IsFocused) return;
            if (s_focused == this) s_focused = null;
            SetValue(IsFocusedPropertyKey, false);
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }

        public void Layout(Rectangle bounds)
        {
            if (_bounds == bounds) return;
            bool size = _bounds.Size != bounds.Size;
            _bounds = bounds;
            if (size) { OnSizeAllocated(bounds.Width, bounds.Height); SizeChanged?.Invoke(this, EventArgs.Empty); }
        }

        protected virtual void OnSizeAllocated(double width, double height) { }

        /// <summary>
        /// Returns WidthRequest and HeightRequest as given, -1 when unset, and ignores the
        /// constraints and content; the library measures the platform control.
        /// </summary>
        public virtual SizeRequest Measure(double widthConstraint, double heightConstraint, MeasureFlags flags = MeasureFlags.None)
            => new SizeRequest(new Size(WidthRequest, HeightRequest));

        /// <summary>
        /// Both are empty here, so nothing is deferred between them as it is in the library.
        /// </summary>
        public void BatchBegin() { }
        public void BatchCommit() { }
    }

    public enum FlowDirection { MatchParent, LeftToRight, RightToLeft }
    [Flags] public enum MeasureFlags { None, IncludeMargins }

    public struct SizeRequest
    {
        public SizeRequest(Size request) { Request = request; Minimum = request; }
        public SizeRequest(Size request, Size minimum) { Request = request; Minimum = minimum; }
        public Size Request { get; set; }
        public Size Minimum { get; set; }
    }

    public class View : VisualElement, IViewController
    {
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));

        readonly GestureList _gestures;

        public View() { _gestures = new GestureList(this); }

        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
        public IList<IGestureRecognizer> GestureRecognizers => _gestures;

        internal override IEnumerable<BindableObject> ContextChildren => base.ContextChildren.Concat(_gestures.OfType<BindableObject>());
    }

    public interface IViewController { }

    internal sealed class GestureList : ObservableCollection<IGestureRecognizer>
    {
        readonly Element _owner;
        public GestureList(Element owner) { _owner = owner; }

        protected override void InsertItem(int index, IGestureRecognizer item)
        {
            base.InsertItem(index, item);
            if (item is Element e) e.Parent = _owner;
        }

        protected override void RemoveItem(int index)
        {
            if (this[index] is Element e) e.Parent = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var e in this.OfType<Element>()) e.Parent = null;
            base.ClearItems();
        }
    }

    public class GestureElement : Element
    {
        readonly GestureList _gestures;
        public GestureElement() { _gestures = new GestureList(this); }
        public IList<IGestureRecognizer> GestureRecognizers => _gestures;
        internal override IEnumerable<BindableObject> ContextChildren => base.ContextChildren.Concat(_gestures.OfType<BindableObject>());
    }

    public interface IGestureRecognizer : System.ComponentModel.INotifyPropertyChanged { }

    public class GestureRecognizer : Element, IGestureRecognizer { }

    public class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object parameter) { Parameter = parameter; }
        public object Parameter { get; }
    }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapGestureRecognizer), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer), null);
        public static readonly BindableProperty NumberOfTapsRequiredProperty = BindableProperty.Create(nameof(NumberOfTapsRequired), typeof(int), typeof(TapGestureRecognizer), 1);

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public int NumberOfTapsRequired { get => (int)GetValue(NumberOfTapsRequiredProperty); set => SetValue(NumberOfTapsRequiredProperty, value); }

        public event EventHandler Tapped;

        public void SendTapped(View sender)
        {
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
            Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
        }
    }

    [Flags] public enum SwipeDirection { Right = 1, Left = 2, Up = 4, Down = 8 }

    public class SwipedEventArgs : EventArgs
    {
        public SwipedEventArgs(object parameter, SwipeDirection direction) { Parameter = parameter; Direction = direction; }
        public object Parameter { get; }
        public SwipeDirection Direction { get; }
    }

    public sealed class SwipeGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SwipeGestureRecognizer), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SwipeGestureRecognizer), null);
        public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(SwipeDirection), typeof(SwipeGestureRecognizer), default(SwipeDirection));
        public static readonly BindableProperty ThresholdProperty = BindableProperty.Create(nameof(Threshold), typeof(uint), typeof(SwipeGestureRecognizer), 100u);

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public SwipeDirection Direction { get => (SwipeDirection)GetValue(DirectionProperty); set => SetValue(DirectionProperty, value); }
        public uint Threshold { get => (uint)GetValue(ThresholdProperty); set => SetValue(ThresholdProperty, value); }

        public event EventHandler<SwipedEventArgs> Swiped;

        public void SendSwiped(View sender, SwipeDirection direction)
        {
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
            Swiped?.Invoke(sender, new SwipedEventArgs(CommandParameter, direction));
        }
    }

    public interface IAttachedObject
    {
        void AttachTo(BindableObject bindable);
        void DetachFrom(BindableObject bindable);
    }

    public abstract class Behavior : BindableObject, IAttachedObject
    {
        internal Behavior(Type associatedType) { AssociatedType = associatedType; }
        protected Type AssociatedType { get; }
        void IAttachedObject.AttachTo(BindableObject bindable) => OnAttachedTo(bindable);
        void IAttachedObject.DetachFrom(BindableObject bindable) => OnDetachingFrom(bindable);
        protected virtual void OnAttachedTo(BindableObject bindable) { }
        protected virtual void OnDetachingFrom(BindableObject bindable) { }
    }

    public abstract class Behavior<T> : Behavior where T : BindableObject
    {
        protected Behavior() : base(typeof(T)) { }
        protected override void OnAttachedTo(BindableObject bindable) { base.OnAttachedTo(bindable); OnAttachedTo((T)bindable); }
        protected override void OnDetachingFrom(BindableObject bindable) { OnDetachingFrom((T)bindable); base.OnDetachingFrom(bindable); }
        protected virtual void OnAttachedTo(T bindable) { }
        protected virtual void OnDetachingFrom(T bindable) { }
    }

    public abstract class Effect
    {
        internal Effect() { }
        public Element Element { get; internal set; }
        public bool IsAttached { get; internal set; }
        public string ResolveId { get; internal set; }
        protected abstract void OnAttached();
        protected abstract void OnDetached();
        public static Effect Resolve(string name) => new NullEffect { ResolveId = name };
    }

    internal sealed class NullEffect : Effect
    {
        protected override void OnAttached() { }
        protected override void OnDetached() { }
    }

    public class RoutingEffect : Effect
    {
        protected RoutingEffect(string effectId) { ResolveId = effectId; }
        protected override void OnAttached() { }
        protected override void OnDetached() { }
    }

    public static class ViewExtensions
    {
        /// <summary>
        /// Each animation here sets its final value at once, ignores length and easing, and returns
        /// a finished task holding false, the library's result for an animation that was not
        /// cancelled.
        /// </summary>
        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null)
        {
            view.TranslationX = x; view.TranslationY = y;
            return Task.FromResult(false);
        }

        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            view.Opacity = opacity;
            return Task.FromResult(false);
        }

        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
        {
            view.Scale = scale;
            return Task.FromResult(false);
        }

        public static Task<bool> RotateTo(this VisualElement view, double rotation, uint length = 250, Easing easing = null)
        {
            view.Rotation = rotation;
            return Task.FromResult(false);
        }

        public static Task<bool> LayoutTo(this VisualElement view, Rectangle bounds, uint length = 250, Easing easing = null)
        {
            view.Layout(bounds);
            return Task.FromResult(false);
        }

        /// <summary>
        /// Does nothing, since no animation is ever left running in this stub.
        /// </summary>
        public static void CancelAnimations(this VisualElement view) { }
    }
}
