/*
 * Holds bindable state for the login screen's OTP step: the resend label text, whether that label
 * is shown, and whether the continue button is enabled. Each setter notifies bindings; the text
 * starts empty and both flags start false.
 */
using CalbeVio.ViewModel;

namespace CalbeVio.ViewModels
{


    public class LoginViewModel : BaseViewModel
    {
        private string resendOtpLabelText = "";
        private bool isResendOtpLabelVisible;
        private bool isContinueButtonEnabled;

        public LoginViewModel()
        {

        }

        public string ResendOtpLabelText
        {
            get => resendOtpLabelText;
            set => SetPropertyChanged(ref resendOtpLabelText, value);
        }

        public bool IsResendOtpLabelVisible
        {
            get => isResendOtpLabelVisible;
            set => SetPropertyChanged(ref isResendOtpLabelVisible, value);
        }

        public bool IsContinueButtonEnabled
        {
            get => isContinueButtonEnabled;
            set => SetPropertyChanged(ref isContinueButtonEnabled, value);
        }
    }
}
