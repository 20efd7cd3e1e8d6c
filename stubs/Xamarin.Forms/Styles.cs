// Stand-in for Xamarin.Forms (not served here): resources, styles, setters, triggers, visual states.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    /// <summary>
    /// Imitates Xamarin.Forms resources, styles, setters, triggers and visual states. A Style
    /// applies the setters of its BasedOn chain first, then its own. A trigger re-checks its
    /// conditions on each property or binding change, then applies or undoes its setters. GoToState
    /// undoes the current state's setters in the first group that holds the named state and applies
    /// the new state's setters.
    /// </summary>
    public class ResourceDictionary : IDictionary<string, object>
    {
        readonly Dictionary<string, object> _inner = new Dictionary<string, object>();

        public ICollection<ResourceDictionary> MergedDictionaries { get; } = new ObservableCollection<ResourceDictionary>();
        public Uri Source { get; set; }

        public object this[string index]
        {
            get
            {
                if (TryGetValue(index, out var v)) return v;
                throw new KeyNotFoundException($"The resource '{index}' is not present in the dictionary.");
            }
            set => _inner[index] = value;
        }

        public bool TryGetValue(string key, out object value)
        {
            if (_inner.TryGetValue(key, out value)) return true;
            foreach (var d in MergedDictionaries.Reverse())
                if (d != null && d.TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }

        public void Add(string key, object value)
        {
            if (_inner.ContainsKey(key)) throw new ArgumentException($"A resource with the key '{key}' is already present in the ResourceDictionary.");
            _inner.Add(key, value);
        }

        /// <summary>
        /// Both implicit and class styles go in under a plain key through the indexer, so a second
        /// style with the same key silently replaces the first. In Xamarin.Forms, adding an
        /// implicit style twice throws, and class styles are collected in a list under a prefixed
        /// key.
        /// </summary>
        public void Add(Style style) => _inner[style.Class ?? style.TargetType.FullName] = style;
        public void Add(ResourceDictionary mergedResourceDictionary) => MergedDictionaries.Add(mergedResourceDictionary);

        public bool ContainsKey(string key) => _inner.ContainsKey(key);
        public bool Remove(string key) => _inner.Remove(key);
        public void Clear() => _inner.Clear();
        public int Count => _inner.Count;
        public ICollection<string> Keys => _inner.Keys;
        public ICollection<object> Values => _inner.Values;
        bool ICollection<KeyValuePair<string, object>>.IsReadOnly => false;
        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item) => Add(item.Key, item.Value);
        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)_inner).Contains(item);
        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)_inner).CopyTo(array, arrayIndex);
        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)_inner).Remove(item);
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _inner.GetEnumerator();
    }

    [ContentProperty(nameof(Setters))]
    public sealed class Style
    {
        public Style(Type targetType) { TargetType = targetType ?? throw new ArgumentNullException(nameof(targetType)); }

        public Type TargetType { get; }
        public Style BasedOn { get; set; }
        public string BaseResourceKey { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public bool CanCascade { get; set; }
        public string Class { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public IList<TriggerBase> Triggers { get; } = new List<TriggerBase>();
        public IList<Behavior> Behaviors { get; } = new List<Behavior>();

        IEnumerable<Setter> AllSetters => (BasedOn?.AllSetters ?? Enumerable.Empty<Setter>()).Concat(Setters);

        internal void Apply(BindableObject b)
        {
            foreach (var s in AllSetters) s.ApplyStyle(b);
            foreach (var t in Triggers) t.AttachTo(b);
            foreach (IAttachedObject x in Behaviors) x.AttachTo(b);
        }

        internal void UnApply(BindableObject b)
        {
            foreach (IAttachedObject x in Behaviors) x.DetachFrom(b);
            foreach (var t in Triggers) t.DetachFrom(b);
            foreach (var s in AllSetters) if (s.Property != null) b.ClearFromStyle(s.Property);
        }
    }

    [ContentProperty(nameof(Value))]
    public sealed class Setter
    {
        readonly ConditionalWeakTable<BindableObject, object> _originals = new ConditionalWeakTable<BindableObject, object>();

        public BindableProperty Property { get; set; }
        public object Value { get; set; }
        public string TargetName { get; set; }

        BindableObject Target(BindableObject b) => TargetName == null ? b : (b as Element)?.FindByStyleId(TargetName);

        object TypedValue => Value is string s && Property.ReturnType != typeof(string) && Property.ReturnType != typeof(object) ? Conv.FromString(s, Property.ReturnType) : Value;

        internal void ApplyStyle(BindableObject b)
        {
            var t = Target(b);
            if (t != null && Property != null) t.SetFromStyle(Property, TypedValue);
        }

        internal void Apply(BindableObject b)
        {
            var t = Target(b);
            if (t == null || Property == null) return;
            _originals.AddOrUpdate(t, t.GetValue(Property));
            if (Value is BindingBase binding) t.SetBinding(Property, binding);
            else t.SetCore(Property, TypedValue, false, false);
        }

        internal void UnApply(BindableObject b)
        {
            var t = Target(b);
            if (t == null || Property == null || !_originals.TryGetValue(t, out var original)) return;
            _originals.Remove(t);
            if (Value is BindingBase) t.RemoveBinding(Property);
            if (!t.ReapplyBinding(Property)) t.SetCore(Property, original, false, false);
        }
    }

    public abstract class Condition
    {
        internal Condition() { }
        internal abstract Func<bool> Attach(BindableObject b, Action changed, List<Action> detach);
    }

    public sealed class BindingCondition : Condition
    {
        public BindingBase Binding { get; set; }
        public object Value { get; set; }

        internal override Func<bool> Attach(BindableObject b, Action changed, List<Action> detach)
        {
            if (Binding == null) return () => false;
            var bp = BindableProperty.CreateAttached("Bound", typeof(object), typeof(BindingCondition), null, propertyChanged: (o, x, y) => changed());
            b.SetBinding(bp, Binding);
            detach.Add(() => { b.RemoveBinding(bp); b.ClearValue(bp); });
            return () => Conv.ValueEquals(b.GetValue(bp), Value);
        }
    }

    public sealed class PropertyCondition : Condition
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }

        internal override Func<bool> Attach(BindableObject b, Action changed, List<Action> detach)
        {
            System.ComponentModel.PropertyChangedEventHandler h = (s, e) => { if (e.PropertyName == Property?.PropertyName) changed(); };
            b.PropertyChanged += h;
            detach.Add(() => b.PropertyChanged -= h);
            return () => Property != null && Conv.ValueEquals(b.GetValue(Property), Value);
        }
    }

    public abstract class TriggerBase : BindableObject, IAttachedObject
    {
        sealed class Att { public bool Active, Ready; public readonly List<Action> Detach = new List<Action>(); public readonly List<Func<bool>> Conds = new List<Func<bool>>(); }

        readonly ConditionalWeakTable<BindableObject, Att> _att = new ConditionalWeakTable<BindableObject, Att>();

        internal TriggerBase(Type targetType) { TargetType = targetType; }

        public Type TargetType { get; }
        public bool IsSealed { get; internal set; }
        internal abstract IList<Setter> SetterList { get; }
        internal abstract IEnumerable<Condition> Conditions_ { get; }

        void IAttachedObject.AttachTo(BindableObject bindable) => AttachTo(bindable);
        void IAttachedObject.DetachFrom(BindableObject bindable) => DetachFrom(bindable);

        internal void AttachTo(BindableObject b)
        {
            IsSealed = true;
            var a = new Att();
            _att.AddOrUpdate(b, a);
            foreach (var c in Conditions_) a.Conds.Add(c.Attach(b, () => Eval(b, a), a.Detach));
            a.Ready = true;
            Eval(b, a);
        }

        internal void DetachFrom(BindableObject b)
        {
            if (!_att.TryGetValue(b, out var a)) return;
            _att.Remove(b);
            foreach (var d in a.Detach) d();
            if (a.Active) foreach (var s in SetterList) s.UnApply(b);
        }

        void Eval(BindableObject b, Att a)
        {
            if (!a.Ready) return;
            bool v = a.Conds.All(f => f());
            if (v == a.Active) return;
            a.Active = v;
            foreach (var s in SetterList) { if (v) s.Apply(b); else s.UnApply(b); }
        }
    }

    [ContentProperty(nameof(Setters))]
    public sealed class Trigger : TriggerBase
    {
        public Trigger(Type targetType) : base(targetType) { }
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        internal override IList<Setter> SetterList => Setters;
        internal override IEnumerable<Condition> Conditions_ => new[] { new PropertyCondition { Property = Property, Value = Value } };
    }

    [ContentProperty(nameof(Setters))]
    public sealed class DataTrigger : TriggerBase
    {
        public DataTrigger(Type targetType) : base(targetType) { }
        public BindingBase Binding { get; set; }
        public object Value { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        internal override IList<Setter> SetterList => Setters;
        internal override IEnumerable<Condition> Conditions_ => new[] { new BindingCondition { Binding = Binding, Value = Value } };
    }

    [ContentProperty(nameof(Setters))]
    public sealed class MultiTrigger : TriggerBase
    {
        public MultiTrigger(Type targetType) : base(targetType) { }
        public IList<Condition> Conditions { get; } = new List<Condition>();
        public IList<Setter> Setters { get; } = new List<Setter>();
        internal override IList<Setter> SetterList => Setters;
        internal override IEnumerable<Condition> Conditions_ => Conditions;
    }

    public sealed class VisualState
    {
        public string Name { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public Type TargetType { get; set; }
    }

    [ContentProperty(nameof(States))]
    public sealed class VisualStateGroup
    {
        public string Name { get; set; }
        public Type TargetType { get; set; }
        public IList<VisualState> States { get; } = new List<VisualState>();
        public VisualState CurrentState { get; internal set; }
    }

    public class VisualStateGroupList : List<VisualStateGroup> { }

    public static class VisualStateManager
    {
        public static class CommonStates
        {
            public const string Normal = "Normal";
            public const string Disabled = "Disabled";
            public const string Focused = "Focused";
            public const string Selected = "Selected";
        }

        public static readonly BindableProperty VisualStateGroupsProperty = BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList), typeof(VisualElement), null,
            defaultValueCreator: b => new VisualStateGroupList());

        public static IList<VisualStateGroup> GetVisualStateGroups(VisualElement visualElement) => (IList<VisualStateGroup>)visualElement.GetValue(VisualStateGroupsProperty);
        public static void SetVisualStateGroups(VisualElement visualElement, VisualStateGroupList value) => visualElement.SetValue(VisualStateGroupsProperty, value);

        public static bool GoToState(VisualElement visualElement, string name)
        {
            if (!visualElement.IsSet(VisualStateGroupsProperty)) return false;
            foreach (var g in GetVisualStateGroups(visualElement))
            {
                var state = g.States.FirstOrDefault(s => s.Name == name);
                if (state == null) continue;
                if (g.CurrentState == state) return true;
                if (g.CurrentState != null) foreach (var s in g.CurrentState.Setters) s.UnApply(visualElement);
                g.CurrentState = state;
                foreach (var s in state.Setters) s.Apply(visualElement);
                return true;
            }
            return false;
        }

        public static bool HasVisualStateGroups(this VisualElement element) => element.IsSet(VisualStateGroupsProperty);
    }
}
