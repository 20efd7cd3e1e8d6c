/*
 * Layout whose two event handlers open the username or password recovery page by pushing a new
 * page onto this control's navigation stack.
 */
using System;
using CalbeVio.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpForgotUserPwd : StackLayout
    {
        public HelpForgotUserPwd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call creates a fresh page, so repeated taps can stack several recovery pages.
        /// </summary>
        private async void RecoveryUsername(object sender, EventArgs e)
        {
            var page = new RecoveryUsernamePage();
            await Navigation.PushAsync(page);
        }

        /// <summary>
        /// The event handler signature needs async void, so the caller does not await the push.
        /// </summary>
        private async void RecoveryPassword(object sender, EventArgs e)
        {
            var page = new RecoveryPasswordPage();
            await Navigation.PushAsync(page);
        }
    }
}
