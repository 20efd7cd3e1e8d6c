// Stand-in for Xamarin.CommunityToolkit: MediaElement (plain storage), the ObjectModel helpers, XCT.Init.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Core
{
    [TypeConverter(typeof(MediaSourceConverter))]
    public class MediaSource
    {
        public string Uri { get; set; }
    }

    public class MediaSourceConverter : StringTypeConverter
    {
        protected override object FromString(string value) => new MediaSource { Uri = value };
    }
}

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class MediaElement : View
    {
        public Aspect Aspect { get; set; }
        public bool AutoPlay { get; set; }
        public bool IsLooping { get; set; }
        public bool ShowsPlaybackControls { get; set; }
        public Core.MediaSource Source { get; set; }
        public double Volume { get; set; }
    }
}

namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}

// Namespaces the app imports and uses nothing from.
namespace Xamarin.CommunityToolkit.Extensions { static class Namespace { } }
namespace Xamarin.CommunityToolkit.Effects { static class Namespace { } }
namespace Xamarin.CommunityToolkit.Behaviors { static class Namespace { } }

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanging = null, Action onChanged = null, Func<T, T, bool> validateValue = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value) || (validateValue != null && !validateValue(backingStore, value)))
                return false;
            onChanging?.Invoke();
            backingStore = value;
            onChanged?.Invoke();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public void ReplaceRange(IEnumerable<T> collection)
        {
            // Clear raises one Reset, and then each item raises its own Add notification, whereas
            // the toolkit's ReplaceRange raises a single Reset for the whole replacement.
            Clear();
            foreach (var item in collection)
                Add(item);
        }
    }

    public class AsyncCommand<T> : ICommand
    {
        readonly Func<T, Task> execute;
        readonly Func<object, bool> canExecute;
        readonly Action<Exception> onException;

        /// <summary>
        /// The continueOnCapturedContext and allowsMultipleExecutions arguments are ignored, so
        /// runs may overlap and CanExecuteChanged is never raised, whereas the toolkit makes
        /// CanExecute false during a run when allowsMultipleExecutions is false.
        /// </summary>
        public AsyncCommand(Func<T, Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null, bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
        {
            this.execute = execute;
            this.canExecute = canExecute;
            this.onException = onException;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter) ?? true;

        public async void Execute(object parameter)
        {
            try
            {
                await execute((T)parameter);
            }
            catch (Exception e) when (onException != null)
            {
                onException(e);
            }
        }
    }

    public class AsyncCommand : AsyncCommand<object>
    {
        public AsyncCommand(Func<Task> execute) : base(_ => execute())
        {
        }
    }
}
