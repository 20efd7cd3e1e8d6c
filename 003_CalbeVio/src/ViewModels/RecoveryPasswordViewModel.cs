using System.Collections.Generic;
using System.Linq;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.ViewModel;

namespace CalbeVio.ViewModels
{
    public class RecoveryPasswordViewModel : BaseViewModel
    {
        readonly List<UserResetPassword> users;

        public RecoveryPasswordViewModel(List<UserResetPassword> users)
        {
            this.users = users;
        }

        public UserResetPassword CheckUsername(string text)
        {
            return users?.FirstOrDefault(u => u.username == text || u.accountId == text);
        }
    }
}
