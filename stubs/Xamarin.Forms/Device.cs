// Stand-in for Xamarin.Forms (not served here): Device (main thread, timers, OpenUri), MessagingCenter, DependencyService, Command.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    /// <summary>
    /// Imitates the library's static helpers. Main-thread work and timer ticks are posted to
    /// MainContext when one is set, and run inline otherwise. MessagingCenter keys subscriptions by
    /// message, sender type and argument type. DependencyService returns the first registered or
    /// attribute-declared type assignable to the request. Command wraps delegates as ICommand.
    /// </summary>
    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";
        public const string macOS = "macOS";
        public const string GTK = "GTK";
        public const string Tizen = "Tizen";
        public const string WPF = "WPF";

        static readonly HashSet<Timer> s_timers = new HashSet<Timer>();

        public static SynchronizationContext MainContext { get; set; }
        /// <summary>
        /// By default this only writes the URI to the console, so nothing is opened unless
        /// OpenUriAction is replaced.
        /// </summary>
        public static Action<Uri> OpenUriAction { get; set; } = uri => Console.WriteLine("Open URI: " + uri);

        /// <summary>
        /// Always reports Android, whereas the library reports the platform actually running.
        /// </summary>
        public static string RuntimePlatform => Android;
        public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;
        /// <summary>
        /// Fixed at left-to-right; the library reports the device's layout direction.
        /// </summary>
        public static FlowDirection FlowDirection => FlowDirection.LeftToRight;
        public static bool IsInvokeRequired => MainContext != null && SynchronizationContext.Current != MainContext;

        public static void BeginInvokeOnMainThread(Action action)
        {
            var ctx = MainContext;
            // With no MainContext set, the action runs at once on the calling thread, whereas the
            // library posts it to the platform's UI thread.
            if (ctx == null) action();
            else ctx.Post(_ => action(), null);
        }

        public static Task InvokeOnMainThreadAsync(Action action)
            => InvokeOnMainThreadAsync(() => { action(); return true; });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            var tcs = new TaskCompletionSource<T>();
            BeginInvokeOnMainThread(() =>
            {
                try { tcs.SetResult(func()); }
                catch (Exception e) { tcs.SetException(e); }
            });
            return tcs.Task;
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => InvokeOnMainThreadAsync<object>(async () => { await funcTask(); return null; });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            var tcs = new TaskCompletionSource<T>();
            BeginInvokeOnMainThread(async () =>
            {
                try { tcs.SetResult(await funcTask()); }
                catch (Exception e) { tcs.SetException(e); }
            });
            return tcs.Task;
        }

        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var ctx = MainContext;
            Timer timer = null;
            void Tick()
            {
                bool again;
                try { again = callback(); }
                catch { lock (s_timers) s_timers.Remove(timer); timer.Dispose(); throw; }
                if (again) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else { lock (s_timers) s_timers.Remove(timer); timer.Dispose(); }
            }
            timer = new Timer(_ => { if (ctx == null) Tick(); else ctx.Post(__ => Tick(), null); });
            lock (s_timers) s_timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public static void OpenUri(Uri uri) => OpenUriAction(uri);

        public static double GetNamedSize(NamedSize size, Element targetElement) => GetNamedSize(size, targetElement?.GetType());

        public static double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes = false)
        {
            // A fixed table that ignores the element type, useOldSizes and the platform; the
            // library asks the platform for these sizes, so its values differ by device and
            // control.
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 14;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }
    }

    public static class MessagingCenter
    {
        /// <summary>
        /// Subscribers are held by strong references here and stay alive until unsubscribed; the
        /// library's MessagingCenter keeps only weak references to them.
        /// </summary>
        sealed class Sub
        {
            public object Subscriber;
            public object Source;
            public Action<object, object> Callback;
        }

        static readonly Dictionary<(string, Type, Type), List<Sub>> s_subs = new Dictionary<(string, Type, Type), List<Sub>>();

        static void Add(object subscriber, string message, Type sender, Type args, object source, Action<object, object> callback)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            lock (s_subs)
            {
                var key = (message, sender, args);
                if (!s_subs.TryGetValue(key, out var list)) s_subs[key] = list = new List<Sub>();
                list.Add(new Sub { Subscriber = subscriber, Source = source, Callback = callback });
            }
        }

        static void Remove(object subscriber, string message, Type sender, Type args)
        {
            lock (s_subs)
                if (s_subs.TryGetValue((message, sender, args), out var list)) list.RemoveAll(s => s.Subscriber == subscriber);
        }

        static void Raise(string message, Type senderType, Type argsType, object sender, object args)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            List<Sub> list;
            lock (s_subs)
            {
                if (!s_subs.TryGetValue((message, senderType, argsType), out var l)) return;
                list = l.ToList();
            }
            foreach (var s in list)
            {
                bool live;
                lock (s_subs) live = s_subs[(message, senderType, argsType)].Contains(s);
                if (live && (s.Source == null || s.Source == sender)) s.Callback(sender, args);
            }
        }

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
            => Raise(message, typeof(TSender), typeof(TArgs), sender ?? throw new ArgumentNullException(nameof(sender)), args);

        public static void Send<TSender>(TSender sender, string message) where TSender : class
            => Raise(message, typeof(TSender), null, sender ?? throw new ArgumentNullException(nameof(sender)), null);

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
            => Add(subscriber, message, typeof(TSender), typeof(TArgs), source, (s, a) => callback((TSender)s, (TArgs)a));

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
            => Add(subscriber, message, typeof(TSender), null, source, (s, a) => callback((TSender)s));

        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
            => Remove(subscriber, message, typeof(TSender), typeof(TArgs));

        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
            => Remove(subscriber, message, typeof(TSender), null);
    }

    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType) { Implementor = implementorType; }
        internal Type Implementor { get; }
    }

    public static class DependencyService
    {
        static readonly List<Type> s_types = new List<Type>();
        static readonly Dictionary<Type, object> s_instances = new Dictionary<Type, object>();
        static readonly HashSet<Assembly> s_scanned = new HashSet<Assembly>();

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (s_types)
            {
                Scan();
                var impl = s_types.FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
                if (impl == null) return null;
                if (fetchTarget == DependencyFetchTarget.NewInstance) return (T)Activator.CreateInstance(impl, true);
                if (!s_instances.TryGetValue(impl, out var inst)) s_instances[impl] = inst = Activator.CreateInstance(impl, true);
                return (T)inst;
            }
        }

        public static T Resolve<T>(DependencyFetchTarget fallbackFetchTarget = DependencyFetchTarget.GlobalInstance) where T : class => Get<T>(fallbackFetchTarget);

        public static void Register<T>() where T : class => Register<T, T>();

        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            lock (s_types) { s_types.Remove(typeof(TImpl)); s_types.Insert(0, typeof(TImpl)); }
        }

        public static void RegisterSingleton<T>(T instance) where T : class
        {
            lock (s_types)
            {
                var t = instance.GetType();
                s_types.Remove(t); s_types.Insert(0, t);
                s_instances[t] = instance;
            }
        }

        static void Scan()
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!s_scanned.Add(a) || a.IsDynamic) continue;
                foreach (var d in a.GetCustomAttributes<DependencyAttribute>())
                    if (!s_types.Contains(d.Implementor)) s_types.Add(d.Implementor);
            }
        }
    }

    public class Command : ICommand
    {
        readonly Action<object> _execute;
        readonly Func<object, bool> _canExecute;

        public Command(Action<object> execute) { _execute = execute ?? throw new ArgumentNullException(nameof(execute)); }
        public Command(Action execute) : this(o => execute()) { if (execute == null) throw new ArgumentNullException(nameof(execute)); }
        public Command(Action<object> execute, Func<object, bool> canExecute) : this(execute) { _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute)); }
        public Command(Action execute, Func<bool> canExecute) : this(o => execute(), o => canExecute()) { if (execute == null) throw new ArgumentNullException(nameof(execute)); }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);
        public void Execute(object parameter) => _execute(parameter);
        public event EventHandler CanExecuteChanged;
        public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public sealed class Command<T> : Command
    {
        public Command(Action<T> execute) : base(o => { if (IsValid(o)) execute((T)o); }) { }
        public Command(Action<T> execute, Func<T, bool> canExecute) : base(o => { if (IsValid(o)) execute((T)o); }, o => IsValid(o) && canExecute((T)o)) { }

        static bool IsValid(object o)
        {
            if (o == null) return !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null;
            return o is T;
        }
    }
}
