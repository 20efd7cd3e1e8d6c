/*
 * Resolves the platform's IListenToSmsRetriever through DependencyService and starts listening;
 * when no implementation is registered, the call does nothing.
 */
using Xamarin.Forms;

namespace CalbeVio.Services
{
    public static class CommonServices
    {
        #region ---METHODS---

        public static void ListenToSmsRetriever()
        {
            var listenerService = DependencyService.Get<IListenToSmsRetriever>();
            listenerService?.ListenToSmsRetriever();
        }

        #endregion
    }
}
