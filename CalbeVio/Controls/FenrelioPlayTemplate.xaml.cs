/*
 * Shows or hides a card with an image, based on the content link "LNK_Fenrelio_Play_Image". Link
 * text "0" hides the card, and the link's Url always becomes the image source.
 */
using CalbeVio.Helpers;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FenrelioPlayTemplate : StackLayout
    {
        public FenrelioPlayTemplate()
        {
            // This must run first, because it creates the named XAML elements FenrelioPlayCard and
            // FenrelioPlayImage used below.
            InitializeComponent();
            if (Utilities.getCMSLink("LNK_Fenrelio_Play_Image").Text == "0")
            {
                FenrelioPlayCard.IsVisible = false;
            }
            else
            {
                FenrelioPlayCard.IsVisible = true;
            }
            FenrelioPlayImage.Source = Utilities.getCMSLink("LNK_Fenrelio_Play_Image").Url;
        }
    }
}
