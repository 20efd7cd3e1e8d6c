/*
 * Displays one InfoPunto supply as a home-screen card and chooses which of six footer panels to
 * show from whether the supply has an id, its first bill's realStatus and its statusAsset. Binding
 * SupplyObj runs SupplyObjPropertyChanged, which sets the footer texts and visibility. ParentObj
 * must hold a MainContainerPage so bill taps can be forwarded to it. The binding context, captured
 * in OnBindingContextChanged, must be a MainViewModel before a supply is tapped, because
 * Supply_Tapped toggles its IsBusy flag around navigation.
 */
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages;
using CalbeVio.ViewModels;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuppliesBoxHomeTemplate : StackLayout
    {
        /// <summary>
        /// Set to the first entry of the supply's Bills whenever a supply with bills is bound.
        /// Before that it is an empty Data0055 instance, not null.
        /// </summary>
        public Data0055 lastBill = new Data0055();
        /// <summary>
        /// Replaced by the BindingContext in OnBindingContextChanged. Supply_Tapped casts it to
        /// MainViewModel, so the initial plain object cannot satisfy that cast.
        /// </summary>
        public object context = new object();

        public SuppliesBoxHomeTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only supplies with an id open the details page. IsBusy is raised before the push and
        /// lowered only after PushAsync finishes, so the view model reports busy for the whole
        /// navigation.
        /// </summary>
        private async void Supply_Tapped(object sender, EventArgs e)
        {
            if (((InfoPunto)SupplyObj).id != null)
            {
                ((MainViewModel)context).IsBusy = true;

                Pages.SupplyDetailsPage detailPage = new Pages.SupplyDetailsPage(SupplyObj as InfoPunto);
                await Navigation.PushAsync(detailPage);

                ((MainViewModel)context).IsBusy = false;
            }
        }

        /// <summary>
        /// Select specific Bill for paid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Bill_Tapped(object sender, EventArgs e)
        {
            //Open specific bill on page
            if (((TappedEventArgs)e).Parameter != null && (SupplyObj as InfoPunto).statusAsset != "Disconnected")
               ((MainContainerPage)ParentObj).selectBill_Tapped(sender,e);
        }

        /// <summary>
        /// Declared as object, but the getter casts the stored value to InfoPunto. Code that reads
        /// it, such as Bill_Tapped, also treats it as InfoPunto.
        /// </summary>
        public object SupplyObj
        {
            get => (InfoPunto)GetValue(SupplyObjProperty);
            set => SetValue(SupplyObjProperty, value);
        }

        /// <summary>
        /// Binding this property from XAML runs SupplyObjPropertyChanged on every new value. That
        /// callback is the only place the footer layout is computed.
        /// </summary>
        public static readonly BindableProperty SupplyObjProperty =
        BindableProperty.Create(
            propertyName: nameof(SupplyObj),
            returnType: typeof(InfoPunto),
            declaringType: typeof(SuppliesBoxHomeTemplate),
            defaultValue: null, propertyChanged: SupplyObjPropertyChanged);

        /// <summary>
        /// The order of steps matters: the empty-supply title comes first, then the panels chosen
        /// from the id and bills, then the Disconnected override, which wins over the earlier
        /// choices.
        /// </summary>
        private static void SupplyObjPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SuppliesBoxHomeTemplate obj = (SuppliesBoxHomeTemplate)bindable;
            // Assigning the value the property already holds does not raise propertyChanged again,
            // so this write-back does not recurse.
            obj.SupplyObj = (InfoPunto)newValue;
            // A null supply leaves every label and footer as it was before.
            if (newValue == null)
                return;
            // Only the exact icon name selects the gas text; any other icon, including null, gets
            // the light text.
            if (((InfoPunto)newValue).Icon == "GasEmpty.svg")
            {
                obj.SupplyTitleEmpty.Text = TranslateHelper.GetTranslateByKey("Lbl_Supply_NoSupply_Gas");
            }
            else
            {
                obj.SupplyTitleEmpty.Text = TranslateHelper.GetTranslateByKey("Lbl_Supply_NoSupply_Light");
            }

            // A supply with an id hides footer four; the remaining panels depend on whether it has
            // bills.
            if (((InfoPunto)obj.SupplyObj).id != null)
            {
                obj.FooterOptionFour.IsVisible = false;

                // Bills must be non-null here, since Count is read directly.
                if (((InfoPunto)obj.SupplyObj).Bills.Count > 0)
                {
                    obj.lastBill = ((InfoPunto)obj.SupplyObj).Bills.First();
                    // LastBillObj holds the same instance as lastBill, exposed as a bindable
                    // property so XAML can bind to the bill.
                    obj.LastBillObj = obj.lastBill;
                    // Footers two, five and one are cleared before the switch. A realStatus that
                    // matches no case leaves footer six as it was before.
                    obj.FooterOptionTwo.IsVisible = false;
                    obj.FooterOptionFive.IsVisible = false;
                    obj.FooterOptionOne.IsVisible = false;
                    // EXPIRED is the only status that uses footer five; every other listed status
                    // uses footer six. Only PAID and INCHARGE write SupplyFooterSixSubTitlePrice,
                    // so the other footer-six cases keep any earlier price text.
                    switch (obj.lastBill.realStatus)
                    {
                        case "EXPIRED":
                            //Option paid
                            obj.FooterOptionSix.IsVisible = false;
                            obj.FooterOptionFive.IsVisible = true;
                            // The period text is the BUDAT month abbreviation, then " - ", then
                            // FAEDN as "MMM yy", each with its first character upper-cased.
                            // Formatting uses the current culture, so in a culture with lowercase
                            // abbreviations "ene" becomes "Ene". An empty abbreviation would fail
                            // at the [0] index.
                            obj.BillTermTextEx.Text = obj.lastBill.BUDAT.ToString("MMM")[0].ToString().ToUpper() + obj.lastBill.BUDAT.ToString("MMM").Substring(1) + " - " + obj.lastBill.FAEDN.ToString("MMM yy")[0].ToString().ToUpper() + obj.lastBill.FAEDN.ToString("MMM yy").Substring(1);
                            obj.BillFiveFooterStatus.Text = obj.lastBill.CMSStatus.StatusValue;
                            // The amount is joined directly to the translated currency label, with
                            // no separator added here.
                            obj.BillFiveFooterSubTitlePrice.Text = obj.lastBill.TOTAL_AMNT + TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_PopUpDetailsBill_EUR");
                            break;
                        case "PAID":
                            //Option paid
                            obj.FooterOptionSix.IsVisible = true;
                            obj.SupplyFooterSixTitle.Text = obj.lastBill.BUDAT.ToString("MMM")[0].ToString().ToUpper() + obj.lastBill.BUDAT.ToString("MMM").Substring(1) + " - " + obj.lastBill.FAEDN.ToString("MMM yy")[0].ToString().ToUpper() + obj.lastBill.FAEDN.ToString("MMM yy").Substring(1);
                            obj.SupplyFooterSixSubTitle.Text = obj.lastBill.CMSStatus.StatusValue;
                            obj.SupplyFooterSixSubTitlePrice.Text = obj.lastBill.TOTAL_AMNT + TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_PopUpDetailsBill_EUR");
                            break;
                        case "REFOUNDED":
                            //Option refunded
                            obj.FooterOptionSix.IsVisible = true;
                            obj.SupplyFooterSixTitle.Text = obj.lastBill.BUDAT.ToString("MMM")[0].ToString().ToUpper() + obj.lastBill.BUDAT.ToString("MMM").Substring(1) + " - " + obj.lastBill.FAEDN.ToString("MMM yy")[0].ToString().ToUpper() + obj.lastBill.FAEDN.ToString("MMM yy").Substring(1);
                            obj.SupplyFooterSixSubTitle.Text = obj.lastBill.CMSStatus.StatusValue;
                            break;
                        case "INCHARGE":
                            //Option refunding
                            obj.FooterOptionSix.IsVisible = true;
                            obj.SupplyFooterSixTitle.Text = obj.lastBill.BUDAT.ToString("MMM")[0].ToString().ToUpper() + obj.lastBill.BUDAT.ToString("MMM").Substring(1) + " - " + obj.lastBill.FAEDN.ToString("MMM yy")[0].ToString().ToUpper() + obj.lastBill.FAEDN.ToString("MMM yy").Substring(1);
                            obj.SupplyFooterSixSubTitle.Text = obj.lastBill.CMSStatus.StatusValue;
                            obj.SupplyFooterSixSubTitlePrice.Text = obj.lastBill.TOTAL_AMNT + TranslateHelper.GetTranslateByKey("Lbl_SupplyDetailPage_PopUpDetailsBill_EUR");
                            break;
                        case "INSTALLMENTS":
                            //Option rate
                            obj.FooterOptionSix.IsVisible = true;
                            obj.SupplyFooterSixTitle.Text = obj.lastBill.BUDAT.ToString("MMM")[0].ToString().ToUpper() + obj.lastBill.BUDAT.ToString("MMM").Substring(1) + " - " + obj.lastBill.FAEDN.ToString("MMM yy")[0].ToString().ToUpper() + obj.lastBill.FAEDN.ToString("MMM yy").Substring(1);
                            obj.SupplyFooterSixSubTitle.Text = obj.lastBill.CMSStatus.StatusValue;
                            break;
                        case "TOBEPAY":
                            //Option paid
                            obj.FooterOptionSix.IsVisible = true;
                            obj.SupplyFooterSixTitle.Text = obj.lastBill.BUDAT.ToString("MMM")[0].ToString().ToUpper() + obj.lastBill.BUDAT.ToString("MMM").Substring(1) + " - " + obj.lastBill.FAEDN.ToString("MMM yy")[0].ToString().ToUpper() + obj.lastBill.FAEDN.ToString("MMM yy").Substring(1);
                            obj.SupplyFooterSixSubTitle.Text = obj.lastBill.CMSStatus.StatusValue;
                            break;
                        case "TOBEREFOUND":
                            //Option refund
                            obj.FooterOptionSix.IsVisible = true;
                            obj.SupplyFooterSixTitle.Text = obj.lastBill.BUDAT.ToString("MMM")[0].ToString().ToUpper() + obj.lastBill.BUDAT.ToString("MMM").Substring(1) + " - " + obj.lastBill.FAEDN.ToString("MMM yy")[0].ToString().ToUpper() + obj.lastBill.FAEDN.ToString("MMM yy").Substring(1);
                            obj.SupplyFooterSixSubTitle.Text = obj.lastBill.CMSStatus.StatusValue;
                            break;
                        case "EXPIRING":
                            //Option wrong
                            obj.FooterOptionSix.IsVisible = true;
                            obj.SupplyFooterSixTitle.Text = obj.lastBill.BUDAT.ToString("MMM")[0].ToString().ToUpper() + obj.lastBill.BUDAT.ToString("MMM").Substring(1) + " - " + obj.lastBill.FAEDN.ToString("MMM yy")[0].ToString().ToUpper() + obj.lastBill.FAEDN.ToString("MMM yy").Substring(1);
                            obj.SupplyFooterSixSubTitle.Text = obj.lastBill.CMSStatus.StatusValue;
                            break;
                        case "DELAY":
                            //Option unpaid
                            obj.FooterOptionSix.IsVisible = true;
                            obj.SupplyFooterSixTitle.Text = obj.lastBill.BUDAT.ToString("MMM")[0].ToString().ToUpper() + obj.lastBill.BUDAT.ToString("MMM").Substring(1) + " - " + obj.lastBill.FAEDN.ToString("MMM yy")[0].ToString().ToUpper() + obj.lastBill.FAEDN.ToString("MMM yy").Substring(1);
                            obj.SupplyFooterSixSubTitle.Text = obj.lastBill.CMSStatus.StatusValue;
                            break;
                    }
                }
                else
                {
                    // With no bills, footers six, five and one are hidden. Footer two is shown
                    // only when the supply's realStatus is "ACTIVE"; the true set on the next line
                    // is overwritten by the check that follows.
                    obj.FooterOptionSix.IsVisible = false;
                    obj.FooterOptionFive.IsVisible = false;
                    obj.FooterOptionOne.IsVisible = false;
                    obj.FooterOptionTwo.IsVisible = true;
                    if (((InfoPunto)obj.SupplyObj).realStatus == "ACTIVE")
                    {
                        obj.FooterOptionTwo.IsVisible = true;
                    }
                    else
                    {
                        obj.FooterOptionTwo.IsVisible = false;
                    }
                }

                // A Disconnected asset overrides everything above and shows only footer two.
                // Bill_Tapped also ignores taps for such supplies.
                if (((InfoPunto)obj.SupplyObj).statusAsset == "Disconnected")
                {
                    obj.FooterOptionOne.IsVisible = false;
                    obj.FooterOptionTwo.IsVisible = true;
                    obj.FooterOptionThree.IsVisible = false;
                    obj.FooterOptionFour.IsVisible = false;
                    obj.FooterOptionFive.IsVisible = false;
                    obj.FooterOptionSix.IsVisible = false;
                }

                // Shown as day/month/year. A null expectedActivationDate sets the text to null
                // through the ?. operator. This line runs for every supply with an id, but footer
                // three's visibility is changed only in the Disconnected branch.
                obj.SupplyFooterThreeTitle.Text = ((InfoPunto)obj.SupplyObj).expectedActivationDate?.ToString("dd/MM/yyyy");
            }
            else if (((InfoPunto)obj.SupplyObj).id == null)
            {
                // A supply without an id shows only footer four and hides the other five.
                obj.FooterOptionFour.IsVisible = true;
                obj.FooterOptionTwo.IsVisible = false;
                obj.FooterOptionOne.IsVisible = false;
                obj.FooterOptionThree.IsVisible = false;
                obj.FooterOptionFive.IsVisible = false;
                obj.FooterOptionSix.IsVisible = false;
            }
        }

        /// <summary>
        /// Bill_Tapped casts this to MainContainerPage and calls its selectBill_Tapped, so it must
        /// be bound before bills are tapped.
        /// </summary>
        public object ParentObj
        {
            get => (MainContainerPage)GetValue(ParentObjProperty);
            set => SetValue(ParentObjProperty, value);
        }

        public static readonly BindableProperty ParentObjProperty =
        BindableProperty.Create(
            propertyName: nameof(ParentObj),
            returnType: typeof(MainContainerPage),
            declaringType: typeof(SuppliesBoxHomeTemplate),
            defaultValue: null, propertyChanged: ParentObjPropertyChanged);

        /// <summary>
        /// Only writes the new value back into the same property; the footer does not depend on it.
        /// </summary>
        private static void ParentObjPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SuppliesBoxHomeTemplate obj = (SuppliesBoxHomeTemplate)bindable;
            obj.ParentObj = (MainContainerPage)newValue;
        }

        /// <summary>
        /// The property is declared with type object, but the getter casts to Data0055. Anything
        /// stored here must therefore be a Data0055 or null.
        /// </summary>
        public object LastBillObj
        {
            get => (Data0055)GetValue(LastBillObjProperty);
            set => SetValue(LastBillObjProperty, value);
        }

        public static readonly BindableProperty LastBillObjProperty =
        BindableProperty.Create(
            propertyName: nameof(LastBillObj),
            returnType: typeof(object),
            declaringType: typeof(SuppliesBoxHomeTemplate),
            defaultValue: null, propertyChanged: LastBillObjPropertyChanged);

        /// <summary>
        /// Like the other callbacks, this only writes back the value it received and changes
        /// nothing else.
        /// </summary>
        private static void LastBillObjPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SuppliesBoxHomeTemplate obj = (SuppliesBoxHomeTemplate)bindable;
            obj.LastBillObj = (object)newValue;
        }

        /// <summary>
        /// The base call runs first so the usual context handling completes, then the new context
        /// is kept for Supply_Tapped.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            this.context = this.BindingContext;
        }

        private void addSupply_Tapped(object sender, EventArgs e)
        {
            // Opens a fixed external offers page in the browser; it reads no supply or bill state.
            Utility.Utilities.OpenBrowser(new Uri("https://energy-offers.example/offerte-casa-luce-gas"));
        }
    }
}
