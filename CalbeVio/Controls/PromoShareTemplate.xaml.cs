/*
 * Shows a promo code with copy and share actions. Setting PromoCode, by binding or in code, also
 * writes it into the PromotionalCode label, while Color only stores a string. Copying puts the
 * label text on the clipboard, then hides StackWithCode and shows StackCopiedCode. Sharing queues
 * a share sheet on the main thread whose text is a translated message built around PromoCode. Both
 * handlers discard any exception they catch.
 */
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.ViewModels;
using System;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using CalbeVio.Effects;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromoShareTemplate : StackLayout
    {
        /// <summary>
        /// Two-way by default, so a bound source can receive values set here. The callback assigns
        /// the same new value back, which does not raise the callback again.
        /// </summary>
        public static readonly BindableProperty colorproperty =
            BindableProperty.Create(
               propertyName: "Color",
               returnType: typeof(string),
               declaringType: typeof(PromoShareTemplate),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               validateValue: null,
               propertyChanged: colorpropertyChanged);

        private static void colorpropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var userControl = (PromoShareTemplate)bindable;
            userControl.Color = (string)newValue;
        }
        public string Color
        {
            get
            {
                return (string)GetValue(colorproperty);
            }
            set
            {
                SetValue(colorproperty, value);
            }
        }

        public static readonly BindableProperty PromoCodeProperty =
            BindableProperty.Create(
               propertyName: "PromoCode",
               returnType: typeof(string),
               declaringType: typeof(PromoShareTemplate),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               validateValue: null,
               propertyChanged: PromoCodePropertyChanged);

        private static void PromoCodePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var userControl = (PromoShareTemplate)bindable;
            userControl.PromoCode = (string)newValue;
            // The label is only updated here, so its text tracks PromoCode after every change.
            userControl.PromotionalCode.Text = userControl.PromoCode;
        }
        public string PromoCode
        {
            get
            {
                return (string)GetValue(PromoCodeProperty);
            }
            set
            {
                SetValue(PromoCodeProperty, value);
            }
        }

        public PromoShareTemplate()
        {
            InitializeComponent();
        }

        private async void CopyCode(object sender, EventArgs e)
        {
            try
            {
                // Copies the text to Clipboard
                await Clipboard.SetTextAsync(PromotionalCode.Text);
                // The stacks swap only after the clipboard write completes; if it throws, both
                // stay as they were.
                StackCopiedCode.IsVisible = true;
                StackWithCode.IsVisible = false;
            }
            catch (Exception ex)
            {
            }
        }

        private async void ShareCode(object sender, EventArgs e)
        {
            try
            {
               // This only queues the share, so exceptions inside ShareCodePopUp are raised later
               // and are not caught by this try.
               Device.BeginInvokeOnMainThread(ShareCodePopUp);
            }
            catch (Exception ex)
            {
            }
        }

        private async void ShareCodePopUp()
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = ($"{TranslateHelper.GetTranslateByKey("Lbl_Profile_BringFriend_PromoShareTemplate_PopUpText").Replace("@", PromoCode)}")
            }); ;
        }
    }
}
