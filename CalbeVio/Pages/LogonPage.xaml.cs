/*
 * Signs a user in through the Fenrelio login call, then sends them on to a one-time-code page.
 * DoLogin reads the two entry fields and passes the password through GetMd5.CreateMD5 before Login
 * builds the request. Login picks one of three outcomes: a wrong-credentials alert, a success that
 * stores the account in SavedEntityInstance and pushes CheckOtpPage, or a no-connection alert.
 * Every popup shares InfoOverlay and FramePopUp, which slide in to y=0 and back out to y=1000 in
 * HideInfoPopup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Controls;
using CalbeVio.Pages.LoginPages;
using CalbeVio.ViewModels;
using CalbeVio.FenrelioApiService;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Helpers;
using Plugin.Connectivity;

namespace CalbeVio.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogonPage : BaseContentPage
    {
        LoginViewModel ViewModel;
        public LogonPage()
        {
            ViewModel = new LoginViewModel();
            BindingContext = ViewModel;
            InitializeComponent();

            // The loader is cleared right after construction so the page opens idle.
            ViewModel.removeLoader();
        }

        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void DoLogin(object sender, EventArgs e)
        {
            string username = UsernameText.GetEntryText();
            string password = GetMd5.CreateMD5(PasswordText.GetEntryText());

            // Login is async void and not awaited, so DoLogin returns at once; IsBusy stays set
            // until a branch in Login calls removeLoader.
            ViewModel.IsBusy = true;
            Login(username, password);
        }

        private async void Login(string username, string password)
        {
            string company = ParameterHelper.GetParameteryKey("company");
            FenrelioApiLoginMFAResponse apiResult = new FenrelioApiLoginMFAResponse();
            var loginRequest = new ServiceRequest_Login()
            {
                username = username,
                password = password,
                company = company
            };

            // The service is disposed as soon as the reply has been read; only its DataObject is
            // kept.
            using (var service = new FenrelioApiService.FenrelioApiRestService())
            {
                var response = await service.DoLoginMFA(loginRequest);
                apiResult = response.DataObject;
            }
            // When apiResult is null, the lifted comparison null > 0 is false, so the chain skips
            // this and the next branch and shows the no-connection alert. The wrong-credentials
            // alert needs both the code and the exact description text to match.
            if (apiResult?.data.responseJson.Count > 0 && apiResult.data.responseJson[0] != null &&
                apiResult.data.responseJson[0].code == "901" && apiResult.data.responseJson[0].description == "Invalid Username or Password")
            {
                ViewModel.removeLoader();
                InfoOverlay.IsVisible = true;
                AlertPopupTemplate.TitleText = TranslateHelper.GetTranslateByKey("Lbl_HelpWrongPwd_Wrong_User_Or_Pwd");
                AlertPopupTemplate.Icon = "Key.svg";
                AlertPopupTemplate.IsVisible = true;
                await FramePopUp.TranslateTo(0, 0, 500);
            }
            else if (apiResult != null && apiResult.statusCode == 200)
            {
                // Account id and company come from the first responseJson entry only.
                SavedEntityInstance.Fenrelio_AccountId = apiResult.data.responseJson[0]?.accountId;
                SavedEntityInstance.Fenrelio_APICompany = apiResult.data.responseJson[0]?.company;
                SavedEntityInstance.FenrelioAPIResponse.loginMFAResponse = apiResult;
                // A plain login response is built from only the saved account id and company.
                SavedEntityInstance.FenrelioAPIResponse.loginResponse = new FenrelioApiLoginResponse { data = new Data { responseJson = new System.Collections.Generic.List<ResponseJson> { new ResponseJson { accountId = SavedEntityInstance.Fenrelio_AccountId, company = SavedEntityInstance.Fenrelio_APICompany } } } };
                ViewModel.removeLoader();
                // The OTP page gets the username, the hashed password and the phone from the
                // reply.
                await Navigation.PushAsync(new CheckOtpPage(username, password, apiResult.data.responseJson[0]?.phone));
            }
            else
            {

                ViewModel.removeLoader();
                InfoOverlay.IsVisible = true;
                AlertPopupTemplate.TitleText = TranslateHelper.GetTranslateByKey("Lbl_Alert_Login_No_Connection");
                AlertPopupTemplate.Icon = "alert.svg";
                AlertPopupTemplate.IsVisible = true;
                await FramePopUp.TranslateTo(0, 0, 500);
            }
        }

        async void ShowInfoModal(object sender, EventArgs e)
        {
            InfoOverlay.IsVisible = true;
            HelpPopupTemplate.IsVisible = true;
            await FramePopUp.TranslateTo(0, 0, 500);
        }

        public async void HideInfoPopup(object sender, EventArgs e)
        {
            // The frame slides down before its templates are hidden, so the content stays visible
            // while it animates out.
            await FramePopUp.TranslateTo(0, 1000, 500);

            // All three templates are hidden, since any one of them may be the one on show.
            this.HelpPopupTemplate.IsVisible = false;
            this.HelpForgotUserPwd.IsVisible = false;
            this.AlertPopupTemplate.IsVisible = false;
            InfoOverlay.IsVisible = false;
        }


        async void ShowHelpForgotUserPwd(object sender, EventArgs e)
        {
            InfoOverlay.IsVisible = true;
            HelpForgotUserPwd.IsVisible = true;
            await FramePopUp.TranslateTo(0, 0, 500);
        }

        async void ShowPwdText(object sender, EventArgs e)
        {
            // Each tap flips masking, so taps alternate between hidden and shown text.
            if (PasswordText.isPassword)
            {
                PasswordText.isPassword = false;
            }
            else
            {
                PasswordText.isPassword = true;
            }
        }

        public void EnableLoginButton(object sender, EventArgs e)
        {
            string username = UsernameText.GetEntryText();
            string password = PasswordText.GetEntryText();
            // The button is enabled only when both fields hold at least one character; null or
            // empty in either keeps it disabled with the gray style.
            if (username != null && username.Length > 0 &&
                password != null && password.Length > 0)
            {
                LoginButton.IsEnabled = true;
                LoginButton.Style = (Style)Application.Current.Resources["GradientButton"];
            }
            else
            {
                LoginButton.IsEnabled = false;
                LoginButton.Style = (Style)Application.Current.Resources["GrayButton"];
            }
        }
    }
}
