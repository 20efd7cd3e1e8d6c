// Stand-in for the Android device and head (MainActivity): starts CalbeVio on one UI thread, forwards push/link/back, runs the commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CalbeVio;
using CalbeVio.Pages;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stubs.Server;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs.Phone
{
    /// <summary>
    /// A single background thread runs the posted callbacks in order, where Android runs the app on
    /// its main looper. An exception in a callback goes to crash and the loop carries on, whereas
    /// an unhandled exception on Android's main thread ends the app.
    /// </summary>
    sealed class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread thread;
        readonly Action<Exception> crash;
        volatile bool running;
        int operations;
        long last = Environment.TickCount64;

        public UiThread(Action<Exception> crash)
        {
            this.crash = crash;
            thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        public bool Busy => running || queue.Count > 0;
        public int Operations => Volatile.Read(ref operations);
        public long Quiet => Environment.TickCount64 - Interlocked.Read(ref last);

        void Touch() => Interlocked.Exchange(ref last, Environment.TickCount64);

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (d, s) in queue.GetConsumingEnumerable())
            {
                running = true;
                try { d(s); }
                catch (Exception e) { crash(e); }
                finally { running = false; Touch(); }
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Touch();
            try { queue.Add((d, state)); } catch (InvalidOperationException) { }
        }

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; });

        public T Invoke<T>(Func<T> f)
        {
            if (Thread.CurrentThread == thread) return f();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(_ => { try { done.SetResult(f()); } catch (Exception e) { done.SetException(e); } }, null);
            return done.Task.GetAwaiter().GetResult();
        }

        public override void OperationStarted() { Interlocked.Increment(ref operations); Touch(); }
        public override void OperationCompleted() { Interlocked.Decrement(ref operations); Touch(); }
        public override SynchronizationContext CreateCopy() => this;
        public void Stop() => queue.CompleteAdding();
    }

    public sealed partial class Phone : IDisposable
    {
        public const string PushToken = "phone-push-token";
        public const string Usage = "commands: tap N | type N text | pick N item | back | answer BUTTON | file PATH | push JSON | link URI | quit";
        static readonly string[] Extras = { "p_id", "title", "body", "action_command", "action_type", "type", "owner_id", "house_id", "id_dispositivo", "device", "dato", "stato", "num_giorni", "percentuale", "fasce_giornata", "nr_punti_efficienza", "elettrodomestico", "percentuale_elettrodomestico", "attivita", "percentuale_attivita", "titolo_consiglio", "text_consiglio", "tipo_consilgio", "is_alerts", "type_cliente", "contatore", "url_plot" };
        static int Ms(string name, int value) => int.TryParse(Environment.GetEnvironmentVariable(name), out var v) ? v : value;
        public static int QuietMs = Ms("CALBEVIO_QUIET_MS", 300), CapMs = Ms("CALBEVIO_IDLE_CAP_MS", 30000);

        // The app keeps the first address it reads in static fields: each new server of this process takes the same one.
        static string serverUrl = "http://127.0.0.1:0";
        readonly UiThread ui;
        readonly List<string> events = new List<string>();
        readonly HashSet<Dialog> stale = new HashSet<Dialog>(Dialogs.Open);
        readonly ManualResetEventSlim picked = new ManualResetEventSlim();
        volatile string picking;
        string pickedPath;
        bool disposed;

        Phone(TextWriter output)
        {
            Output = output;
            ui = new UiThread(e => Event("[crash] " + e));
        }

        public StandInServer Server { get; private set; }
        public App App { get; private set; }
        public TextWriter Output { get; set; }
        public IReadOnlyList<string> Events { get { lock (events) return events.ToList(); } }
        public IReadOnlyList<Dialog> OpenDialogs => Dialogs.Open.Where(d => !stale.Contains(d)).ToList();
        public string Picking => picking;
        public Page CurrentPage => OnUi(Top);

        // Starts the stand-in server (unless CALBEVIO_SERVER is set) and the app, as MainActivity.OnCreate/LoadApplication/OnStart do.
        public static async Task<Phone> StartAsync(bool offline = false, string push = null, string link = null, TextWriter output = null)
        {
            var phone = new Phone(output);
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("CALBEVIO_SERVER")))
            {
                phone.Server = await StandInServer.StartAsync(serverUrl);
                serverUrl = phone.Server.BaseAddress;
                Environment.SetEnvironmentVariable("CALBEVIO_SERVER", phone.Server.BaseAddress);
            }
            offline |= Environment.GetEnvironmentVariable("CALBEVIO_OFFLINE") == "1";
            phone.ui.Post(_ => phone.Create(offline, push, link == null ? null : new Uri(link)), null);
            await phone.Idle();
            return phone;
        }

        void Create(bool offline, string push, Uri link)
        {
            // The network state is fixed from offline for the whole run, whereas on a device it
            // changes as the connection does.
            Connectivity.NetworkAccess = offline ? NetworkAccess.None : NetworkAccess.Internet;
            DeviceHost.Act = s => Event("[device] " + s);
            DeviceHost.Pick = Pick;
            Device.MainContext = ui;
            Device.OpenUriAction = uri => Event("[device] OpenUri: " + uri);
            DependencyService.Register<CalbeVio.Helpers.IAppSettingsHelper, AppSettings>();
            App = new App();
            App.SavePushToken(PushToken);
            if (link != null) App.SendOnAppLinkRequestReceived(link);
            App.SendStart();
            if (push != null) Notify(push);
        }

        // Intent extras → the JSON MainActivity builds from them; a push with a path → its NotificationPayload, handed to the SplashPage (a new one unless it is starting).
        void Notify(string json)
        {
            var extras = JObject.Parse(json);
            if (extras["path"] != null)
            {
                var payload = extras.ToObject<CalbeVio.Models.Notifications.NotificationPayload>();
                if (App.MainPage is SplashPage splash) splash.Payload = payload;
                else App.MainPage = new SplashPage(payload);
                return;
            }
            var values = Extras.ToDictionary(k => k, k => (string)extras[k]);
            (Application.Current as App).NewNotification(JsonConvert.SerializeObject(values));
        }

        void Back()
        {
            BaseContentPage page = Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault() as BaseContentPage;
            page?.backButton(null, null);
        }

        sealed class AppSettings : CalbeVio.Helpers.IAppSettingsHelper
        {
            public void OpenAppSettings() => DeviceHost.Act("AppSettings: the app's settings opened");
        }

        string Pick(string kind)
        {
            picked.Reset();
            pickedPath = null;
            picking = kind;
            Event($"[device] pick a {kind}: answer with 'file PATH' ('file' alone cancels)");
            // This blocks the calling thread until a 'file' command answers, whereas on Android
            // the picker runs as a separate activity and the UI thread keeps running.
            picked.Wait();
            return pickedPath;
        }

        void Event(string line)
        {
            lock (events) events.Add(line);
            Output?.WriteLine(line);
        }

        T OnUi<T>(Func<T> f)
        {
            if (disposed) throw new ObjectDisposedException(nameof(Phone));
            return picking != null ? f() : ui.Invoke(f);
        }

        static Page Top()
        {
            var app = Application.Current;
            var p = app?.MainPage == null ? null : app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
            while (p is IPageContainer<Page> c && c.CurrentPage != null) p = c.CurrentPage;
            return p;
        }

        // Runs one command, then the UI thread until it is idle; returns the screen.
        public async Task<string> Do(string command)
        {
            if (disposed) throw new ObjectDisposedException(nameof(Phone));
            var words = (command ?? "").Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length > 0 ? words[0].ToLowerInvariant() : "", arg = words.Length > 1 ? words[1].Trim() : "";
            if (verb == "file")
            {
                if (picking == null) throw new ArgumentException("no file or photo picker is open");
                if (arg != "" && !File.Exists(arg)) throw new ArgumentException("no such file: " + arg);
                pickedPath = arg == "" ? null : Path.GetFullPath(arg);
                picking = null;
                picked.Set();
            }
            else
            {
                if (picking != null) throw new ArgumentException($"a {picking} picker is open: answer it with 'file PATH' ('file' alone cancels)");
                var accepted = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                ui.Post(_ =>
                {
                    Action act;
                    try { act = Command(verb, arg); }
                    catch (Exception e) { accepted.SetException(e); return; }
                    accepted.SetResult(true);
                    act();
                }, null);
                await accepted.Task;
            }
            await Idle();
            return Screen();
        }

        public int Find(string text)
        {
            Screen();
            return targets.FirstOrDefault(t => t.Line.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)?.Number
                ?? throw new ArgumentException($"nothing to tap shows \"{text}\"");
        }

        public Task<string> Tap(string text) => Do("tap " + Find(text));

        Action Command(string verb, string arg)
        {
            switch (verb)
            {
                case "":
                    return () => { };
                case "tap":
                {
                    var t = Numbered(arg);
                    if (t.Element is VisualElement v && !v.IsEnabled) return () => Event($"[phone] {t.Number} is disabled");
                    return () => Tap(t);
                }
                case "type":
                {
                    var w = arg.Split(' ', 2);
                    var t = Numbered(w[0]);
                    if (!(t.Element is InputView input)) throw new ArgumentException($"{t.Number} is not an entry");
                    var text = w.Length > 1 ? w[1] : "";
                    // The text is cut to MaxLength and set in one step, which gives a single text
                    // change, whereas typing on Android changes it one character at a time.
                    if (text.Length > input.MaxLength) text = text.Substring(0, input.MaxLength);
                    return () => { input.Focus(); input.Text = text; input.Unfocus(); };
                }
                case "pick":
                {
                    var w = arg.Split(' ', 2);
                    var t = Numbered(w[0]);
                    var item = w.Length > 1 ? w[1].Trim() : "";
                    if (t.Element is Picker p)
                    {
                        int i = p.Items.IndexOf(item);
                        if (i < 0) i = p.Items.ToList().FindIndex(x => string.Equals(x?.Trim(), item, StringComparison.OrdinalIgnoreCase));
                        if (i < 0) throw new ArgumentException($"picker {t.Number} has no item \"{item}\" ({string.Join(" | ", p.Items)})");
                        return () => { p.Focus(); p.SelectedIndex = i; p.Unfocus(); };
                    }
                    if (t.Element is DatePicker d)
                    {
                        var date = DateTime.ParseExact(item, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        return () => { d.Focus(); d.Date = date; d.Unfocus(); };
                    }
                    throw new ArgumentException($"{t.Number} is not a picker");
                }
                case "back":
                    return Back;
                case "answer":
                {
                    var d = OpenDialogs.LastOrDefault() ?? throw new ArgumentException("no alert is open");
                    var b = d.Buttons.FirstOrDefault(x => string.Equals(x, arg, StringComparison.OrdinalIgnoreCase))
                        ?? throw new ArgumentException($"the alert has no button \"{arg}\" ({string.Join(", ", d.Buttons)})");
                    return () => Dialogs.Answer(d, b);
                }
                case "push":
                    JObject.Parse(arg);
                    return () => Notify(arg);
                case "link":
                {
                    var uri = new Uri(arg);
                    return () => App.SendOnAppLinkRequestReceived(uri);
                }
                default:
                    throw new ArgumentException(Usage);
            }
        }

        Target Numbered(string number)
        {
            if (targets == null) Render();
            if (!int.TryParse(number, out var n) || n < 1 || n > targets.Count) throw new ArgumentException($"no element numbered \"{number}\" on the screen");
            return targets[n - 1];
        }

        /// <summary>
        /// Taps call the element's handlers or set its state directly, with no touch events,
        /// whereas on Android a tap arrives through the platform renderer.
        /// </summary>
        void Tap(Target t)
        {
            switch (t.Element)
            {
                case Button b: b.SendClicked(); return;
                case ImageButton b: b.SendClicked(); return;
                case Switch s: s.IsToggled = !s.IsToggled; return;
                case CheckBox c: c.IsChecked = !c.IsChecked; return;
                case RadioButton r: r.IsChecked = true; return;
                case InputView _:
                case Picker _:
                case DatePicker _:
                    ((VisualElement)t.Element).Focus();
                    return;
            }
            if (t.Owner is ListView list) list.NotifyRowTapped(t.Index, t.Element as Cell);
            else if (t.Owner is SelectableItemsView items) items.SelectedItem = t.Element.BindingContext;
            else
            {
                var sender = t.Element;
                while (sender != null && !(sender is View)) sender = sender.Parent;
                foreach (var g in Gestures(t.Element).OfType<TapGestureRecognizer>().ToList()) g.SendTapped((View)sender);
            }
        }

        async Task Idle()
        {
            var start = Environment.TickCount64;
            while (Environment.TickCount64 - start < CapMs)
            {
                await Task.Delay(10);
                if (picking != null) return;
                if (ui.Busy || ui.Quiet < QuietMs) continue;
                if (ui.Operations <= 0 || OpenDialogs.Count > 0 || ui.Quiet >= 10 * QuietMs) return;
            }
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            picked.Set();
            ui.Stop();
            if (Device.MainContext == ui) Device.MainContext = null;
            Application.Current = null;
            if (Server != null)
            {
                Server.StopAsync().GetAwaiter().GetResult();
                Environment.SetEnvironmentVariable("CALBEVIO_SERVER", null);
            }
        }
    }
}
