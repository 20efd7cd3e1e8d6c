// Stand-in for Xamarin.Forms XAML (not served here): the runtime XAML loader behind LoadFromXaml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        static readonly Dictionary<Assembly, Dictionary<string, (string File, XElement Root)>> map = new Dictionary<Assembly, Dictionary<string, (string, XElement)>>();

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var (file, root) = Find(callingType);
            new XamlLoader(view, file, new List<object>()).Load(root);
            return view;
        }

        static (string, XElement) Find(Type type)
        {
            lock (map)
            {
                var asm = type.Assembly;
                if (!map.TryGetValue(asm, out var d))
                {
                    map[asm] = d = new Dictionary<string, (string, XElement)>();
                    foreach (var r in asm.GetManifestResourceNames().Where(r => r.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
                        using (var s = new StreamReader(asm.GetManifestResourceStream(r)))
                        {
                            var root = XDocument.Parse(s.ReadToEnd(), LoadOptions.SetLineInfo).Root;
                            var cls = (string)root.Attribute(XamlLoader.X + "Class");
                            if (cls != null)
                                d[cls] = (r, root);
                        }
                }
                if (d.TryGetValue(type.FullName, out var f))
                    return f;
            }
            throw new XamlParseException($"No embedded XAML with x:Class=\"{type.FullName}\" in {type.Assembly.GetName().Name}");
        }
    }

    sealed class XamlLoader : IServiceProvider, IProvideValueTarget, IRootObjectProvider
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string Forms = "http://xamarin.com/schemas/2014/forms";
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        readonly object root;
        readonly string file;
        readonly List<object> stack;
        readonly List<Action> deferred = new List<Action>();
        readonly INameScope scope = new NameScope();
        INameScope outer;
        object target, targetProperty;

        sealed class Defer : Exception { }

        public XamlLoader(object root, string file, List<object> stack)
        {
            this.root = root;
            this.file = file;
            this.stack = stack;
        }

        public object TargetObject => target;
        public object TargetProperty => targetProperty;
        public object RootObject => root;
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        public void Load(XElement e)
        {
            if (root is BindableObject b)
                NameScope.SetNameScope(b, scope);
            stack.Add(root);
            Fill(root, e, null);
            stack.Remove(root);
            Finish();
        }

        object Build(XElement e)
        {
            var o = Create(e);
            if (o is BindableObject b)
                NameScope.SetNameScope(b, scope);
            Finish();
            return o;
        }

        void Finish()
        {
            foreach (var d in deferred)
                try { d(); }
                catch (Defer) { throw new XamlParseException($"{file}: x:Reference to a name not found"); }
        }

        XamlParseException Error(XObject x, string msg, Exception inner = null)
        {
            var li = (IXmlLineInfo)x;
            return new XamlParseException($"{file}({li.LineNumber},{li.LinePosition}): {msg}", inner);
        }

        object Create(XElement e)
        {
            try
            {
                return CreateCore(e);
            }
            catch (Exception ex) when (!(ex is XamlParseException || ex is Defer))
            {
                var inner = ex is TargetInvocationException t && t.InnerException != null ? t.InnerException : ex;
                throw Error(e, $"<{e.Name.LocalName}>: {inner.Message}", inner);
            }
        }

        object CreateCore(XElement e)
        {
            var ln = e.Name.LocalName;
            if (e.Name.Namespace == X)
            {
                if (ln == "Array")
                {
                    var a = e.Attribute("Type").Value;
                    var t = (Type)(IsMarkup(a) ? Markup(a, e) : ResolveType(a, e));
                    var items = e.Elements().Select(Create).ToList();
                    var arr = Array.CreateInstance(t, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        arr.SetValue(Convert(items[i], t, null, e), i);
                    return arr;
                }
                if (ln == "Reference" || ln == "Type" || ln == "Static" || ln == "Null" || ln == "StaticResource")
                    return Evaluate(X, ln, e.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => new KeyValuePair<string, object>(a.Name.LocalName, a.Value)).ToList(), e);
                return Convert(e.Value.Trim(), ResolveType(X.NamespaceName, ln, e), null, e);
            }
            var targs = (string)e.Attribute(X + "TypeArguments");
            var type = targs == null ? ResolveType(e.Name.NamespaceName, ln, e)
                : ResolveType(e.Name.NamespaceName, ln + "`" + targs.Split(',').Length, e).MakeGenericType(targs.Split(',').Select(a => ResolveType(a.Trim(), e)).ToArray());
            if (typeof(DataTemplate).IsAssignableFrom(type) || typeof(ControlTemplate).IsAssignableFrom(type))
            {
                var content = e.Elements().FirstOrDefault(c => !c.Name.LocalName.Contains("."));
                var snapshot = new List<object>(stack);
                return Activator.CreateInstance(type, (Func<object>)(() => new XamlLoader(root, file, new List<object>(snapshot)) { outer = scope }.Build(content)));
            }
            if (!e.HasElements && e.Value.Trim() != "" && ContentProperty(type) == null)
                return Convert(e.Value.Trim(), type, null, e);
            object o;
            var used = new HashSet<XAttribute>();
            if (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null)
                o = Activator.CreateInstance(type);
            else
            {
                var ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().All(p => Attr(e, p.Name) != null))
                    ?? throw Error(e, $"No usable constructor on {type.FullName}");
                o = ctor.Invoke(ctor.GetParameters().Select(p =>
                {
                    var a = Attr(e, p.Name);
                    used.Add(a);
                    return Convert(IsMarkup(a.Value) ? Markup(a.Value, e) : a.Value, p.ParameterType, null, e);
                }).ToArray());
            }
            stack.Add(o);
            try { Fill(o, e, used); }
            finally { stack.RemoveAt(stack.Count - 1); }
            if (o is IMarkupExtension me)
            {
                target = stack.LastOrDefault();
                targetProperty = null;
                o = me.ProvideValue(this);
            }
            return o;
        }

        static XAttribute Attr(XElement e, string name) =>
            e.Attributes().FirstOrDefault(a => a.Name.Namespace == XNamespace.None && string.Equals(a.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));

        void Fill(object o, XElement e, HashSet<XAttribute> used)
        {
            var type = o.GetType();
            var name = (string)e.Attribute(X + "Name");
            if (name != null)
                scope.RegisterName(name, o);
            foreach (var a in e.Attributes())
            {
                if (a.IsNamespaceDeclaration || a.Name.Namespace == X || used?.Contains(a) == true)
                    continue;
                try { SetAttribute(o, a); }
                catch (Defer) { deferred.Add(() => SetAttribute(o, a)); }
            }
            var cp = ContentProperty(type);
            foreach (var c in e.Elements())
            {
                if (c.Name.LocalName.Contains("."))
                {
                    try { PropertyElement(o, c); }
                    catch (Defer) { deferred.Add(() => PropertyElement(o, c)); }
                }
                else if (cp == null)
                    Add(o, Create(c), c);
                else
                    Put(o, MemberOf(type, null, cp, c), Create(c), c);
            }
            if (!e.HasElements && cp != null && e.Value.Trim() != "")
                Apply(o, MemberOf(type, null, cp, e), e.Value.Trim(), e);
            if (type.GetProperty("Property")?.GetValue(o) is BindableProperty bp && type.GetProperty("Value") is PropertyInfo vp && vp.GetValue(o) is string sv)
                vp.SetValue(o, Convert(sv, bp.ReturnType, null, e));
        }

        void SetAttribute(object o, XAttribute a)
        {
            var e = a.Parent;
            var n = a.Name.LocalName;
            int dot = n.LastIndexOf('.');
            var owner = dot < 0 ? null : ResolveType((a.Name.Namespace == XNamespace.None ? e.GetDefaultNamespace() : a.Name.Namespace).NamespaceName, n.Substring(0, dot), e);
            var m = MemberOf(o.GetType(), owner, n.Substring(dot + 1), e);
            if (m.Event != null && m.BP == null)
            {
                MethodInfo h = null;
                for (var t = root.GetType(); t != null && h == null; t = t.BaseType)
                    h = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(mi => mi.Name == a.Value);
                if (h == null)
                    throw Error(a, $"No method {a.Value} on {root.GetType().FullName} for event {n}");
                m.Event.AddEventHandler(o, Delegate.CreateDelegate(m.Event.EventHandlerType, root, h));
                return;
            }
            object v = a.Value;
            if (IsMarkup(a.Value))
            {
                target = o;
                targetProperty = (object)m.BP ?? m.PI;
                v = Markup(a.Value, e);
            }
            else if (a.Value.StartsWith("{}"))
                v = a.Value.Substring(2);
            Apply(o, m, v, a);
        }

        void PropertyElement(object o, XElement c)
        {
            var n = c.Name.LocalName;
            int dot = n.LastIndexOf('.');
            var m = MemberOf(o.GetType(), ResolveType(c.Name.NamespaceName, n.Substring(0, dot), c), n.Substring(dot + 1), c);
            var kids = c.Elements().ToList();
            if (kids.Count == 0)
                Apply(o, m, c.Value.Trim(), c);
            else if (kids.Count == 1)
                Put(o, m, Create(kids[0]), kids[0]);
            else
            {
                var coll = Collection(o, m, c);
                foreach (var k in kids)
                    Add(coll, Create(k), k);
            }
        }

        void Put(object o, Member m, object v, XElement c)
        {
            if (m.CanSet && (v == null || v is string || v is BindingBase || m.Type.IsInstanceOfType(v)))
                Apply(o, m, v, c);
            else
                Add(Collection(o, m, c), v, c);
        }

        object Collection(object o, Member m, XElement c)
        {
            var coll = m.Get(o);
            if (coll == null && m.CanSet)
                m.Set(o, coll = Activator.CreateInstance(m.Type));
            return coll ?? throw Error(c, $"{m.Name} is null");
        }

        void Add(object coll, object v, XElement c)
        {
            var key = (string)c.Attribute(X + "Key");
            if (coll is ResourceDictionary rd)
            {
                if (key == null && v is Style st)
                    rd.Add(st);
                else
                    rd.Add(key ?? throw Error(c, "Resource without x:Key"), v);
                return;
            }
            var t = coll.GetType();
            var add = t.GetMethods().Concat(t.GetInterfaces().SelectMany(i => i.GetMethods()))
                .FirstOrDefault(mi => mi.Name == "Add" && mi.GetParameters().Length == 1 && (v == null || mi.GetParameters()[0].ParameterType.IsInstanceOfType(v)))
                ?? throw Error(c, $"Cannot add {v?.GetType().Name} to {t.Name}");
            add.Invoke(coll, new[] { v });
        }

        void Apply(object o, Member m, object v, XObject x)
        {
            try
            {
                if (!(v is BindingBase))
                    v = Convert(v, m.Type, m.Info, x);
                m.Set(o, v);
            }
            catch (Exception ex) when (!(ex is XamlParseException))
            {
                var inner = ex is TargetInvocationException t && t.InnerException != null ? t.InnerException : ex;
                throw Error(x, $"Cannot set {m.Name} on {o.GetType().Name}: {inner.Message}", inner);
            }
        }

        sealed class Member
        {
            public string Name;
            public BindableProperty BP;
            public PropertyInfo PI;
            public MethodInfo Getter, Setter;
            public EventInfo Event;
            public Type Type;
            public MemberInfo Info;
            public bool CanSet => BP != null || Setter != null || PI?.CanWrite == true;

            public object Get(object o) =>
                PI != null ? PI.GetValue(o) : BP != null && o is BindableObject b ? b.GetValue(BP) : Getter?.Invoke(null, new[] { o });

            public void Set(object o, object v)
            {
                if (v is BindingBase bb && BP != null && o is BindableObject b)
                    b.SetBinding(BP, bb);
                else if (BP != null && o is BindableObject b2)
                    b2.SetValue(BP, v);
                else if (Setter != null)
                    Setter.Invoke(null, new[] { o, v });
                else
                    PI.SetValue(o, v);
            }
        }

        Member MemberOf(Type type, Type owner, string name, XElement e)
        {
            bool attached = owner != null && !owner.IsAssignableFrom(type);
            var t = attached ? owner : type;
            var m = new Member { Name = name, BP = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null) as BindableProperty };
            if (attached)
            {
                var statics = t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                m.Info = m.Getter = statics.FirstOrDefault(mi => mi.Name == "Get" + name && mi.GetParameters().Length == 1);
                m.Setter = statics.FirstOrDefault(mi => mi.Name == "Set" + name && mi.GetParameters().Length == 2);
                m.Type = m.Getter?.ReturnType ?? m.Setter?.GetParameters()[1].ParameterType ?? m.BP?.ReturnType;
            }
            else
            {
                m.Info = m.PI = type.GetProperties().FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
                m.Event = type.GetEvent(name);
                m.Type = m.PI?.PropertyType ?? m.BP?.ReturnType;
            }
            if (m.Type == null && m.Event == null)
                throw Error(e, $"No property, bindable property, or event found for '{name}' on {t.Name}");
            return m;
        }

        static string ContentProperty(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.GetCustomAttributes(typeof(ContentPropertyAttribute), false).FirstOrDefault() is ContentPropertyAttribute a)
                    return a.Name;
            return null;
        }

        object Convert(object v, Type t, MemberInfo info, XObject x)
        {
            if (v == null || t == null || t.IsInstanceOfType(v))
                return v;
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (v is string s)
            {
                if (t == typeof(BindableProperty))
                    return PropertyOf(s, x);
                var conv = Converter(info) ?? Converter(t);
                if (conv != null)
                    return conv.GetType().GetMethod("ConvertFromInvariantString", new[] { typeof(string) }).Invoke(conv, new object[] { s });
                if (t.IsEnum)
                    return Enum.Parse(t, s, true);
                if (t == typeof(Type))
                    return ResolveType(s, x as XElement ?? x.Parent);
                if (t == typeof(Uri))
                    return new Uri(s, UriKind.RelativeOrAbsolute);
                if (t == typeof(TimeSpan))
                    return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
            }
            var op = t.GetMethods(BindingFlags.Public | BindingFlags.Static).Concat(v.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(mi => mi.Name == "op_Implicit" && mi.ReturnType == t && mi.GetParameters()[0].ParameterType.IsInstanceOfType(v));
            if (op != null)
                return op.Invoke(null, new[] { v });
            if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(t))
                return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            return v;
        }

        static object Converter(MemberInfo mi)
        {
            var a = mi?.GetCustomAttributes(true).FirstOrDefault(c => c.GetType().Name == "TypeConverterAttribute");
            var name = (string)a?.GetType().GetProperty("ConverterTypeName")?.GetValue(a);
            var t = name == null ? null : Type.GetType(name);
            return t == null ? null : Activator.CreateInstance(t);
        }

        BindableProperty PropertyOf(string s, XObject x)
        {
            var e = x as XElement ?? x.Parent;
            int dot = s.LastIndexOf('.');
            var owner = dot >= 0 ? ResolveType(s.Substring(0, dot), e)
                : stack.AsEnumerable().Reverse().Select(o => o.GetType().GetProperty("TargetType")?.GetValue(o) as Type).FirstOrDefault(t => t != null);
            return owner?.GetField(s.Substring(dot + 1) + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null) as BindableProperty
                ?? throw Error(x, $"No bindable property {s} on {owner?.Name}");
        }

        Type ResolveType(string qualified, XElement e)
        {
            int c = qualified.IndexOf(':');
            var ns = c < 0 ? e.GetDefaultNamespace() : e.GetNamespaceOfPrefix(qualified.Substring(0, c)) ?? throw Error(e, $"Unknown prefix in {qualified}");
            return ResolveType(ns.NamespaceName, qualified.Substring(c + 1), e);
        }

        Type ResolveType(string uri, string name, XObject x)
        {
            var key = uri + "|" + name;
            lock (types)
                if (types.TryGetValue(key, out var found))
                    return found;
            string[] nss;
            if (uri == "" || uri == Forms)
                nss = new[] { "Xamarin.Forms", "Xamarin.Forms.Shapes", "Xamarin.Forms.Xaml" };
            else if (uri == X.NamespaceName)
                nss = new[] { "System" };
            else if (uri == "http://sharpnado.com")
                nss = new[] { "Sharpnado.Shades" };
            else if (uri == "http://xamarin.com/schemas/2020/toolkit")
                nss = new[] { "Xamarin.CommunityToolkit.UI.Views", "Xamarin.CommunityToolkit.Behaviors", "Xamarin.CommunityToolkit.Converters", "Xamarin.CommunityToolkit.Effects", "Xamarin.CommunityToolkit.Extensions" };
            else
            {
                var s = uri.StartsWith("clr-namespace:") ? uri.Substring(14) : uri.StartsWith("using:") ? uri.Substring(6) : uri;
                nss = new[] { s.Split(';')[0] };
            }
            var asms = new[] { root.GetType().Assembly, typeof(Element).Assembly, typeof(object).Assembly }
                .Concat(root.GetType().Assembly.GetReferencedAssemblies().Select(n => { try { return Assembly.Load(n); } catch { return null; } }))
                .Concat(AppDomain.CurrentDomain.GetAssemblies()).Where(a => a != null).Distinct().ToList();
            var type = nss.SelectMany(ns => new[] { ns + "." + name, ns + "." + name + "Extension" })
                .SelectMany(full => asms.Select(a => a.GetType(full))).FirstOrDefault(t => t != null)
                ?? throw Error(x, $"Type {name} not found in xmlns {uri}");
            lock (types)
                types[key] = type;
            return type;
        }

        static bool IsMarkup(string s) => s.StartsWith("{") && !s.StartsWith("{}");

        object Markup(string s, XElement e)
        {
            int i = 0;
            return ParseExtension(s, ref i, e);
        }

        object ParseExtension(string s, ref int i, XElement e)
        {
            int st = ++i;
            while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] != '}')
                i++;
            var name = s.Substring(st, i - st);
            var args = new List<KeyValuePair<string, object>>();
            while (true)
            {
                while (i < s.Length && (char.IsWhiteSpace(s[i]) || s[i] == ','))
                    i++;
                if (i >= s.Length)
                    throw Error(e, "Unterminated markup extension " + s);
                if (s[i] == '}')
                {
                    i++;
                    break;
                }
                var key = "";
                var v = Token(s, ref i, e);
                while (i < s.Length && char.IsWhiteSpace(s[i]))
                    i++;
                if (i < s.Length && s[i] == '=' && v is string k)
                {
                    i++;
                    while (i < s.Length && char.IsWhiteSpace(s[i]))
                        i++;
                    key = k;
                    v = Token(s, ref i, e);
                }
                args.Add(new KeyValuePair<string, object>(key, v));
            }
            int c = name.IndexOf(':');
            var ns = c < 0 ? e.GetDefaultNamespace() : e.GetNamespaceOfPrefix(name.Substring(0, c)) ?? throw Error(e, $"Unknown prefix in {name}");
            return Evaluate(ns, name.Substring(c + 1), args, e);
        }

        object Token(string s, ref int i, XElement e)
        {
            if (s[i] == '{')
                return ParseExtension(s, ref i, e);
            var sb = new StringBuilder();
            if (s[i] == '\'' || s[i] == '"')
            {
                char q = s[i++];
                for (; i < s.Length && s[i] != q; i++)
                    sb.Append(s[i] == '\\' ? s[++i] : s[i]);
                i++;
                return sb.ToString();
            }
            for (; i < s.Length && s[i] != ',' && s[i] != '}' && s[i] != '='; i++)
                sb.Append(s[i] == '\\' ? s[++i] : s[i]);
            return sb.ToString().Trim();
        }

        object Evaluate(XNamespace ns, string name, List<KeyValuePair<string, object>> args, XElement e)
        {
            object Arg(string k) => args.FirstOrDefault(a => a.Key == k).Value;
            object Pos(string k) => Arg(k) ?? Arg("");
            bool builtin = ns == X || ns.NamespaceName == Forms;
            switch (builtin ? name : null)
            {
                case "Binding":
                    var b = new Binding();
                    foreach (var a in args)
                        Apply(b, MemberOf(typeof(Binding), null, a.Key == "" ? "Path" : a.Key, e), a.Value, e);
                    return b;
                case "StaticResource":
                // DynamicResource is looked up once, in the same way as StaticResource, and a
                // missing key throws. Later changes to that resource entry never reach the
                // property. Xamarin.Forms instead keeps a dynamic resource link that updates the
                // property when the entry changes, and it does not throw when the key is absent.
                case "DynamicResource":
                    return Resource((string)Pos("Key"), e);
                case "Reference":
                    return scope.FindByName((string)Pos("Name")) ?? outer?.FindByName((string)Pos("Name")) ?? throw new Defer();
                case "Type":
                    return ResolveType((string)Pos("TypeName"), e);
                case "Static":
                    var member = (string)Pos("Member");
                    int dot = member.LastIndexOf('.');
                    var st = ResolveType(member.Substring(0, dot), e);
                    var mn = member.Substring(dot + 1);
                    // If the named static member does not exist, this stub gives null.
                    // Xamarin.Forms throws a XamlParseException when x:Static names a member it
                    // cannot find.
                    return st.GetField(mn)?.GetValue(null) ?? st.GetProperty(mn)?.GetValue(null);
                case "Null":
                    return null;
                case "OnPlatform":
                    // OnPlatform always takes the Android value here, or Default when Android is
                    // absent, whatever platform is running. Xamarin.Forms picks the value that
                    // matches Device.RuntimePlatform.
                    return Arg("Android") ?? Arg("Default");
                case "OnIdiom":
                    // OnIdiom always takes the Phone value here, or Default when Phone is absent.
                    // Xamarin.Forms picks the value that matches the device's actual idiom
                    // (Device.Idiom).
                    return Arg("Phone") ?? Arg("Default");
                case "AppThemeBinding":
                    // AppThemeBinding is read once against the theme current at load time, so the
                    // value stays fixed when the theme changes. Xamarin.Forms produces a binding
                    // that follows later RequestedTheme changes.
                    return (Application.Current?.RequestedTheme == OSAppTheme.Dark ? Arg("Dark") : Arg("Light")) ?? Arg("Default");
                case "RelativeSource":
                    var at = Arg("AncestorType") is string ats ? ResolveType(ats, e) : (Type)Arg("AncestorType");
                    var mode = Pos("Mode") is string ms ? (RelativeBindingSourceMode)Enum.Parse(typeof(RelativeBindingSourceMode), ms)
                        : typeof(Element).IsAssignableFrom(at) ? RelativeBindingSourceMode.FindAncestor : RelativeBindingSourceMode.FindAncestorBindingContext;
                    return new RelativeBindingSource(mode, at, Arg("AncestorLevel") is string l ? int.Parse(l) : 1);
            }
            var type = ResolveType(ns.NamespaceName, name, e);
            var ext = Activator.CreateInstance(type);
            var (t, p) = (target, targetProperty);
            foreach (var a in args)
                Apply(ext, MemberOf(type, null, a.Key != "" ? a.Key : ContentProperty(type) ?? throw Error(e, $"{name} takes no positional argument"), e), a.Value, e);
            (target, targetProperty) = (t, p);
            return ext is IMarkupExtension me ? me.ProvideValue(this) : ext;
        }

        object Resource(string key, XElement e)
        {
            IEnumerable<object> owners = stack.AsEnumerable().Reverse();
            for (var p = (root as Element)?.Parent; p != null; p = p.Parent)
                owners = owners.Append(p);
            foreach (var o in owners.Append(Application.Current))
            {
                var rd = o as ResourceDictionary ?? (o as VisualElement)?.Resources ?? (o as Application)?.Resources;
                if (rd != null && rd.TryGetValue(key, out var v))
                    return v;
            }
            throw Error(e, $"StaticResource not found for key {key}");
        }
    }
}
