/*
 * Shows one supply's saved payment method on a card and records the same data in a shared list.
 * When SupplyObj is set, directly or through its two-way binding, the change callback runs
 * getMethodPaymentData. That method reads the supply's billingType, fills the card's title, value
 * and icon views, and appends a matching CellMethodPayment to
 * SavedEntityInstance.listSavedMethodPayments. Tapping edit pushes OptionsPaymentPage for the same
 * supply onto the app's navigation stack. The three offer properties are bindable strings that
 * default to empty, and this class does not read them itself.
 */
namespace CalbeVio.Controls
{
    using CalbeVio.Helpers;
    using CalbeVio.Models;
    using CalbeVio.Models.FenrelioApiResponses;
    using CalbeVio.Pages.ProfilePages.SettingsPages.MethodPaymentPages;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MethodPaymentCard : ContentView
    {
        public static readonly BindableProperty TitleOfferProperty = BindableProperty.Create("TitleOffer", typeof(string), typeof(MethodPaymentCard), "");
        public static readonly BindableProperty PodPdrOfferProperty = BindableProperty.Create("PodPdrOffer", typeof(string), typeof(MethodPaymentCard), "");
        public static readonly BindableProperty ImageOfferProperty = BindableProperty.Create("ImageOffer", typeof(string), typeof(MethodPaymentCard), "");
        /// <summary>
        /// SupplyObj is declared as object, but its getter casts to InfoPunto, so only an InfoPunto
        /// or null can be bound. Its change callback is what fills the card's content.
        /// </summary>
        public static readonly BindableProperty SupplyObjProperty = BindableProperty.Create(
            "SupplyObj", typeof(object), typeof(MethodPaymentCard), null,
            BindingMode.TwoWay, propertyChanged: SupplyObjPropertyChanged);

        public MethodPaymentCard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every SupplyObj change and appends one cell each time, so setting the property
        /// twice adds two entries to the shared list; nothing here removes earlier ones. SupplyObj
        /// must be an InfoPunto for the cast. When infoPaymentMethod is null, neither the views nor
        /// the list are touched.
        /// </summary>
        private void getMethodPaymentData()
        {
            InfoPunto supply = (InfoPunto)this.SupplyObj;
            CellMethodPayment cellMethodPayment = new CellMethodPayment();


            if (supply.infoPaymentMethod != null)
            {
                // Each billingType code picks a translation key and an icon. Only the PMTH002 and
                // PMTH004 cases set a value text, from sdd.iban or ccr.pan, and only PMTH004 sets
                // dateDeadline.
                switch (supply.infoPaymentMethod.billingType)
                {
                    case "PMTH002":
                        titleMethodPayment.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_Payment_Methods_Bank");
                        valueMethodPayment.Text = supply.infoPaymentMethod.sdd.iban;
                        iconMethodPayment.ResourceId = "bank.svg";

                        cellMethodPayment.title = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_Payment_Methods_Bank");
                        cellMethodPayment.value = supply.infoPaymentMethod.sdd.iban;
                        cellMethodPayment.icon = "bank.svg";
                        // Every case that fills the cell sets isChecked and isLast to false and
                        // copies supply.id into supplyID, which ties the list entry to its supply.
                        cellMethodPayment.isChecked = false;
                        cellMethodPayment.isLast = false;
                        cellMethodPayment.supplyID = supply.id;
                        break;
                    case "PMTH001":
                        titleMethodPayment.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_Payment_Methods_MAV");
                        iconMethodPayment.ResourceId = "bank.svg";

                        cellMethodPayment.title = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_Payment_Methods_MAV");
                        cellMethodPayment.icon = "bank.svg";
                        cellMethodPayment.isChecked = false;
                        cellMethodPayment.isLast = false;
                        cellMethodPayment.supplyID = supply.id;
                        break;

                    case "PMTH004":

                        titleMethodPayment.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_Payment_Methods_CreditCard");
                        valueMethodPayment.Text = supply.infoPaymentMethod.ccr.pan;

                        cellMethodPayment.title = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_Payment_Methods_CreditCard");
                        cellMethodPayment.value = supply.infoPaymentMethod.ccr.pan;
                        cellMethodPayment.dateDeadline = supply.infoPaymentMethod.ccr.panExpireDate;
                        cellMethodPayment.isChecked = false;
                        cellMethodPayment.isLast = false;
                        cellMethodPayment.supplyID = supply.id;

                        // The icon follows the card brand. A brand other than the four listed
                        // leaves both iconMethodPayment and cellMethodPayment.icon as they were
                        // before this switch.
                        switch (supply.infoPaymentMethod.ccr.brand)
                        {
                            case "VISA":
                                iconMethodPayment.ResourceId = "Visa.svg";
                                cellMethodPayment.icon = "Visa.svg";
                                break;
                            case "MASTERCARD":
                                iconMethodPayment.ResourceId = "creditCard.svg";
                                cellMethodPayment.icon = "creditCard.svg";
                                break;
                            case "DISCOVER":
                                iconMethodPayment.ResourceId = "Discover.svg";
                                cellMethodPayment.icon = "Discover.svg";
                                break;
                            case "AMEX":
                                iconMethodPayment.ResourceId = "Amex.svg";
                                cellMethodPayment.icon = "Amex.svg";
                                break;
                            default:
                                break;
                        }
                        break;
                    case "Satispay":
                        titleMethodPayment.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_Payment_Methods_Satispay");
                        iconMethodPayment.ResourceId = "bank.svg";

                        cellMethodPayment.title = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_Payment_Methods_Satispay");
                        cellMethodPayment.isChecked = false;
                        cellMethodPayment.isLast = false;
                        cellMethodPayment.icon = "bank.svg";
                        cellMethodPayment.supplyID = supply.id;
                        break;
                    default:
                        break;
                }

                // The list is static shared state, so every card that loads a payment method adds
                // to the same collection.
                SavedEntityInstance.listSavedMethodPayments.Add(cellMethodPayment);
            }
        }

        public string TitleOffer
        {
            get { return (string)GetValue(TitleOfferProperty); }
            set { SetValue(TitleOfferProperty, value); }
        }

        public string PodPdrOffer
        {
            get { return (string)GetValue(PodPdrOfferProperty); }
            set { SetValue(PodPdrOfferProperty, value); }
        }
        public string ImageOffer
        {
            get { return (string)GetValue(ImageOfferProperty); }
            set { SetValue(ImageOfferProperty, value); }
        }

        /// <summary>
        /// The bindable property system calls this after SupplyObj changes, and it reloads the
        /// card's views and list entry from the new supply.
        /// </summary>
        static void SupplyObjPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (MethodPaymentCard)bindable;
            control.SupplyObj = newValue;
            control.getMethodPaymentData();

        }

        public object SupplyObj
        {
            get { return (InfoPunto)GetValue(SupplyObjProperty); }
            set { SetValue(SupplyObjProperty, value); }
        }

        /// <summary>
        /// The as cast yields null unless Application.Current.MainPage is a NavigationPage, so the
        /// push needs the app to run inside a NavigationPage. The current SupplyObj is passed so
        /// the options page receives this same supply.
        /// </summary>
        private async void editButton_Tapped(object sender, EventArgs e)
        {
            var optionsPaymentPage = new OptionsPaymentPage((InfoPunto)this.SupplyObj);
            await (Application.Current.MainPage as NavigationPage).PushAsync(optionsPaymentPage);
        }
    }
}
