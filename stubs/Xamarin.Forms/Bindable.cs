// Stand-in for Xamarin.Forms (not served here): bindable objects and properties, bindings, converters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);

    public class PropertyChangingEventArgs : EventArgs
    {
        public PropertyChangingEventArgs(string propertyName) { PropertyName = propertyName; }
        public virtual string PropertyName { get; }
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public sealed class BindablePropertyKey
    {
        internal BindablePropertyKey(BindableProperty property) { BindableProperty = property; }
        public BindableProperty BindableProperty { get; }
    }

    public sealed class BindableProperty
    {
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);
        public delegate object CreateDefaultValueDelegate(BindableObject bindable);

        public static readonly object UnsetValue = new object();

        internal ValidateValueDelegate Validate;
        internal BindingPropertyChangedDelegate Changed;
        internal BindingPropertyChangingDelegate Changing;
        internal CoerceValueDelegate Coerce;
        internal CreateDefaultValueDelegate Creator;

        /// <summary>
        /// Unlike Xamarin.Forms, nothing is checked here. A null name or declaring type is
        /// accepted. A null returnType fails with NullReferenceException instead of
        /// ArgumentNullException. A default value that is not of returnType is kept rather than
        /// rejected with ArgumentException.
        /// </summary>
        BindableProperty(string name, Type returnType, Type declaringType, object defaultValue, BindingMode mode, ValidateValueDelegate validate,
            BindingPropertyChangedDelegate changed, BindingPropertyChangingDelegate changing, CoerceValueDelegate coerce, CreateDefaultValueDelegate creator, bool readOnly)
        {
            PropertyName = name; ReturnType = returnType; DeclaringType = declaringType;
            DefaultValue = defaultValue ?? (returnType.IsValueType ? Activator.CreateInstance(returnType) : null);
            DefaultBindingMode = mode == BindingMode.Default ? BindingMode.OneWay : mode;
            Validate = validate; Changed = changed; Changing = changing; Coerce = coerce; Creator = creator; IsReadOnly = readOnly;
        }

        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        public bool IsReadOnly { get; }
        public CreateDefaultValueDelegate DefaultValueCreator => Creator;

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false);

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode = BindingMode.OneWay,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false);

        public static BindablePropertyKey CreateReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode = BindingMode.OneWayToSource,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindablePropertyKey(new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, true));

        public static BindablePropertyKey CreateAttachedReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode = BindingMode.OneWayToSource,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => CreateReadOnly(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);

        internal object GetDefault(BindableObject b) => Creator != null ? Creator(b) : DefaultValue;

        public override string ToString() => PropertyName;
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null,
            propertyChanged: (b, o, n) => { b.ApplyBindings(); b.OnBindingContextChanged(); });

        internal sealed class Slot { public object Value; public bool IsSet, Manual, FromStyle, Applying, Changing; public Queue<object> Delayed; public BindingBase Binding; public BindingExpression Expr; }

        readonly Dictionary<BindableProperty, Slot> _slots = new Dictionary<BindableProperty, Slot>();
        object _inheritedContext;

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext { get => GetValue(BindingContextProperty); set => SetValue(BindingContextProperty, value); }

        Slot GetSlot(BindableProperty p, bool create)
        {
            if (!_slots.TryGetValue(p, out var s) && create)
                _slots[p] = s = new Slot { Value = p.GetDefault(this) };
            return s;
        }

        public object GetValue(BindableProperty property)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            var s = GetSlot(property, property.Creator != null);
            return s != null ? s.Value : property.DefaultValue;
        }

        public bool IsSet(BindableProperty targetProperty) => GetSlot(targetProperty, false)?.IsSet == true;

        public void SetValue(BindableProperty property, object value)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            if (property.IsReadOnly) throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            SetLocal(property, value);
        }

        public void SetValue(BindablePropertyKey propertyKey, object value) => SetLocal(propertyKey.BindableProperty, value);

        void SetLocal(BindableProperty p, object value)
        {
            var s = GetSlot(p, true);
            if (p == BindingContextProperty) s.Manual = true;
            if (s.Expr != null && (s.Expr.Mode == BindingMode.OneWay || s.Expr.Mode == BindingMode.OneTime)) RemoveBinding(p);
            SetCore(p, value, true, false);
        }

        internal bool SetCore(BindableProperty p, object value, bool throwOnInvalid, bool fromStyle)
        {
            var s = GetSlot(p, true);
            if (fromStyle && s.IsSet && !s.FromStyle) return false;
            if (!Conv.TryConvert(ref value, p.ReturnType)) return false;
            if (p.Validate != null && !p.Validate(this, value))
            {
                if (throwOnInvalid) throw new ArgumentException("Value was an invalid value for " + p.PropertyName, nameof(value));
                return false;
            }
            if (p.Coerce != null) value = p.Coerce(this, value);
            var old = s.Value;
            s.IsSet = true;
            s.FromStyle = fromStyle;
            if (Equals(old, value)) return false;
            // A set made from the property's own propertyChanging waits until this one is done, as in Xamarin.Forms.
            if (s.Changing) { (s.Delayed ??= new Queue<object>()).Enqueue(value); return false; }
            s.Changing = true;
            try { p.Changing?.Invoke(this, old, value); } finally { s.Changing = false; }
            OnPropertyChanging(p.PropertyName);
            s.Value = value;
            if (s.Expr != null && !s.Applying) s.Expr.SendBack();
            OnPropertyChanged(p.PropertyName);
            p.Changed?.Invoke(this, old, value);
            while (s.Delayed?.Count > 0) SetCore(p, s.Delayed.Dequeue(), throwOnInvalid, fromStyle);
            return true;
        }

        internal void SetFromBinding(BindableProperty p, object value)
        {
            var s = GetSlot(p, true);
            s.Applying = true;
            try { SetCore(p, value, false, false); }
            finally { s.Applying = false; }
        }

        internal void SetFromStyle(BindableProperty p, object value)
        {
            if (value is BindingBase b) { if (GetSlot(p, false)?.Expr == null) SetBinding(p, b); }
            else SetCore(p, value, false, true);
        }

        internal void ClearFromStyle(BindableProperty p)
        {
            var s = GetSlot(p, false);
            if (s != null && s.FromStyle) ClearValue(p);
        }

        public void ClearValue(BindableProperty property)
        {
            if (property.IsReadOnly) throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            ClearCore(property);
        }

        public void ClearValue(BindablePropertyKey propertyKey) => ClearCore(propertyKey.BindableProperty);

        void ClearCore(BindableProperty p)
        {
            var s = GetSlot(p, false);
            if (s == null) return;
            var old = s.Value;
            var def = p.GetDefault(this);
            s.IsSet = false; s.FromStyle = false;
            if (Equals(old, def)) return;
            p.Changing?.Invoke(this, old, def);
            OnPropertyChanging(p.PropertyName);
            s.Value = def;
            OnPropertyChanged(p.PropertyName);
            p.Changed?.Invoke(this, old, def);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (targetProperty == null) throw new ArgumentNullException(nameof(targetProperty));
            if (binding == null) throw new ArgumentNullException(nameof(binding));
            var s = GetSlot(targetProperty, true);
            s.Expr?.Unapply();
            s.Binding = binding;
            s.Expr = new BindingExpression(binding, this, targetProperty);
            s.Expr.Apply(targetProperty == BindingContextProperty ? _inheritedContext : BindingContext);
        }

        public void RemoveBinding(BindableProperty property)
        {
            var s = GetSlot(property, false);
            if (s?.Expr == null) return;
            s.Expr.Unapply();
            s.Expr = null; s.Binding = null;
        }

        internal BindingBase GetBinding(BindableProperty property) => GetSlot(property, false)?.Binding;

        internal bool ReapplyBinding(BindableProperty p)
        {
            var s = GetSlot(p, false);
            if (s?.Expr == null) return false;
            s.Expr.Apply(p == BindingContextProperty ? _inheritedContext : BindingContext);
            return true;
        }

        protected void ApplyBindings()
        {
            var ctx = BindingContext;
            foreach (var kv in _slots.ToArray())
                if (kv.Value.Expr != null && kv.Key != BindingContextProperty) kv.Value.Expr.Apply(ctx);
        }

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            var s = bindable.GetSlot(BindingContextProperty, false);
            if (s != null && s.Manual && s.Expr == null) return;
            bindable._inheritedContext = value;
            if (s?.Expr != null) s.Expr.Apply(value);
            else bindable.SetCore(BindingContextProperty, value, false, false);
        }

        protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
            => PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));

        protected void UnapplyBindings()
        {
            foreach (var s in _slots.Values) s.Expr?.Unapply();
        }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null)
            => self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
    }

    public abstract class BindingBase
    {
        /// <summary>
        /// Does nothing in this stub; Xamarin.Forms records the context and callback so its
        /// controls access the collection through them.
        /// </summary>
        public static void EnableCollectionSynchronization(IEnumerable collection, object context, CollectionSynchronizationCallback callback) { }
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        public object FallbackValue { get; set; }
        public object TargetNullValue { get; set; }
    }

    public delegate void CollectionSynchronizationCallback(IEnumerable collection, object context, Action accessMethod, bool writeAccess);

    public sealed class Binding : BindingBase
    {
        public const string SelfPath = ".";
        public static readonly object DoNothing = new object();

        public Binding() { }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null, object source = null)
        {
            // Only null is rejected here. Xamarin.Forms also throws ArgumentException for an empty
            // or whitespace path, while this stub accepts it and binds to the source itself, as
            // with Path ".".
            if (path == null) throw new ArgumentNullException(nameof(path));
            Path = path; Mode = mode; Converter = converter; ConverterParameter = converterParameter; StringFormat = stringFormat; Source = source;
        }

        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }
        public string UpdateSourceEventName { get; set; }
    }

    public enum RelativeBindingSourceMode { TemplatedParent, Self, FindAncestor, FindAncestorBindingContext }

    public sealed class RelativeBindingSource
    {
        public RelativeBindingSource(RelativeBindingSourceMode mode, Type ancestorType = null, int ancestorLevel = 1)
        {
            Mode = mode; AncestorType = ancestorType; AncestorLevel = ancestorLevel;
        }

        public RelativeBindingSourceMode Mode { get; }
        public Type AncestorType { get; }
        public int AncestorLevel { get; }
        public static RelativeBindingSource Self { get; } = new RelativeBindingSource(RelativeBindingSourceMode.Self);
        public static RelativeBindingSource TemplatedParent { get; } = new RelativeBindingSource(RelativeBindingSourceMode.TemplatedParent);

        internal bool TryResolve(BindableObject target, out object source)
        {
            source = null;
            if (Mode == RelativeBindingSourceMode.Self) { source = target; return true; }
            // TemplatedParent never resolves in this stub, so such a binding stays pending and the
            // target gets FallbackValue or the property default. Xamarin.Forms binds it to the
            // control whose ControlTemplate holds the target.
            if (Mode == RelativeBindingSourceMode.TemplatedParent || AncestorType == null) return false;
            int level = 0;
            for (var e = (target as Element)?.Parent; e != null; e = e.Parent)
            {
                object candidate = Mode == RelativeBindingSourceMode.FindAncestor ? e : e.BindingContext;
                if (candidate != null && AncestorType.IsInstanceOfType(candidate) && ++level >= AncestorLevel) { source = candidate; return true; }
            }
            return false;
        }
    }

    internal sealed class BindingExpression
    {
        static readonly List<BindingExpression> Pending = new List<BindingExpression>();

        readonly BindingBase _binding;
        readonly BindableObject _target;
        readonly BindableProperty _property;
        readonly List<Action> _unsubscribe = new List<Action>();
        object _context, _leaf;
        string _leafPart;
        bool _applied;

        public BindingExpression(BindingBase binding, BindableObject target, BindableProperty property)
        {
            _binding = binding; _target = target; _property = property;
        }

        public BindingMode Mode => _binding.Mode == BindingMode.Default ? _property.DefaultBindingMode : _binding.Mode;

        Binding B => _binding as Binding;

        public void Apply(object context)
        {
            _context = context;
            _applied = true;
            Refresh();
            if (Mode == BindingMode.OneWayToSource) SendBack();
        }

        public void Unapply()
        {
            _applied = false;
            Unsubscribe();
            lock (Pending) Pending.Remove(this);
        }

        internal static void RetryPending()
        {
            BindingExpression[] list;
            lock (Pending) { if (Pending.Count == 0) return; list = Pending.ToArray(); }
            foreach (var e in list) e.Refresh();
        }

        void Unsubscribe()
        {
            foreach (var u in _unsubscribe) u();
            _unsubscribe.Clear();
        }

        bool TryGetSource(out object source)
        {
            var src = B?.Source;
            if (src is RelativeBindingSource r)
            {
                bool found = r.TryResolve(_target, out source);
                lock (Pending) { if (found) Pending.Remove(this); else if (!Pending.Contains(this)) Pending.Add(this); }
                return found;
            }
            source = src ?? _context;
            return true;
        }

        void Refresh()
        {
            if (!_applied) return;
            Unsubscribe();
            bool ok = TryGetSource(out var src);
            object value = null;
            if (ok) ok = Walk(src, Mode != BindingMode.OneTime, out value);
            if (Mode == BindingMode.OneWayToSource) return;
            var b = B;
            if (!ok) value = _binding.FallbackValue ?? _property.GetDefault(_target);
            else
            {
                if (b?.Converter != null) value = b.Converter.Convert(value, _property.ReturnType, b.ConverterParameter, CultureInfo.CurrentUICulture);
                if (value == Binding.DoNothing) return;
                if (value == null && _binding.TargetNullValue != null) value = _binding.TargetNullValue;
                else if (_binding.StringFormat != null) value = string.Format(_binding.StringFormat, value);
            }
            if (!Conv.TryConvertBinding(ref value, _property.ReturnType)) return;
            _target.SetFromBinding(_property, value);
        }

        static List<string> Parts(string path)
        {
            var parts = new List<string>();
            if (string.IsNullOrWhiteSpace(path)) return parts;
            foreach (var raw in path.Trim().Split('.'))
            {
                var seg = raw.Trim();
                if (seg.Length == 0) continue;
                int i = seg.IndexOf('[');
                if (i < 0) { parts.Add(seg); continue; }
                if (i > 0) parts.Add(seg.Substring(0, i));
                while (i >= 0)
                {
                    int j = seg.IndexOf(']', i);
                    parts.Add(seg.Substring(i, j - i + 1));
                    i = seg.IndexOf('[', j);
                }
            }
            return parts;
        }

        bool Walk(object cur, bool listen, out object value)
        {
            value = null;
            _leaf = null; _leafPart = null;
            var parts = Parts(B?.Path);
            for (int i = 0; i < parts.Count; i++)
            {
                if (cur == null) return false;
                if (listen) Listen(cur, parts[i]);
                if (i == parts.Count - 1) { _leaf = cur; _leafPart = parts[i]; }
                if (!TryGet(cur, parts[i], out cur)) return false;
            }
            value = cur;
            return true;
        }

        void Listen(object o, string part)
        {
            bool indexer = part.StartsWith("[");
            if (o is INotifyPropertyChanged npc)
            {
                PropertyChangedEventHandler h = (s, e) =>
                {
                    var n = e.PropertyName;
                    if (string.IsNullOrEmpty(n) || n == part || (indexer && (n == "Item" || n == "Item[]" || n == "Item" + part)))
                        Changed();
                };
                npc.PropertyChanged += h;
                _unsubscribe.Add(() => npc.PropertyChanged -= h);
            }
            if (indexer && o is INotifyCollectionChanged ncc)
            {
                NotifyCollectionChangedEventHandler h = (s, e) => Changed();
                ncc.CollectionChanged += h;
                _unsubscribe.Add(() => ncc.CollectionChanged -= h);
            }
        }

        void Changed()
        {
            if (Device.IsInvokeRequired) Device.BeginInvokeOnMainThread(Refresh);
            else Refresh();
        }

        internal static PropertyInfo FindProperty(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }

        static PropertyInfo FindIndexer(Type t, string key, out object index)
        {
            index = key;
            PropertyInfo str = null;
            foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var ps = p.GetIndexParameters();
                if (ps.Length != 1) continue;
                if (ps[0].ParameterType == typeof(int) && int.TryParse(key, out var n)) { index = n; return p; }
                if (ps[0].ParameterType == typeof(string) || ps[0].ParameterType == typeof(object)) str = p;
            }
            return str;
        }

        static bool TryGet(object o, string part, out object value)
        {
            value = null;
            try
            {
                if (part.StartsWith("["))
                {
                    var key = part.Substring(1, part.Length - 2).Trim();
                    if (o is IList list && int.TryParse(key, out var n))
                    {
                        if (n < 0 || n >= list.Count) return false;
                        value = list[n];
                        return true;
                    }
                    var ip = FindIndexer(o.GetType(), key, out var index);
                    if (ip == null) return false;
                    value = ip.GetValue(o, new[] { index });
                    return true;
                }
                var pi = FindProperty(o.GetType(), part);
                if (pi == null || !pi.CanRead) return false;
                value = pi.GetValue(o);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void SendBack()
        {
            var mode = Mode;
            if (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource) return;
            if (_leaf == null || _leafPart == null) return;
            var b = B;
            var value = _target.GetValue(_property);
            try
            {
                if (_leafPart.StartsWith("["))
                {
                    var key = _leafPart.Substring(1, _leafPart.Length - 2).Trim();
                    if (_leaf is IList list && int.TryParse(key, out var n)) { list[n] = value; return; }
                    var ip = FindIndexer(_leaf.GetType(), key, out var index);
                    if (ip == null || !ip.CanWrite) return;
                    if (b?.Converter != null) value = b.Converter.ConvertBack(value, ip.PropertyType, b.ConverterParameter, CultureInfo.CurrentUICulture);
                    if (value == Binding.DoNothing || !Conv.TryConvertBinding(ref value, ip.PropertyType)) return;
                    ip.SetValue(_leaf, value, new[] { index });
                    return;
                }
                var pi = FindProperty(_leaf.GetType(), _leafPart);
                if (pi == null || !pi.CanWrite || pi.SetMethod?.IsPublic != true) return;
                if (b?.Converter != null) value = b.Converter.ConvertBack(value, pi.PropertyType, b.ConverterParameter, CultureInfo.CurrentUICulture);
                if (value == Binding.DoNothing || !Conv.TryConvertBinding(ref value, pi.PropertyType)) return;
                pi.SetValue(_leaf, value);
            }
            catch (ArgumentException)
            {
            }
        }
    }

    internal static class Conv
    {
        static readonly Type[] Numeric = { typeof(sbyte), typeof(byte), typeof(short), typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(char), typeof(float), typeof(double), typeof(decimal) };

        public static bool TryConvert(ref object value, Type type)
        {
            if (value == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            var t = Nullable.GetUnderlyingType(type) ?? type;
            if (t.IsInstanceOfType(value)) return true;
            var vt = value.GetType();
            // Any numeric type converts to any other here, narrowing included. Setting 3.7 (a
            // double) on an int property stores 4, and a value out of range fails the set.
            // Xamarin.Forms SetValue only applies widening numeric conversions such as int to
            // double.
            if (Array.IndexOf(Numeric, vt) >= 0 && Array.IndexOf(Numeric, t) >= 0)
            {
                try { value = System.Convert.ChangeType(value, t, CultureInfo.InvariantCulture); return true; }
                catch (Exception) { return false; }
            }
            if (value is string s && (t == typeof(Color) || t == typeof(Uri)))
            {
                var c = TypeDescriptor.GetConverter(t);
                try { value = c.ConvertFromInvariantString(s); return true; } catch (Exception) { return false; }
            }
            var op = FindImplicit(t, vt, t) ?? FindImplicit(vt, vt, t);
            if (op == null) return false;
            value = op.Invoke(null, new[] { value });
            return true;
        }

        static MethodInfo FindImplicit(Type on, Type from, Type to)
        {
            foreach (var m in on.GetMethods(BindingFlags.Public | BindingFlags.Static))
                if (m.Name == "op_Implicit" && to.IsAssignableFrom(m.ReturnType) && m.GetParameters()[0].ParameterType.IsAssignableFrom(from)) return m;
            return null;
        }

        public static bool TryConvertBinding(ref object value, Type type)
        {
            if (TryConvert(ref value, type)) return true;
            if (value == null) return false;
            var t = Nullable.GetUnderlyingType(type) ?? type;
            var original = value;
            try
            {
                var s = value as string ?? string.Empty;
                if ((t == typeof(double) || t == typeof(float) || t == typeof(decimal)) && (s.EndsWith(".") || s == "-0")) return false;
                if (t.IsEnum && value is string es) { value = Enum.Parse(t, es, true); return true; }
                if (t == typeof(string)) { value = value.ToString(); return true; }
                value = System.Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                value = original;
                return false;
            }
        }

        public static object FromString(string s, Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(string) || t == typeof(object)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            var c = TypeDescriptor.GetConverter(t);
            if (c != null && c.CanConvertFrom(typeof(string))) return c.ConvertFromInvariantString(s);
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        public static bool ValueEquals(object actual, object expected)
        {
            if (Equals(actual, expected)) return true;
            if (actual == null || !(expected is string s)) return false;
            try { return Equals(actual, FromString(s, actual.GetType())); }
            catch (Exception) { return actual.ToString() == s; }
        }
    }
}
