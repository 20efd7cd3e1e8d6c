/*
 * Contract for a platform service that opens the app's settings.
 */
namespace CalbeVio.Helpers
{
    public interface IAppSettingsHelper
    {
        void OpenAppSettings();
    }
}
