/*
 * A Xamarin.Forms layout that shows a supply item's status by restyling a status frame and label
 * whenever its two-way bindable SupplyObj changes. The change callback reads the new value as an
 * InfoPunto, picks colors from application resources by its realStatus, and shows the CMS status
 * text.
 */
using CalbeVio.Models.FenrelioApiResponses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplyButtonTemplateWeb : StackLayout
    {
        public SupplyButtonTemplateWeb()
        {
            InitializeComponent();
        }

        public static readonly BindableProperty SupplyObjProperty = BindableProperty.Create(nameof(SupplyObj),
            typeof(object),
            typeof(SupplyButtonTemplateWeb),
			default(object), BindingMode.TwoWay, propertyChanged: SupplyObjPropertyChanged);

        static void SupplyObjPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SupplyButtonTemplateWeb)bindable;
            control.SupplyObj = newValue;

            // A value that is not an InfoPunto throws here; null passes through and is skipped
            // below.
            var item = (InfoPunto)control.SupplyObj;
            // CMSStatus must be present because its StatusValue supplies the label text in each
            // branch.
            if(item != null && item.CMSStatus != null){
                switch (item.realStatus)
                {
                    case "ACTIVE":
                        control.FrameStatus0060.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["UltraLightGreen"];
                        control.LabelStatus0060.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GreenEntry"];
                        control.LabelStatus0060.Text = item.CMSStatus.StatusValue;
                        break;
                    case "PENDING":
                        control.FrameStatus0060.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["UltraLightOrange"];
                        control.LabelStatus0060.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Orange"];
                        control.LabelStatus0060.Text = item.CMSStatus.StatusValue;
                        break;
                    case "INACTIVE":
                        control.FrameStatus0060.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Secondary"];
                        control.LabelStatus0060.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Gray"];
                        control.LabelStatus0060.Text = item.CMSStatus.StatusValue;
                        break;
                    // Unknown statuses, like a null item, leave the previous colors and text
                    // untouched, so a reused control keeps the last recognized item's styling.
                    default:
                        break;
                }
            }

        }

        public object SupplyObj
        {
            // The property is typed object, but the getter casts to InfoPunto, so reading any
            // other stored type throws.
            get { return (InfoPunto)GetValue(SupplyObjProperty); }
            set { SetValue(SupplyObjProperty, value); }
        }
    }
}
