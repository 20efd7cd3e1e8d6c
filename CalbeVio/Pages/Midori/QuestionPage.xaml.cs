/*
 * Shows one question: binds a new view model, fills the title and subtitle labels from the
 * constructor arguments, and logs a page view tagged with the number.
 */
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.Midori
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionPage : BaseContentPage
    {
        QuestionViewModel viewModel = new QuestionViewModel();

        public QuestionPage(string title, string subtitle, int number)
        {

            BindingContext = viewModel;
            viewModel.IsBusy = false;

            InitializeComponent();

            // Must follow InitializeComponent, because the named XAML labels are null until it
            // runs.
            QuestionTitle.Text = title;
            QuestionSubtitle.Text = subtitle;

            // The number is appended to the page name, so 3 gives "page_FENRELIO_PLAY_FAQ_3".
            Utilities.TraceAnalyticsPage("page_FENRELIO_PLAY_FAQ_" + number, null);

        }
    }
}
