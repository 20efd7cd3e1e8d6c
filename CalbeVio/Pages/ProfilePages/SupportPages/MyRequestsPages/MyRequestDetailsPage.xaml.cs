/*
 * Details page that binds straight to the Responsejson0061 request passed in, with no view model.
 */
using CalbeVio.Models.FenrelioApiResponses;

namespace CalbeVio.Pages.ProfilePages.SupportPages.MyRequestsPages
{
    public partial class MyRequestDetailsPage : BaseContentPage
    {
        public MyRequestDetailsPage(Responsejson0061 request)
        {
            InitializeComponent();
            BindingContext = request;
        }
    }
}
