/*
 * Declares three one-way bindable properties on a StackLayout-based template so that XAML bindings
 * can push supply, parent and last-bill objects into it. Each property is typed as object and
 * defaults to null. Each reports changes to a static callback, which receives the control instance
 * along with the old and new values.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
    {
    public partial class SuppliesBoxHomeTemplate : StackLayout
        {
        public static readonly BindableProperty SupplyObjProperty = BindableProperty.Create(
               propertyName: "SupplyObj",
               returnType: typeof(object),
               declaringType: typeof(SuppliesBoxHomeTemplate),
               defaultValue: default(object),
               defaultBindingMode: BindingMode.OneWay,
               propertyChanged: SupplyObjPropertyChanged);

        public static readonly BindableProperty ParentObjProperty = BindableProperty.Create(
            propertyName: "ParentObj",
            returnType: typeof(object),
            declaringType: typeof(SuppliesBoxHomeTemplate),
            defaultValue: default(object),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: ParentObjPropertyChanged);

        /// <summary>
        /// LastBillObj changes go to the same SupplyObjPropertyChanged callback as SupplyObj, so
        /// that callback runs for either property and is not told which of the two changed.
        /// </summary>
        public static readonly BindableProperty LastBillObjProperty = BindableProperty.Create(
               propertyName: "LastBillObj",
               returnType: typeof(object),
               declaringType: typeof(SuppliesBoxHomeTemplate),
               defaultValue: default(object),
               defaultBindingMode: BindingMode.OneWay,
               propertyChanged: SupplyObjPropertyChanged);
        }
    }
