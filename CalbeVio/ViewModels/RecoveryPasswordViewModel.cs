/*
 * Looks up a user for password recovery: CheckUsername returns the first entry whose username or
 * customerCode equals the text exactly. It returns null when none matches or the list is null.
 */
using System.Collections.Generic;
using System.Linq;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.ViewModel;

namespace CalbeVio.ViewModels
{
    public class RecoveryPasswordViewModel : BaseViewModel
    {
        readonly List<ServiceRequest_ResetPassword> users;

        public RecoveryPasswordViewModel(List<ServiceRequest_ResetPassword> users)
        {
            this.users = users;
        }

        public ServiceRequest_ResetPassword CheckUsername(string text)
        {
            return users?.FirstOrDefault(u => u.username == text || u.customerCode == text);
        }
    }
}
