/*
 * Logs an analytics page view when the page is built, then opens a fresh requests-list or help
 * page on the navigation stack when the matching element is tapped.
 */
using System;

using CalbeVio.Pages.ProfilePages.SupportPages.MyRequestsPages;
using CalbeVio.Utility;
using Xamarin.Forms;

namespace CalbeVio.Pages.ProfilePages.SupportPages
{
    public partial class SupportPage : BaseContentPage
    {
        public SupportPage()
        {
            InitializeComponent();
            Utilities.TraceAnalyticsPage("page_SUPPORT");
        }
        private void myRequestTapped(object sender, EventArgs e)
        {
            var myRequestPage = new MyRequestsPage();
            // The push is not awaited, so each tap builds and pushes another page instance.
            Navigation.PushAsync(myRequestPage);
        }

        private void needHelpTapped(object sender, EventArgs e)
        {
            var needHelp = new NeedHelpPage();
            Navigation.PushAsync(needHelp);
        }
    }
}
