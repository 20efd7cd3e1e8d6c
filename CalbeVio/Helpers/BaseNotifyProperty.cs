/*
 * Assigns the field and raises PropertyChanged only when the new value differs under the default
 * equality comparer. For example, setting 5 over 5 returns false and raises nothing.
 */
using System.Collections.Generic;

namespace System.ComponentModel
{
    public static class BaseNotify
    {
        public static bool SetProperty<T>(PropertyChangedEventHandler handler, object sender, ref T field, T value, string name)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            handler?.Invoke(sender, new PropertyChangedEventArgs(name));
            return true;
        }
    }
}
