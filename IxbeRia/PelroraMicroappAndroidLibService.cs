/*
 * Connects the app's microapp service interface to a native Android microapp library and registers
 * the class with the Xamarin.Forms dependency service. Each async method creates a
 * TaskCompletionSource and wraps its success and error lambdas in a Java-callable callback. It
 * then calls the shared native singleton and awaits the task, so each await finishes only when the
 * native library calls back. Configure stores the user id, token and contract id only on success.
 * ShowMicroAppHome and NotificationClicked refuse to run until userId and token are non-empty, so
 * a successful Configure must come first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using EU.Pelrora.Microappwrapperlibrary;
using Firebase.Messaging;
using DaldeTor;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(IxbeRia.PelroraMicroappAndroidLibService))]
namespace IxbeRia
{
    public class PelroraMicroappAndroidLibService : IMicroappLibService
    {
        /// <summary>
        /// Written only by Configure's success callback; userId and token are the values the launch
        /// methods check.
        /// </summary>
        private String userId;
        private String token;
        private String contractId;

        /// <summary>
        /// One native library instance, taken from its singleton when this service is constructed
        /// and used by every call below.
        /// </summary>
        MicroappNativeAndroidLib microappNativeLib = MicroappNativeAndroidLib.Instance;

        /// <summary>
        /// Derives from Java.Lang.Object so the native library can hold it as an IMicroAppResult
        /// and call back into managed code. Each callback is forwarded to the delegate given at
        /// construction.
        /// </summary>
        private class MicroAppResultImpl : Java.Lang.Object, IMicroAppResult
        {
            private readonly Action<Java.Lang.Object> handleSuccess;
            private readonly Action<MicroAppException> handleError;

            public MicroAppResultImpl(Action<Java.Lang.Object> handleSuccess, Action<MicroAppException> handleError)
            {
                this.handleSuccess = handleSuccess;
                this.handleError = handleError;
            }

            /// <summary>
            /// The callers' error lambdas check for a null exception and substitute a generic one.
            /// </summary>
            public void OnError(MicroAppException microAppException)
            {
                this.handleError.Invoke(microAppException);
            }

            public void OnSuccess(Java.Lang.Object result)
            {
                this.handleSuccess.Invoke(result);
            }
        }

        /// <summary>
        /// Analytics sink handed to the native library in InitMicroApp; only the topic methods
        /// forward work, to Firebase Cloud Messaging.
        /// </summary>
        private class FCAnalyticsImpl : Java.Lang.Object, IFCAnalyticsWrapper
        {
            public void LogAppOpen()
            {
            }

            public void LogCurrentScreen(string screenName)
            {
            }

            public void LogEvent(string ev, IDictionary<string, Java.Lang.Object> details)
            {
            }

            public void RegisterToTopic(string topic)
            {
                // Any exception from Firebase is caught and dropped, so it does not propagate back
                // into the native library's call.
                try
                {
                    FirebaseMessaging.Instance.SubscribeToTopic(topic);
                }
                catch (Exception)
                {
                }
            }

            public void SetUserProperty(string prop, string value)
            {
            }

            public void UnregisterFromTopic(string topic)
            {
                try
                {
                    FirebaseMessaging.Instance.UnsubscribeFromTopic(topic);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Parameterless, as the Xamarin.Forms dependency service needs to create the instance.
        /// </summary>
        public PelroraMicroappAndroidLibService()
        {
        }

        /// <summary>
        /// Resolves to true once the native library accepts the credentials. On error the task
        /// faults with a MidoriMicroappException that carries the native code, message and source
        /// exception, and the await rethrows it.
        /// </summary>
        public async Task<bool> Configure(String username, String token, String contractId)
        {
            TaskCompletionSource<bool> result = new TaskCompletionSource<bool>();

            MicroAppResultImpl callback = new MicroAppResultImpl(
                   res =>
                   {
                       // Stored only after native success, so a failed Configure leaves any
                       // earlier credentials in place.
                       this.userId = username;
                       this.token = token;
                       this.contractId = contractId;
                       result.SetResult(true);
                   },
                   err =>
                   {
                       // A null error still faults the task, with the fixed code "ConfigureError"
                       // and the message "Unknown error".
                       if (err != null)
                       {
                           MidoriMicroappException exception = new MidoriMicroappException(err.Code, err.Msg, err.SourceException);
                           result.SetException(exception);
                       }
                       else
                       {
                           result.SetException(new MidoriMicroappException("ConfigureError", "Unknown error"));
                       }
                   });

            // Uses the application context, not an activity, since configuring shows no UI.
            microappNativeLib.Configure(Platform.AppContext, username, token, contractId, callback);

            return await result.Task;
        }

        /// <summary>
        /// Uses the userId argument, not the stored field. The native result object is turned into
        /// a string with ToString.
        /// </summary>
        public async Task<string> GetWidgets(string userId)
        {
            TaskCompletionSource<String> result = new TaskCompletionSource<string>();

            MicroAppResultImpl callback = new MicroAppResultImpl(
                   res =>
                   {
                       result.SetResult(res.ToString());
                   },
                   err =>
                   {
                       if (err != null)
                       {
                           MidoriMicroappException exception = new MidoriMicroappException(err.Code, err.Msg, err.SourceException);
                           result.SetException(exception);
                       }
                       else
                       {
                           // Uses the same fallback code as Configure.
                           result.SetException(new MidoriMicroappException("ConfigureError", "Unknown error"));
                       }
                   });
            microappNativeLib.GetWidgets(userId, callback);

            return await result.Task;
        }

        /// <summary>
        /// Follows the same callback pattern as GetWidgets, passing both arguments straight to the
        /// native call and returning the result's ToString text.
        /// </summary>
        public async Task<String> GetWidgetDetails(string userId, string contractId)
        {
            TaskCompletionSource<String> result = new TaskCompletionSource<string>();

            MicroAppResultImpl callback = new MicroAppResultImpl(
                   res =>
                   {
                       result.SetResult(res.ToString());
                   },
                   err =>
                   {
                       if (err != null)
                       {
                           MidoriMicroappException exception = new MidoriMicroappException(err.Code, err.Msg, err.SourceException);
                           result.SetException(exception);
                       }
                       else
                       {
                           result.SetException(new MidoriMicroappException("ConfigureError", "Unknown error"));
                       }
                   });
            microappNativeLib.GetWidgetDetails(userId, contractId, callback);

            return await result.Task;
        }

        public String Version()
        {
            string version = "";
            return "android library V" + version;
        }

        /// <summary>
        /// Reports native failure as false rather than faulting the task; the error object is
        /// discarded, so callers get no code or message.
        /// </summary>
        public async Task<bool> InitMicroApp()
        {
            TaskCompletionSource<bool> result = new TaskCompletionSource<bool>();

            MicroAppResultImpl callback = new MicroAppResultImpl(
                   res =>
                   {                      
                       result.SetResult(true);
                   },
                   err =>
                   {
                       result.SetResult(false);
                   });

            // The analytics wrapper is registered before initialization starts, so it is in place
            // during native init.
            microappNativeLib.InitAnalytics(new FCAnalyticsImpl());
            microappNativeLib.InitPelroraMicroApp(Platform.AppContext, callback);

            return await result.Task;
        }

        public async Task<bool> ShowMicroAppHome()
        {
            // Because the method is async, this throw does not escape synchronously: it faults the
            // returned task. For example, if Configure never succeeded, userId is null and
            // awaiting the task throws "NotConfigured".
            if (
                 userId == null || userId.Length == 0 ||
                 token == null || token.Length == 0)
            {
                throw new MidoriMicroappException("NotConfigured", "MicroApp not configured!");
            }
            // The foreground activity is the one the native library launches its UI from.
            Activity activity = Platform.CurrentActivity;

            TaskCompletionSource<bool> result = new TaskCompletionSource<bool>();

            MicroAppResultImpl callback = new MicroAppResultImpl(
                  res =>
                  {
                      result.SetResult(true);
                  },
                  err =>
                  {
                      if (err != null)
                      {
                          MidoriMicroappException exception = new MidoriMicroappException(err.Code, err.Msg, err.SourceException);
                          result.SetException(exception);
                      }
                      else
                      {
                          result.SetException(new MidoriMicroappException("ConfigureError", "Unknown error"));
                      }
                  });
            // Resolves to true when the native library reports the home screen launched; errors
            // become MidoriMicroappException as in Configure.
            microappNativeLib.LauncMicroAppHome(activity, "", "", "", callback);

            return await result.Task;
        }

        /// <summary>
        /// Applies the same configuration guard as ShowMicroAppHome. It hands the notification
        /// payload dictionary and the current activity to the native library, which handles the
        /// click.
        /// </summary>
        public async Task<bool> NotificationClicked(Dictionary<string, object> notificationData)
        {
            if (
                userId == null || userId.Length == 0 ||
                token == null || token.Length == 0)
            {
                throw new MidoriMicroappException("NotConfigured", "MicroApp not configured!");
            }
            Activity activity = Platform.CurrentActivity;

            TaskCompletionSource<bool> result = new TaskCompletionSource<bool>();

            MicroAppResultImpl callback = new MicroAppResultImpl(
                  res =>
                  {
                      result.SetResult(true);
                  },
                  err =>
                  {
                      if (err != null)
                      {
                          MidoriMicroappException exception = new MidoriMicroappException(err.Code, err.Msg, err.SourceException);
                          result.SetException(exception);
                      }
                      else
                      {
                          result.SetException(new MidoriMicroappException("ConfigureError", "Unknown error"));
                      }
                  });
            microappNativeLib.NotificationClicked(activity, notificationData, callback);

            return await result.Task;
        }
    }
}
