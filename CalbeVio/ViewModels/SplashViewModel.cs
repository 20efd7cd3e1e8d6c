/*
 * Splash-screen view model. It applies the theme, logs in to the app API with the fixed
 * Constants.Apiuser credentials, loads all resources and asks the Fenrelio API whether the system
 * is under maintenance. Each call opens its own service in a using block and awaits inside it, so
 * the service is disposed only after the response arrives.
 */
using System.Threading.Tasks;
using CalbeVio.FenrelioApiService;
using CalbeVio.Models.AppApiResponse;
using CalbeVio.Services;
using CalbeVio.ViewModel;
using Xamarin.Essentials;

namespace CalbeVio.ViewModels
{
    public class SplashViewModel : BaseViewModel
    {
        private string appVersionString;
        private string titlePopUp;
        private string buttonTitlePopUp;

        /// <summary>
        /// Read from Xamarin.Essentials on every access, so it needs no backing field or change
        /// notification.
        /// </summary>
        public string AppVersion => AppInfo.VersionString;

        public string NewVersion { get; set; }

        public string AppVersionString
        {
            get => appVersionString;
            set => SetPropertyChanged(ref appVersionString, value);
        }

        public string TitlePopUp
        {
            get => titlePopUp;
            set => SetPropertyChanged(ref titlePopUp, value);
        }

        public string ButtonTitlePopUp
        {
            get => buttonTitlePopUp;
            set => SetPropertyChanged(ref buttonTitlePopUp, value);
        }

        public void GetAppTheme()
        {
            App.ApplyTheme();
        }

        public async Task<LoginResponse> DoAPILogin()
        {
            var request = new ServiceRequest_Login()
            {
                username = Constants.Apiuser.username,
                password = Constants.Apiuser.password
            };
            using (RestService service = new RestService())
            {
                // Returns only DataObject, dropping the rest of the BaseResponse wrapper.
                return (await service.DoAPILogin(request)).DataObject;
            }
        }

        public async Task<GetAllResourcesResponse> GetAllResources()
        {
            using (RestService service = new RestService())
            {
                return await service.GetAllResources();
            }
        }

        public async Task<bool> CheckSystemUnderMaintenance()
        {
            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var response = await service.GetAlertDisservizi();
                // Null data or a null general gives false. Only the exact string "true" counts, so
                // "True" or "1" also give false.
                return response.DataObject?.data?.general == "true";
            }
        }
    }
}
