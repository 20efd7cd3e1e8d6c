/*
 * A reusable alert box whose title, subtitle, icon and button are each driven by a pair of
 * bindable properties, one for content and one for visibility, with every property-changed
 * callback copying the new value straight onto a named child view built from the XAML. The Origin
 * property names the page hosting the alert and is mirrored into a private string. Four page-typed
 * properties hold a reference to each possible host and also reassign the control's Parent.
 * AlertAction switches on the mirrored origin name and forwards its sender and event args to a
 * method on the matching page, so a host must set both Origin and its own page property for the
 * action to do anything.
 */
using System;
using CalbeVio.Pages;
using CalbeVio.Pages.LoginPages;
using CalbeVio.Pages.LoginPages.RecoveryUsernamePages;
using CalbeVio.Pages.LoginPages.RecoveryPasswordPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertPopupTemplate : StackLayout
    {
        /// <summary>
        /// InitializeComponent creates the named children (AlertTitleText, AlertSubTitle,
        /// AlertIcon, AlertButton) that every property callback below writes to.
        /// </summary>
        public AlertPopupTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the host page name as a string, for example "LogonPage". Its callback keeps
        /// _originPage in step, and AlertAction reads that field rather than this property.
        /// </summary>
        public static readonly BindableProperty originProperty =
           BindableProperty.Create(propertyName: "Origin",
                                   returnType: typeof(string),
                                   declaringType: typeof(AlertPopupTemplate),
                                   defaultValue: null,
                                   defaultBindingMode: BindingMode.TwoWay,
                                   propertyChanged: originPropertyyChanged);

        /// <summary>
        /// Xamarin.Forms calls this after the new value is stored, so reading control.Origin here
        /// already returns newValue. If Origin is set to null, _originPage becomes null and no case
        /// in AlertAction matches.
        /// </summary>
        private static void originPropertyyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            AlertPopupTemplate control = (AlertPopupTemplate)bindable;
            control.Origin = (string)newValue;
            control._originPage = control.Origin;
        }

        /// <summary>
        /// Starts empty, so before Origin is ever set AlertAction matches no case and the button
        /// does nothing.
        /// </summary>
        private string _originPage = String.Empty;

        public string Origin
        {
            get { return (string)GetValue(originProperty); }
            set { SetValue(originProperty, value); }
        }

        /// <summary>
        /// Title text. The callback pushes each new value into the AlertTitleText label, so the
        /// label only changes when this property changes.
        /// </summary>
        public static readonly BindableProperty alertTitleProperty =
           BindableProperty.Create(propertyName: "TitleText",
                                   returnType: typeof(string),
                                   declaringType: typeof(AlertPopupTemplate),
                                   defaultValue: null,
                                   defaultBindingMode: BindingMode.TwoWay,
                                   propertyChanged: alertTitlePropertyChanged);

        private static void alertTitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            AlertPopupTemplate control = (AlertPopupTemplate)bindable;
            control.TitleText = (string)newValue;
            // For example, TitleText = "Error" shows Error in the title label, and setting it to
            // null passes null on to the label's Text.
            control.AlertTitleText.Text = control.TitleText;
        }


        public string TitleText
        {
            get { return (string)GetValue(alertTitleProperty); }
            set { SetValue(alertTitleProperty, value); }
        }

        /// <summary>
        /// Controls whether the title label is shown. Hiding it leaves its text unchanged, so
        /// showing it again brings back the last TitleText.
        /// </summary>
        public static readonly BindableProperty isVisibleTitleProperty =
            BindableProperty.Create(propertyName: "IsVisibleTitle",
                                    returnType: typeof(bool),
                                    declaringType: typeof(AlertPopupTemplate),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: isVisibleTitlePropertyChanged);

        private static void isVisibleTitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            AlertPopupTemplate control = (AlertPopupTemplate)bindable;
            control.IsVisibleTitle = (bool)newValue;
            control.AlertTitleText.IsVisible = control.IsVisibleTitle;
        }


        public bool IsVisibleTitle
        {
            get { return (bool)GetValue(isVisibleTitleProperty); }
            set { SetValue(isVisibleTitleProperty, value); }
        }

        /// <summary>
        /// Subtitle text, forwarded to the AlertSubTitle label in the same way as the title.
        /// </summary>
        public static readonly BindableProperty alertSubTitleProperty =
           BindableProperty.Create(propertyName: "SubTitle",
                                   returnType: typeof(string),
                                   declaringType: typeof(AlertPopupTemplate),
                                   defaultValue: null,
                                   defaultBindingMode: BindingMode.TwoWay,
                                   propertyChanged: alertSubTitlePropertyChanged);

        private static void alertSubTitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            AlertPopupTemplate control = (AlertPopupTemplate)bindable;
            control.SubTitle = (string)newValue;
            control.AlertSubTitle.Text = control.SubTitle;
        }


        public string SubTitle
        {
            get { return (string)GetValue(alertSubTitleProperty); }
            set { SetValue(alertSubTitleProperty, value); }
        }

        /// <summary>
        /// Shows or hides the AlertSubTitle label without touching its text.
        /// </summary>
        public static readonly BindableProperty isVisibleSubTitleProperty =
            BindableProperty.Create(propertyName: "IsVisibleSubTitle",
                                    returnType: typeof(bool),
                                    declaringType: typeof(AlertPopupTemplate),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: isVisibleSubTitlePropertyChanged);

        private static void isVisibleSubTitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            AlertPopupTemplate control = (AlertPopupTemplate)bindable;
            control.IsVisibleSubTitle = (bool)newValue;
            control.AlertSubTitle.IsVisible = control.IsVisibleSubTitle;
        }


        public bool IsVisibleSubTitle
        {
            get { return (bool)GetValue(isVisibleSubTitleProperty); }
            set { SetValue(isVisibleSubTitleProperty, value); }
        }

        /// <summary>
        /// The string set here is handed unchanged to AlertIcon's ResourceId each time it changes.
        /// </summary>
        public static readonly BindableProperty iconProperty =
          BindableProperty.Create(propertyName: "Icon",
                                  returnType: typeof(string),
                                  declaringType: typeof(AlertPopupTemplate),
                                  defaultValue: null,
                                  defaultBindingMode: BindingMode.TwoWay,
                                  propertyChanged: iconPropertyChanged);

        private static void iconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            AlertPopupTemplate control = (AlertPopupTemplate)bindable;
            control.Icon = (string)newValue;
            control.AlertIcon.ResourceId = control.Icon;
        }

        public string Icon
        {
            get { return (string)GetValue(iconProperty); }
            set { SetValue(iconProperty, value); }
        }

        /// <summary>
        /// Shows or hides AlertIcon independently of which Icon string is set.
        /// </summary>
        public static readonly BindableProperty isVisibleIconProperty =
            BindableProperty.Create(propertyName: "IsVisibleIcon",
                                    returnType: typeof(bool),
                                    declaringType: typeof(AlertPopupTemplate),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: isVisibleIconPropertyChanged);

        private static void isVisibleIconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            AlertPopupTemplate control = (AlertPopupTemplate)bindable;
            control.IsVisibleIcon = (bool)newValue;
            control.AlertIcon.IsVisible = control.IsVisibleIcon;
        }


        public bool IsVisibleIcon
        {
            get { return (bool)GetValue(isVisibleIconProperty); }
            set { SetValue(isVisibleIconProperty, value); }
        }

        /// <summary>
        /// Caption for AlertButton, copied into its Text on every change.
        /// </summary>
        public static readonly BindableProperty buttonNameProperty =
            BindableProperty.Create(propertyName: "ButtonName",
                                    returnType: typeof(string),
                                    declaringType: typeof(AlertPopupTemplate),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: buttonNamePropertyChanged);

        private static void buttonNamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            AlertPopupTemplate control = (AlertPopupTemplate)bindable;
            control.ButtonName = (string)newValue;
            control.AlertButton.Text = control.ButtonName;
        }

        public string ButtonName
        {
            get { return (string)GetValue(buttonNameProperty); }
            set { SetValue(buttonNameProperty, value); }
        }

        /// <summary>
        /// Shows or hides AlertButton. While the button is hidden, it cannot be used to trigger the
        /// page action.
        /// </summary>
        public static readonly BindableProperty isVisibleButtonProperty =
            BindableProperty.Create(propertyName: "IsVisibleButton",
                                    returnType: typeof(bool),
                                    declaringType: typeof(AlertPopupTemplate),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: isVisibleButtonPropertyChanged);

        private static void isVisibleButtonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            AlertPopupTemplate control = (AlertPopupTemplate)bindable;
            control.IsVisibleButton = (bool)newValue;
            control.AlertButton.IsVisible = control.IsVisibleButton;
        }


        public bool IsVisibleButton
        {
            get { return (bool)GetValue(isVisibleButtonProperty); }
            set { SetValue(isVisibleButtonProperty, value); }
        }

        /// <summary>
        /// Reference to the username-recovery OTP page, used by AlertAction when the origin is
        /// "OTPRecoveryUsernamePage". Like the other three page properties, its callback overwrites
        /// the same Parent, so the page property set last decides Parent.
        /// </summary>
        public static readonly BindableProperty ParentOTPRecoveryUsernamePageProperty =
            BindableProperty.Create(propertyName: "ParentOTPRecoveryUsernamePage",
                                    returnType: typeof(OTPRecoveryUsernamePage),
                                    declaringType: typeof(AlertPopupTemplate),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: ParentOTPRecoveryUsernamePagePropertyChanged);

        private static void ParentOTPRecoveryUsernamePagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            AlertPopupTemplate control = (AlertPopupTemplate)bindable;
            // Setting this property to null sets Parent to null, even if another page property
            // still holds a page. AlertAction reads the typed property, not Parent.
            control.Parent = (OTPRecoveryUsernamePage)newValue;
        }


        public OTPRecoveryUsernamePage ParentOTPRecoveryUsernamePage
        {
            get { return (OTPRecoveryUsernamePage)GetValue(ParentOTPRecoveryUsernamePageProperty); }
            set { SetValue(ParentOTPRecoveryUsernamePageProperty, value); }
        }

        /// <summary>
        /// Reference to the password-recovery OTP page, consulted only when the origin is
        /// "OTPRecoveryPasswordPage".
        /// </summary>
        public static readonly BindableProperty ParentOTPRecoveryPasswordPageProperty =
            BindableProperty.Create(propertyName: "ParentOTPRecoveryPasswordPage",
                                    returnType: typeof(OTPRecoveryPasswordPage),
                                    declaringType: typeof(AlertPopupTemplate),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: ParentOTPRecoveryPasswordPagePropertyChanged);

        private static void ParentOTPRecoveryPasswordPagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            AlertPopupTemplate control = (AlertPopupTemplate)bindable;
            control.Parent = (OTPRecoveryPasswordPage)newValue;
        }


        public OTPRecoveryPasswordPage ParentOTPRecoveryPasswordPage
        {
            get { return (OTPRecoveryPasswordPage)GetValue(ParentOTPRecoveryPasswordPageProperty); }
            set { SetValue(ParentOTPRecoveryPasswordPageProperty, value); }
        }

        /// <summary>
        /// Reference to the logon page, consulted only when the origin is "LogonPage".
        /// </summary>
        public static readonly BindableProperty ParentLogonPageProperty =
           BindableProperty.Create(propertyName: "ParentLogonPage",
                                   returnType: typeof(LogonPage),
                                   declaringType: typeof(AlertPopupTemplate),
                                   defaultValue: null,
                                   defaultBindingMode: BindingMode.TwoWay,
                                   propertyChanged: ParentLogonPagePropertyChanged);

        private static void ParentLogonPagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            AlertPopupTemplate control = (AlertPopupTemplate)bindable;
            control.Parent = (LogonPage)newValue;
        }

        public LogonPage ParentLogonPage
        {
            get { return (LogonPage)GetValue(ParentLogonPageProperty); }
            set { SetValue(ParentLogonPageProperty, value); }
        }

        /// <summary>
        /// Reference to the OTP check page, consulted only when the origin is "CheckOtpPage".
        /// </summary>
        public static readonly BindableProperty ParentCheckOtpPageProperty =
           BindableProperty.Create(propertyName: "ParentCheckOtpPage",
                                   returnType: typeof(CheckOtpPage),
                                   declaringType: typeof(AlertPopupTemplate),
                                   defaultValue: null,
                                   defaultBindingMode: BindingMode.TwoWay,
                                   propertyChanged: ParentCheckOtpPagePropertyChanged);

        private static void ParentCheckOtpPagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            AlertPopupTemplate control = (AlertPopupTemplate)bindable;
            control.Parent = (CheckOtpPage)newValue;
        }

        public CheckOtpPage ParentCheckOtpPage
        {
            get { return (CheckOtpPage)GetValue(ParentCheckOtpPageProperty); }
            set { SetValue(ParentCheckOtpPageProperty, value); }
        }

        /// <summary>
        /// Takes the sender and args of an event and passes them to the host page's dismiss or back
        /// method. The target is chosen by the origin name, and the call happens only if the
        /// matching page property is set. For example, with Origin "LogonPage" and ParentLogonPage
        /// set, it calls ParentLogonPage.HideInfoPopup(sender, e).
        /// </summary>
        public void AlertAction(object sender, EventArgs e)
        {
            // Matching is exact and case-sensitive against the stored name. An unknown or empty
            // name falls through every case and returns without any effect.
            switch (_originPage)
            {
                case "OTPRecoveryUsernamePage":
                    // The origin name and the page reference are set separately. If the name
                    // matches but its page property is still null, the case breaks without calling
                    // anything.
                    if (ParentOTPRecoveryUsernamePage != null)
                    {
                        // This host is sent to its backButton method, not to a popup-hiding one,
                        // so this alert's button acts as the page's back navigation.
                        ParentOTPRecoveryUsernamePage.backButton(sender, e);
                        break;
                    }

                    break;
                case "OTPRecoveryPasswordPage":
                    // A matching name alone is not enough here either; without
                    // ParentOTPRecoveryPasswordPage the case does nothing.
                    if (ParentOTPRecoveryPasswordPage != null)
                    {
                        // Asks the password-recovery page to hide its info popup.
                        ParentOTPRecoveryPasswordPage.HideInfoPopup(sender, e);
                        break;
                    }

                    break;
                case "LogonPage":
                    // The logon page is used only when ParentLogonPage is set and the origin is
                    // exactly "LogonPage".
                    if (ParentLogonPage != null)
                    {
                        ParentLogonPage.HideInfoPopup(sender, e);
                        break;
                    }
                    break;
                case "CheckOtpPage":
                    // Same null guard as above, applied to the OTP check page.
                    if (ParentCheckOtpPage != null)
                    {
                        // This host is sent to HideNoInternetPopup rather than HideInfoPopup, so
                        // from this page the alert closes a different popup.
                        ParentCheckOtpPage.HideNoInternetPopup(sender, e);
                        break;
                    }
                    break;
            }
        }
    }
}
