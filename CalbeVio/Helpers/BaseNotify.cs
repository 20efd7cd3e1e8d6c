/*
 * Base class for bindable objects. It raises PropertyChanged in two ways: a generic setter that
 * receives the backing field by ref, or a raise by explicit property name. Dispose detaches every
 * subscribed handler.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalbeVio.Helpers
{
    public class BaseNotify : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void Dispose()
        {
            ClearEvents();
        }

        /// <summary>
        /// [CallerMemberName] fills propertyName with the calling member's name, so a property
        /// setter can call this without passing the name.
        /// </summary>
        internal bool SetPropertyChanged<T>(ref T currentValue, T newValue, [CallerMemberName] string propertyName = "")
        {
            return System.ComponentModel.BaseNotify.SetProperty<T>(this.PropertyChanged, this, ref currentValue, newValue, propertyName);
        }

        public void SetPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void ClearEvents()
        {
            if (PropertyChanged is null) return;
            // GetInvocationList returns a snapshot array, so removing handlers from the event
            // inside the loop does not disturb the iteration.
            foreach (var d in PropertyChanged.GetInvocationList())
            {
                PropertyChanged -= (PropertyChangedEventHandler)d;
            }
        }
    }
}
