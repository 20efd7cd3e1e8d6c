/*
 * Nests, inside the bank account page's partial class, a contract for getting image data
 * asynchronously as a stream.
 */
using System.IO;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using CalbeVio.Model;
using CalbeVio.Model.BankAccountDto;
using CalbeVio.Model.Enums;
using CalbeVio.Pages.BasePage;
using CalbeVio.Pages.CheckIfPhoneVerified;
using CalbeVio.Resx;
using CalbeVio.Services;
using CalbeVio.Services.UserSession;
using CalbeVio.ViewModel.BankAccount;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SettingsPages.MethodPaymentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewBankAccountPage : BaseContentPage
    {
        /// <summary>
        /// Because it is nested, code outside the page refers to it as
        /// NewBankAccountPage.IPhotoPickerService.
        /// </summary>
        public interface IPhotoPickerService
        {
            /// <summary>
            /// Returns a task that completes with a stream of the image's bytes.
            /// </summary>
            Task<Stream> GetImageStreamAsync();
        }
    }
}
