/*
 * Renders a six-step progress tracker whose step states follow an integer status. Setting Status,
 * by binding or directly, runs LoadData. LoadData rebuilds a fresh list of six StepItemModel
 * entries and gives each one a status and colour names by comparing its position with the status.
 * It then hands the list to the wizardItemsList layout declared in XAML. SupplyObj is a separate
 * bindable slot that only stores whatever object is bound to it and does not trigger a rebuild.
 */
using System.Collections.Generic;
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WizardTemplate : StackLayout
    {
        /// <summary>
        /// Filled with translated text each time LoadData runs; until the first Status change they
        /// stay null.
        /// </summary>
        public string Stepper1;
        public string Stepper2;
        public string Stepper3;
        public string Stepper4;
        public string Stepper5;
        public string Stepper6;

        public WizardTemplate()
        {
            InitializeComponent();
        }

        private void LoadData(int currentStep)
        {
            Stepper1 = TranslateHelper.GetTranslateByKey("Lbl_Activation_Supply_Stepper_First");
            Stepper2 = TranslateHelper.GetTranslateByKey("Lbl_Activation_Supply_Stepper_Second");
            Stepper3 = TranslateHelper.GetTranslateByKey("Lbl_Activation_Supply_Stepper_Third");
            Stepper4 = TranslateHelper.GetTranslateByKey("Lbl_Activation_Supply_Stepper_Fourth");
            Stepper5 = TranslateHelper.GetTranslateByKey("Lbl_Activation_Supply_Stepper_Fifth");
            Stepper6 = TranslateHelper.GetTranslateByKey("Lbl_Activation_Supply_Stepper_Sixth");

            var listToBind = new List<StepItemModel>();

            // Only the sixth item is flagged IsLast.
            StepItemModel item1 = new StepItemModel { ItemIndex = 1, itemLabel = "Sottoscrizione Contratto", IsLast = false };
            StepItemModel item2 = new StepItemModel { ItemIndex = 2, itemLabel = "Accettazione", IsLast = false };
            StepItemModel item3 = new StepItemModel { ItemIndex = 3, itemLabel = "Validazione", IsLast = false };
            StepItemModel item4 = new StepItemModel { ItemIndex = 4, itemLabel = "Invio Welcome Letter", IsLast = false };
            StepItemModel item5 = new StepItemModel { ItemIndex = 5, itemLabel = "In Lavorazione", IsLast = false };
            StepItemModel item6 = new StepItemModel { ItemIndex = 6, itemLabel = "Controlli Completati", IsLast = true };

            listToBind.Add(item1);
            listToBind.Add(item2);
            listToBind.Add(item3);
            listToBind.Add(item4);
            listToBind.Add(item5);
            listToBind.Add(item6);

            // The extra visibility flags for steps 5 and 6 are set whatever currentStep is.
            foreach (StepItemModel item in listToBind)
            {
                if (item.ItemIndex == 5)
                {
                    item.DataPrevistaVisible = true;
                }
                if (item.ItemIndex == 6)
                {
                    item.DataAttivazioneVisible = true;
                }

                // The three comparisons cover every possible ordering, so each item receives
                // exactly one set of status and colour values.
                if (item.ItemIndex * 10 < currentStep)
                {
                    item.ItemStatus = "COMPLETED";
                    item.IconVisible = true;
                    item.LabelColor = "Dark";
                    item.LineColor = "Green";
                    item.TextColor = "Transparent";
                }
                else if (item.ItemIndex * 10 == currentStep)
                {
                    item.ItemStatus = "INPROGRESS";
                    item.IconVisible = false;
                    item.LabelColor = "Dark";
                    item.LineColor = "GrayLight";
                    item.TextColor = "Orange";
                }
                else if (item.ItemIndex * 10 > currentStep)
                {
                    item.ItemStatus = "TODO";
                    item.IconVisible = false;
                    item.LabelColor = "GrayLight";
                    item.LineColor = "GrayLight";
                    item.TextColor = "GrayLight";
                }
            }

            // Replaces the previous items source, so each status change redraws all six steps from
            // the new list.
            BindableLayout.SetItemsSource(wizardItemsList, listToBind);
        }

        /// <summary>
        /// Two-way by default, so a value set on this control can flow back to the bound source;
        /// each change calls StatusPropertyChanged.
        /// </summary>
        public static readonly BindableProperty StatusProperty = BindableProperty.Create(propertyName: "Status",
            returnType: typeof(int),
            declaringType: typeof(WizardTemplate),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            validateValue: null,
            propertyChanged: StatusPropertyChanged,
            propertyChanging: null,
            coerceValue: null,
            defaultValueCreator: null);
        public int Status
        {
            get { return (int)GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }
        /// <summary>
        /// Casts the sender to WizardTemplate, writes the new value back to Status, which already
        /// holds it, and then rebuilds the steps from it.
        /// </summary>
        private static void StatusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var thisObj = bindable as WizardTemplate;
            thisObj.Status = (int)newValue;
            thisObj.LoadData(thisObj.Status);
        }
        public static readonly BindableProperty SupplyObjProperty = BindableProperty.Create(propertyName: "SupplyObj",
            returnType: typeof(object),
            declaringType: typeof(WizardTemplate),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: null,
            propertyChanged: SupplyObjPropertyChanged,
            propertyChanging: null,
            coerceValue: null,
            defaultValueCreator: null);
        /// <summary>
        /// The getter casts the stored value to InfoPunto, so reading it while it holds a non-null
        /// object of another type throws InvalidCastException.
        /// </summary>
        public object SupplyObj
        {
            get { return (InfoPunto)GetValue(SupplyObjProperty); }
            set { SetValue(SupplyObjProperty, value); }
        }

        /// <summary>
        /// Only stores the new value; nothing is redrawn.
        /// </summary>
        private static void SupplyObjPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var thisObj = bindable as WizardTemplate;
            thisObj.SupplyObj = newValue;
        }
    }
}
