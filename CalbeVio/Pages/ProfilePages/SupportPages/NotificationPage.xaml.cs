/*
 * Shows the notifications that a view model loads each time the page comes into view, and goes
 * back to the previous page when the back handler runs.
 */
namespace CalbeVio.Pages.ProfilePages.SupportPages
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using global::System.Threading.Tasks;
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Xaml;
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class NotificationPage : global::CalbeVio.Pages.BaseContentPage
    {
        
        public global::CalbeVio.ViewModels.NotificationViewModel viewModel = new global::CalbeVio.ViewModels.NotificationViewModel();

        public NotificationPage()
        {
            // The view model is assigned before InitializeComponent, so bindings built from the
            // markup resolve against it from the start.
            BindingContext = viewModel;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, including a return from a page pushed on top, so the
            // list is fetched again each time.
            await viewModel.GetNotifications();
        }

        private async void BackButton(System.Object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
