/*
 * Shows a gas supply's technical data. Setting the bindable SupplyWeb value runs a static change
 * callback, which fills the use-category label with translated text chosen from the supply's use
 * type. Three event handlers each push a newly created support page onto the control's navigation
 * stack.
 */
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GasTechnicalDataTemplate : StackLayout {

        #region Bindable Properties

        public static readonly BindableProperty SupplyWebProperty = BindableProperty.Create("SupplyWeb", typeof(object), typeof(GasTechnicalDataTemplate), null, defaultBindingMode: BindingMode.OneWay, propertyChanged: SupplyWebPropertyChanged);

        #endregion

        #region Bindable Properties Getters and Setters

        /// <summary>
        /// Typed as object for binding, but both the getter and the change callback cast it to
        /// InfoPunto, so values assigned here must be InfoPunto instances.
        /// </summary>
        public object SupplyWeb {
            get { return (InfoPunto)GetValue(SupplyWebProperty); }
            set { SetValue(SupplyWebProperty, value); }
        }

        #endregion

        #region Constructor

        public GasTechnicalDataTemplate() {
            InitializeComponent();
        }
        #endregion

        #region Methods

        static void SupplyWebPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            var ctrl = (GasTechnicalDataTemplate)bindable;
            ctrl.SupplyWeb = newValue;
            // Runs on every change of the bound value and reads useType from the new InfoPunto.
            ctrl.UseCategoryLabel.Text = ctrl.SetTypeOfUse(((InfoPunto)ctrl.SupplyWeb).useType);
        }

        /// <summary>
        /// Builds a translation key from the use type: "A" gives "your_supply_type_of_use_A", while
        /// null or empty falls back to "your_supply_type_of_use_null".
        /// </summary>
        private string SetTypeOfUse(string value) {
            if (!string.IsNullOrEmpty(value))
                return ZenvotecTranslateHelper.GetTranslateByKey("your_supply_type_of_use_" + value);
            else
                return ZenvotecTranslateHelper.GetTranslateByKey("your_supply_type_of_use_null");
        }

        #endregion

        /// <summary>
        /// Creates a fresh page on each tap, so repeated taps stack separate instances.
        /// </summary>
        private async void goToCheckMeasurementGroup(object sender, EventArgs e) {
            CheckMeasurementGroupPage page = new CheckMeasurementGroupPage();
            await Navigation.PushAsync(page);
        }

        private async void goToCheckPressureGas(object sender, EventArgs e) {
            CheckPressureGasPage page = new CheckPressureGasPage();
            await Navigation.PushAsync(page);
        }

        private async void goToChangeUseGas(object sender, EventArgs e) {
            ChangeUseGasPage page = new ChangeUseGasPage();
            await Navigation.PushAsync(page);
        }
    }
}
