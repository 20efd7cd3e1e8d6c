/*
 * A reusable stack layout that holds one InfoPunto in its SupplyWeb bindable property and offers
 * three handlers that each open a technical-request page. InitializeComponent must run first so
 * the compiled XAML part builds the layout. Each handler creates a new page and pushes it onto
 * this view's Navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightTechnicalDataTemplate : StackLayout
    {
        /// <summary>
        /// Defaults to null, and the TwoWay default lets values set on the control flow back to the
        /// bound source.
        /// </summary>
        public static readonly BindableProperty SupplyWebProperty =
            BindableProperty.Create(
                propertyName: "SupplyWeb",
                returnType: typeof(Models.FenrelioApiResponses.InfoPunto),
                declaringType: typeof(LightTechnicalDataTemplate),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: SupplyWebPropertyChanged);

        public LightTechnicalDataTemplate()
        {
            InitializeComponent();
        }

        private static void SupplyWebPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null new value casts to null, but an object of another type throws
            // InvalidCastException.
            var control = (LightTechnicalDataTemplate)bindable;
            Models.FenrelioApiResponses.InfoPunto supplyWeb = (Models.FenrelioApiResponses.InfoPunto)newValue;

            control.SupplyWeb = supplyWeb;
        }

        public Models.FenrelioApiResponses.InfoPunto SupplyWeb
        {
            get { return (Models.FenrelioApiResponses.InfoPunto)GetValue(SupplyWebProperty); }
            set { SetValue(SupplyWebProperty, value); }
        }

        /// <summary>
        /// Every call builds a fresh page instance, so repeated taps push separate copies of the
        /// page.
        /// </summary>
        private async void goToCheckMeasurementGroup(object sender, EventArgs e)
        {
            var result = new Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.CheckMeasurementGroupPage();
            await this.Navigation.PushAsync(result);
        }

        private async void goToVariationVolgate(object sender, EventArgs e)
        {
            var result = new Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.PowerVoltageVariationPage();
            await this.Navigation.PushAsync(result);
        }

        private async void goToCheckVoltageLight(object sender, EventArgs e)
        {
            var result = new Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.CheckVoltageLightPage();
            await this.Navigation.PushAsync(result);
        }
    }
}
