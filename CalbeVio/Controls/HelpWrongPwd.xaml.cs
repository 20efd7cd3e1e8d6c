/*
 * Shows help after a wrong password; Retry opens a new logon page modally.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpWrongPwd : StackLayout
    {
        public HelpWrongPwd()
        {
            InitializeComponent();
        }
        private async void Retry(object sender, EventArgs e)
        {
            try
            {
                var page = new Pages.LogonPage();

                // Any exception from creating or pushing the page is swallowed, so the current
                // view stays unchanged and no message is shown.
                await Navigation.PushModalAsync(page);
            }
            catch (Exception)
            {
            }
        }
    }
}
