/*
 * Persists the LastLogin, LastPwdMD5 and PushToken strings in Xamarin.Essentials Preferences,
 * keyed by property name. Getters return null when a key was never set.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace CalbeVio.Helpers
{
    public static class Settings
    {
        public static string LastLogin
        {
            get => Preferences.Get(nameof(LastLogin), default(string));
            set => Preferences.Set(nameof(LastLogin), value);
        }

        public static string LastPwdMD5
        {
            get => Preferences.Get(nameof(LastPwdMD5), default(string));
            set => Preferences.Set(nameof(LastPwdMD5), value);
        }

        public static void removeLastLoginData()
        {
            // PushToken is kept; only the two login keys are removed.
            Preferences.Remove(nameof(LastLogin));
            Preferences.Remove(nameof(LastPwdMD5));
            SavedEntityInstance.APIToken = "";
            // The expiration is set to the current time rather than cleared.
            SavedEntityInstance.APITokenExpiration = DateTime.Now;
            SavedEntityInstance.IsMidoriAvailable = false;
        }

        public static string PushToken
        {
            get => Preferences.Get(nameof(PushToken), default(string));
            set => Preferences.Set(nameof(PushToken), value);
        }
    }
}
