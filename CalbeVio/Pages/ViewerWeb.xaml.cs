/*
 * Shows the given address in the page's web view as soon as the page is built.
 */
using CalbeVio.Resources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewerWeb : BaseContentPage
    {
        public ViewerWeb(Uri myUri)
        {
            InitializeComponent();
            myWeb.Source = myUri;
        }
    }
}
