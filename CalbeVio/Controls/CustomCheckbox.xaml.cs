/*
 * Holds a two-way bindable boolean checked state and flips it on each tap. After the flip it
 * raises ChangeValue, so listeners already see the new value.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    /**
    /// <summary>
    /// Custom Checkbox Layout Class
    /// </summary>
    **/
    public partial class CustomCheckbox : Grid
    {
        #region Constructor Methods
        /**
        /// <summary>
        /// CustomCheckbox Constructor method
        /// </summary>
        **/
        public CustomCheckbox()
        {
			InitializeComponent();
		}
		#endregion
		#region Bindable Properties
		/// <summary>
		/// Defaults to unchecked and binds two-way, so a tap's flip flows back to the bound source.
		/// The propertyChanging callback writes the incoming value back through the IsChecked
		/// setter.
		/// </summary>
		public static readonly BindableProperty IsCheckedProperty =
		  BindableProperty.Create(propertyName: "IsChecked",
							   returnType: typeof(bool),
							   declaringType: typeof(CustomCheckbox),
							   defaultValue: false,
							   defaultBindingMode: BindingMode.TwoWay,
							   propertyChanging: (bindable, oldValue, newValue) =>
							   {
								   var ctrl = (CustomCheckbox)bindable;
								   ctrl.IsChecked = (bool)newValue;
							   });
		public bool IsChecked
		{
			get { return (bool)GetValue(IsCheckedProperty); }
			set
			{
				SetValue(IsCheckedProperty, value);
				// Raises PropertyChanged for IsChecked explicitly after storing the value.
				OnPropertyChanged(nameof(IsChecked));
			}
		}

		#endregion
		#region Event Handlers
		public event ChangeValueHandler ChangeValue;

		/// <summary>
		/// The order matters: the state is toggled before ChangeValue fires. The tap's sender is
		/// passed on, not this checkbox.
		/// </summary>
		private void CheckTapped(object sender, System.EventArgs e)
		{
			IsChecked = !IsChecked;
			this.ChangeValue?.Invoke(sender, e);
		}
		#endregion
		#region Event Handler delegates
		public delegate void ChangeValueHandler(object sender, EventArgs e);
        #endregion
    }
}
