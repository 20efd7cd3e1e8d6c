// Stand-in for Xamarin.Forms (not served here): pages, navigation (NavigationPage, modal stack), dialogs, Application.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>
    /// Imitates the Xamarin.Forms page model in memory. NavigationProxy sends each call to the
    /// nearest NavigationPage ancestor, or to the Application's modal list. Stack changes raise
    /// SendAppearing and SendDisappearing only once the page has appeared or the app has started.
    /// Alerts and action sheets are recorded in Dialogs until Dialogs.Answer completes their tasks.
    /// No platform renderer takes part, so every navigation task is returned already completed.
    /// </summary>
    public interface INavigation
    {
        IReadOnlyList<Page> ModalStack { get; }
        IReadOnlyList<Page> NavigationStack { get; }
        void InsertPageBefore(Page page, Page before);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        void RemovePage(Page page);
    }

    internal sealed class NavigationProxy : INavigation
    {
        readonly Element _owner;
        public NavigationProxy(Element owner) { _owner = owner; }

        NavigationPage Nav(string op)
        {
            Element top = null;
            for (var e = _owner; e != null; top = e, e = e.Parent)
                if (e is NavigationPage np) return np;
            if (op == null || !(top is Application)) return null;
            throw new InvalidOperationException(op + " is not supported globally on Android, please use a NavigationPage.");
        }

        static Application App => Application.Current ?? throw new InvalidOperationException("No Application");

        public IReadOnlyList<Page> ModalStack => Application.Current?.Modal.AsReadOnly() ?? new List<Page>().AsReadOnly();
        public IReadOnlyList<Page> NavigationStack => Nav(null)?.Stack.AsReadOnly() ?? new List<Page>().AsReadOnly();
        public void InsertPageBefore(Page page, Page before) => Nav("InsertPageBefore").InsertBefore(page, before);
        public Task<Page> PopAsync() => Nav("PopAsync")?.PopAsync() ?? Task.FromResult<Page>(null);
        /// <summary>
        /// The animated argument is ignored here and in every other overload of this stub, and no
        /// transition runs, unlike Xamarin.Forms, which animates by default.
        /// </summary>
        public Task<Page> PopAsync(bool animated) => PopAsync();
        public Task<Page> PopModalAsync() => Task.FromResult(App.PopModal());
        public Task<Page> PopModalAsync(bool animated) => PopModalAsync();
        public Task PopToRootAsync() => Nav("PopToRootAsync")?.PopToRootAsync() ?? Task.CompletedTask;
        public Task PopToRootAsync(bool animated) => PopToRootAsync();
        public Task PushAsync(Page page) => Nav("PushAsync").PushAsync(page);
        public Task PushAsync(Page page, bool animated) => Nav("PushAsync").PushAsync(page, animated);
        /// <summary>
        /// The page is pushed at once and the returned task is already complete, whereas
        /// Xamarin.Forms completes the task only after the platform has presented the page.
        /// </summary>
        public Task PushModalAsync(Page page) { App.PushModal(page); return Task.CompletedTask; }
        public Task PushModalAsync(Page page, bool animated) => PushModalAsync(page);
        public void RemovePage(Page page) => Nav("RemovePage").Remove(page);
    }

    public interface IPageContainer<out T> where T : Page
    {
        T CurrentPage { get; }
    }

    public interface IConfigPlatform { }
    public interface IConfigElement<out T> where T : Element { T Element { get; } }
    public interface IPlatformElementConfiguration<out TConsumer, out TElement> : IConfigElement<TElement> where TConsumer : IConfigPlatform where TElement : Element { }

    internal sealed class PlatformConfig<TConsumer, TElement> : IPlatformElementConfiguration<TConsumer, TElement> where TConsumer : IConfigPlatform where TElement : Element
    {
        public PlatformConfig(TElement element) { Element = element; }
        public TElement Element { get; }
    }

    public class MenuItem : Element
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuItem), null);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MenuItem), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(MenuItem), null);
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(MenuItem), null);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(MenuItem), true);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public bool IsDestructive { get; set; }

        public event EventHandler Clicked;

        public void Activate()
        {
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
            OnClicked();
        }

        protected virtual void OnClicked() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public enum ToolbarItemOrder { Default, Primary, Secondary }

    public class ToolbarItem : MenuItem
    {
        public ToolbarItem() { }
        public ToolbarItem(string name, string icon, Action activated, ToolbarItemOrder order = ToolbarItemOrder.Default, int priority = 0)
        {
            Text = name; IconImageSource = icon; Order = order; Priority = priority;
            if (activated != null) Clicked += (s, e) => activated();
        }
        public ToolbarItemOrder Order { get; set; }
        public int Priority { get; set; }
    }

    public class Page : VisualElement, IPageController
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(Page), false);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness));
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(Page), null);
        public static readonly BindableProperty BackgroundImageSourceProperty = BindableProperty.Create(nameof(BackgroundImageSource), typeof(ImageSource), typeof(Page), null);

        readonly ObservableCollection<ToolbarItem> _toolbarItems = new ObservableCollection<ToolbarItem>();
        bool _hasAppeared, _laidOut;

        public Page()
        {
            _toolbarItems.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (Element i in e.OldItems) i.Parent = null;
                if (e.NewItems != null) foreach (Element i in e.NewItems) i.Parent = this;
            };
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        public ImageSource BackgroundImageSource { get => (ImageSource)GetValue(BackgroundImageSourceProperty); set => SetValue(BackgroundImageSourceProperty, value); }
        public IList<ToolbarItem> ToolbarItems => _toolbarItems;
        public bool HasAppeared => _hasAppeared;

        public event EventHandler Appearing;
        public event EventHandler Disappearing;
        public event EventHandler LayoutChanged;

        internal override IEnumerable<BindableObject> ContextChildren => base.ContextChildren.Concat(_toolbarItems);

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed()
        {
            if (Parent is Application app && app.MainPage != this && app.Modal.Contains(this))
            {
                app.PopModal();
                return true;
            }
            return false;
        }

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        public void SendAppearing()
        {
            if (_hasAppeared) return;
            _hasAppeared = true;
            if (IsBusy) MessagingCenter.Send(this, BusySetSignalName, true);
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            (this as IPageContainer<Page>)?.CurrentPage?.SendAppearing();
            Application.Current?.OnPageAppearing(this);
            if (!_laidOut)
            {
                _laidOut = true;
                LayoutChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SendDisappearing()
        {
            if (!_hasAppeared) return;
            _hasAppeared = false;
            (this as IPageContainer<Page>)?.CurrentPage?.SendDisappearing();
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
            Application.Current?.OnPageDisappearing(this);
        }

        public const string BusySetSignalName = "Xamarin.BusySet";
        public const string AlertSignalName = "Xamarin.SendAlert";
        public const string ActionSheetSignalName = "Xamarin.ShowActionSheet";

        /// <summary>
        /// Unlike Xamarin.Forms, which sends the alert through MessagingCenter with AlertSignalName
        /// for the platform to show, this stub only records a Dialog in Dialogs. The task stays
        /// pending until Dialogs.Answer is called with a button text.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel) => Dialogs.Show(this, false, title, message, null, cancel, null);

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
            => await Dialogs.Show(this, false, title, message, accept, cancel, null) == accept && accept != null;

        /// <summary>
        /// Xamarin.Forms sends action sheets through MessagingCenter with ActionSheetSignalName;
        /// here the sheet is only recorded in Dialogs, with destruction placed first among the
        /// buttons and cancel last.
        /// </summary>
        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
            => Dialogs.Show(this, true, title, null, destruction, cancel, buttons);

        public IPlatformElementConfiguration<T, Page> On<T>() where T : IConfigPlatform => new PlatformConfig<T, Page>(this);

        public void ForceLayout() => LayoutChanged?.Invoke(this, EventArgs.Empty);
    }

    public interface IPageController { }

    [ContentProperty(nameof(Content))]
    public class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) => { ((Element)b).RemoveLogical((Element)o); ((Element)b).AddLogical((Element)n); });
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public class TemplatedPage : Page
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedPage), null);
        public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page) { Page = page; }
        public Page Page { get; }
    }

    public class NavigationPage : Page, IPageContainer<Page>
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(Page), true);
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(Page), null);
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(NavigationPage), null);
        public static readonly BindableProperty TitleIconImageSourceProperty = BindableProperty.CreateAttached("TitleIconImageSource", typeof(ImageSource), typeof(NavigationPage), null);
        public static readonly BindableProperty IconColorProperty = BindableProperty.CreateAttached("IconColor", typeof(Color), typeof(NavigationPage), Color.Default);
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(NavigationPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(NavigationPage), Color.Default);

        internal readonly List<Page> Stack = new List<Page>();

        public NavigationPage() { }
        public NavigationPage(Page root) { Push(root); }

        public Page CurrentPage => Stack.LastOrDefault();
        public Page RootPage => Stack.FirstOrDefault();
        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }

        public event EventHandler<NavigationEventArgs> Pushed;
        public event EventHandler<NavigationEventArgs> Popped;
        public event EventHandler<NavigationEventArgs> PoppedToRoot;

        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);
        public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);
        public static string GetBackButtonTitle(BindableObject page) => (string)page.GetValue(BackButtonTitleProperty);
        public static void SetBackButtonTitle(BindableObject page, string value) => page.SetValue(BackButtonTitleProperty, value);
        public static View GetTitleView(BindableObject bindable) => (View)bindable.GetValue(TitleViewProperty);
        public static void SetTitleView(BindableObject bindable, View value) => bindable.SetValue(TitleViewProperty, value);
        public static ImageSource GetTitleIconImageSource(BindableObject bindable) => (ImageSource)bindable.GetValue(TitleIconImageSourceProperty);
        public static void SetTitleIconImageSource(BindableObject bindable, ImageSource value) => bindable.SetValue(TitleIconImageSourceProperty, value);
        public static Color GetIconColor(BindableObject bindable) => (Color)bindable.GetValue(IconColorProperty);
        public static void SetIconColor(BindableObject bindable, Color value) => bindable.SetValue(IconColorProperty, value);

        void Push(Page page)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            if (Stack.Contains(page)) throw new InvalidOperationException("Page must not already have a parent.");
            Stack.Add(page);
            AddLogical(page);
        }

        public Task PushAsync(Page page) => PushAsync(page, true);

        public Task PushAsync(Page page, bool animated)
        {
            var old = CurrentPage;
            Push(page);
            if (HasAppeared) { old?.SendDisappearing(); page.SendAppearing(); }
            Pushed?.Invoke(this, new NavigationEventArgs(page));
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);

        public Task<Page> PopAsync(bool animated)
        {
            if (Stack.Count <= 1) return Task.FromResult<Page>(null);
            var page = CurrentPage;
            Stack.RemoveAt(Stack.Count - 1);
            if (HasAppeared) { page.SendDisappearing(); CurrentPage.SendAppearing(); }
            RemoveLogical(page);
            Popped?.Invoke(this, new NavigationEventArgs(page));
            return Task.FromResult(page);
        }

        public Task PopToRootAsync() => PopToRootAsync(true);

        public Task PopToRootAsync(bool animated)
        {
            if (Stack.Count <= 1) return Task.CompletedTask;
            var top = CurrentPage;
            var removed = Stack.Skip(1).ToList();
            Stack.RemoveRange(1, Stack.Count - 1);
            if (HasAppeared) { top.SendDisappearing(); RootPage.SendAppearing(); }
            foreach (var p in removed) RemoveLogical(p);
            PoppedToRoot?.Invoke(this, new NavigationEventArgs(RootPage));
            return Task.CompletedTask;
        }

        internal void InsertBefore(Page page, Page before)
        {
            int i = Stack.IndexOf(before);
            if (i < 0) throw new ArgumentException("before must be a child of the NavigationPage", nameof(before));
            if (Stack.Contains(page)) throw new ArgumentException("Cannot insert page which is already in the navigation stack");
            Stack.Insert(i, page);
            AddLogical(page, i);
        }

        internal void Remove(Page page)
        {
            if (page == CurrentPage) { PopAsync(); return; }
            if (!Stack.Contains(page)) throw new ArgumentException("Page to remove must be contained on this Navigation Page");
            Stack.Remove(page);
            RemoveLogical(page);
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage != null && CurrentPage.SendBackButtonPressed()) return true;
            if (Stack.Count > 1) { PopAsync(); return true; }
            return base.OnBackButtonPressed();
        }
    }

    public abstract class MultiPage<T> : Page, IPageContainer<T> where T : Page
    {
        readonly ChildList<T> _children;
        T _current;

        protected MultiPage()
        {
            _children = new ChildList<T>(this);
            _children.CollectionChanged += (s, e) => { if (CurrentPage == null || !_children.Contains(CurrentPage)) CurrentPage = _children.FirstOrDefault(); };
        }

        public IList<T> Children => _children;

        public T CurrentPage
        {
            get => _current;
            set
            {
                if (_current == value) return;
                OnPropertyChanging();
                var old = _current;
                _current = value;
                if (HasAppeared) { old?.SendDisappearing(); value?.SendAppearing(); }
                OnPropertyChanged();
                CurrentPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CurrentPageChanged;
    }

    public class TabbedPage : MultiPage<Page>
    {
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty SelectedTabColorProperty = BindableProperty.Create(nameof(SelectedTabColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty UnselectedTabColorProperty = BindableProperty.Create(nameof(UnselectedTabColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }
        public Color SelectedTabColor { get => (Color)GetValue(SelectedTabColorProperty); set => SetValue(SelectedTabColorProperty, value); }
        public Color UnselectedTabColor { get => (Color)GetValue(UnselectedTabColorProperty); set => SetValue(UnselectedTabColorProperty, value); }
    }

    public class AppThemeChangedEventArgs : EventArgs
    {
        public AppThemeChangedEventArgs(OSAppTheme appTheme) { RequestedTheme = appTheme; }
        public OSAppTheme RequestedTheme { get; }
    }

    public class Application : Element
    {
        static Application s_current;
        Page _mainPage;
        ResourceDictionary _resources;
        OSAppTheme _userTheme;
        bool _started;
        internal readonly List<Page> Modal = new List<Page>();

        public Application()
        {
            Current = this;
            if (Device.MainContext == null) Device.MainContext = SynchronizationContext.Current;
        }

        public static Application Current { get => s_current; set => s_current = value; }

        public Page MainPage
        {
            get => _mainPage;
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                if (_mainPage == value) return;
                OnPropertyChanging();
                var shown = TopPage;
                var old = _mainPage;
                if (_started) shown?.SendDisappearing();
                foreach (var m in Modal) m.Parent = null;
                Modal.Clear();
                RemoveLogical(old);
                _mainPage = value;
                AddLogical(value);
                if (_started) value.SendAppearing();
                OnPropertyChanged();
            }
        }

        internal Page TopPage => Modal.LastOrDefault() ?? _mainPage;

        public ResourceDictionary Resources
        {
            get => _resources ??= new ResourceDictionary();
            set { OnPropertyChanging(); _resources = value; OnPropertyChanged(); }
        }

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        /// <summary>
        /// Nothing is saved: the task completes immediately and Properties lives only as long as
        /// this instance, unlike Xamarin.Forms, which writes the dictionary to device storage.
        /// </summary>
        public Task SavePropertiesAsync() => Task.CompletedTask;

        /// <summary>
        /// RequestedTheme falls back to this settable value, which defaults to Light, rather than
        /// asking the platform for its current theme as Xamarin.Forms does.
        /// </summary>
        public OSAppTheme PlatformTheme { get; set; } = OSAppTheme.Light;
        public OSAppTheme RequestedTheme => UserAppTheme != OSAppTheme.Unspecified ? UserAppTheme : PlatformTheme;

        public OSAppTheme UserAppTheme
        {
            get => _userTheme;
            set
            {
                if (_userTheme == value) return;
                _userTheme = value;
                OnPropertyChanged();
                RequestedThemeChanged?.Invoke(this, new AppThemeChangedEventArgs(RequestedTheme));
            }
        }

        public event EventHandler<AppThemeChangedEventArgs> RequestedThemeChanged;
        public event EventHandler<Page> PageAppearing;
        public event EventHandler<Page> PageDisappearing;
        public event EventHandler<ModalPushedEventArgs> ModalPushed;
        public event EventHandler<ModalPoppedEventArgs> ModalPopped;

        internal void OnPageAppearing(Page page) => PageAppearing?.Invoke(this, page);
        internal void OnPageDisappearing(Page page) => PageDisappearing?.Invoke(this, page);

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }
        protected virtual void OnAppLinkRequestReceived(Uri uri) { }

        public void SendStart()
        {
            OnStart();
            _started = true;
            TopPage?.SendAppearing();
        }

        public void SendSleep() => OnSleep();
        public void SendResume() => OnResume();
        public void SendOnAppLinkRequestReceived(Uri uri) => OnAppLinkRequestReceived(uri);

        internal void PushModal(Page page)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            var under = TopPage;
            Modal.Add(page);
            page.Parent = this;
            if (_started) { under?.SendDisappearing(); page.SendAppearing(); }
            ModalPushed?.Invoke(this, new ModalPushedEventArgs(page));
        }

        internal Page PopModal()
        {
            if (Modal.Count == 0) throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            var page = Modal[Modal.Count - 1];
            Modal.RemoveAt(Modal.Count - 1);
            if (_started) { page.SendDisappearing(); TopPage?.SendAppearing(); }
            page.Parent = null;
            ModalPopped?.Invoke(this, new ModalPoppedEventArgs(page));
            return page;
        }
    }

    public abstract class ModalEventArgs : EventArgs
    {
        protected ModalEventArgs(Page modal) { Modal = modal; }
        public Page Modal { get; }
    }

    public class ModalPushedEventArgs : ModalEventArgs { public ModalPushedEventArgs(Page modal) : base(modal) { } }
    public class ModalPoppedEventArgs : ModalEventArgs { public ModalPoppedEventArgs(Page modal) : base(modal) { } }
}

namespace Xamarin.Forms.Internals
{
    public sealed class Dialog
    {
        internal readonly TaskCompletionSource<string> Completion = new TaskCompletionSource<string>();
        public Page Page { get; internal set; }
        public bool IsActionSheet { get; internal set; }
        public string Title { get; internal set; }
        public string Message { get; internal set; }
        public string Accept { get; internal set; }
        public string Cancel { get; internal set; }
        public IReadOnlyList<string> Buttons { get; internal set; }
        public Task<string> Task => Completion.Task;
    }

    public static class Dialogs
    {
        static readonly List<Dialog> s_open = new List<Dialog>();

        public static IReadOnlyList<Dialog> Open { get { lock (s_open) return s_open.ToList(); } }

        public static event Action<Dialog> Opened;

        internal static Task<string> Show(Page page, bool sheet, string title, string message, string accept, string cancel, string[] others)
        {
            var buttons = new List<string>();
            if (others != null) buttons.AddRange(others.Where(b => b != null));
            if (accept != null) buttons.Insert(sheet ? 0 : buttons.Count, accept);
            if (cancel != null) buttons.Add(cancel);
            var d = new Dialog { Page = page, IsActionSheet = sheet, Title = title, Message = message, Accept = accept, Cancel = cancel, Buttons = buttons };
            lock (s_open) s_open.Add(d);
            Opened?.Invoke(d);
            return d.Task;
        }

        public static void Answer(Dialog dialog, string button)
        {
            lock (s_open) if (!s_open.Remove(dialog)) return;
            dialog.Completion.TrySetResult(button);
        }
    }
}
