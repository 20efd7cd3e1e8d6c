using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;
using static CarouselView.FormsPlugin.Abstractions.CarouselViewControl;


namespace CalbeVio.Pages
{
    public partial class MainContainerPage : BaseContentPage
    {
        
    }
}
