/*
 * Builds a composite input control: an Entry and an SVG icon side by side, with a message label
 * underneath. Bindable properties push their values into the inner controls through
 * propertyChanged callbacks, so masking, keyboard, icon and text colour follow whatever XAML or
 * bindings set. Tapping the icon flips isPassword, which in turn masks or unmasks the Entry. Each
 * text change is forwarded to the host page through whichever Parent… property that page has
 * filled in, and unset ones are skipped. The message label appears only while entryMessage holds
 * text.
 */
using System;
using CalbeVio.Pages;
using CalbeVio.Pages.ProfilePages.SettingsPages;
using CalbeVio.Pages.ProfilePages.SettingsPages.PersonalDataPages;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages;
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    public class EntryTemplate : StackLayout
    {
        public enum Status { Default, Success, Error }

        /// <summary>
        /// The callback fires only when the value changes, so the initial Default never calls
        /// setStatusEntry; the Entry simply starts in its default colour.
        /// </summary>
        public static readonly BindableProperty entryStatusProperty = BindableProperty.Create(nameof(entryStatus), typeof(Status), typeof(EntryTemplate), Status.Default,
            propertyChanged: (b, o, n) => ((EntryTemplate)b).setStatusEntry((Status)n));
        public static readonly BindableProperty OriginProperty = BindableProperty.Create(nameof(Origin), typeof(string), typeof(EntryTemplate));
        /// <summary>
        /// Drives Entry.IsPassword. The icon's tap handler toggles this property rather than the
        /// Entry itself, so this callback keeps both in step.
        /// </summary>
        public static readonly BindableProperty isPasswordProperty = BindableProperty.Create(nameof(isPassword), typeof(bool), typeof(EntryTemplate), false,
            propertyChanged: (b, o, n) => ((EntryTemplate)b).entry.IsPassword = (bool)n);
        /// <summary>
        /// True selects the numeric keyboard; false goes back to the default one.
        /// </summary>
        public static readonly BindableProperty isNumericProperty = BindableProperty.Create(nameof(isNumeric), typeof(bool), typeof(EntryTemplate), false,
            propertyChanged: (b, o, n) => ((EntryTemplate)b).entry.Keyboard = (bool)n ? Keyboard.Numeric : Keyboard.Default);
        /// <summary>
        /// A non-null name loads that SVG and shows the icon. Setting null clears the id and hides
        /// the icon again.
        /// </summary>
        public static readonly BindableProperty iconNameProperty = BindableProperty.Create(nameof(iconName), typeof(string), typeof(EntryTemplate),
            propertyChanged: (b, o, n) => { var c = (EntryTemplate)b; c.icon.ResourceId = (string)n; c.icon.IsVisible = n != null; });
        /// <summary>
        /// Host-page references: the constructor forwards every text change to the matching method
        /// of each one that is set, passing this control as sender.
        /// </summary>
        public static readonly BindableProperty ParentLogonProperty = BindableProperty.Create(nameof(ParentLogon), typeof(LogonPage), typeof(EntryTemplate));
        public static readonly BindableProperty ParentChangePasswordPageProperty = BindableProperty.Create(nameof(ParentChangePasswordPage), typeof(ChangePasswordPage), typeof(EntryTemplate));
        public static readonly BindableProperty ParentChangeUsernamePageSecondStepProperty = BindableProperty.Create(nameof(ParentChangeUsernamePageSecondStep), typeof(ChangeUsernamePageSecondStep), typeof(EntryTemplate));
        public static readonly BindableProperty ParentEmailChangePageProperty = BindableProperty.Create(nameof(ParentEmailChangePage), typeof(EmailChangePage), typeof(EntryTemplate));
        public static readonly BindableProperty ParentChangeNumberPhonePageProperty = BindableProperty.Create(nameof(ParentChangeNumberPhonePage), typeof(ChangeNumberPhonePage), typeof(EntryTemplate));
        public static readonly BindableProperty ParentChangeSendingDataPageProperty = BindableProperty.Create(nameof(ParentChangeSendingDataPage), typeof(ChangeSendingDataPage), typeof(EntryTemplate));
        public static readonly BindableProperty ParentNewPasswordPageProperty = BindableProperty.Create(nameof(ParentNewPasswordPage), typeof(NewPasswordPage), typeof(EntryTemplate));
        public static readonly BindableProperty ParentGasModificationQuotePageProperty = BindableProperty.Create(nameof(ParentGasModificationQuotePage), typeof(GasModificationQuotePage), typeof(EntryTemplate));

        /// <summary>
        /// Created once per instance. The icon and message label start hidden until iconName or
        /// entryMessage gives them content.
        /// </summary>
        readonly Entry entry = new Entry();
        readonly IconSVG icon = new IconSVG { IsVisible = false, HeightRequest = 20 };
        readonly Label messageLabel = new Label { IsVisible = false };

        public EntryTemplate()
        {
            var tap = new TapGestureRecognizer();
            // Toggling through the bindable property runs its callback, which updates
            // Entry.IsPassword; e.g. false becomes true and the text is masked.
            tap.Tapped += (s, e) => isPassword = !isPassword;
            icon.GestureRecognizers.Add(tap);
            // Handlers run in subscription order. Each null-conditional call does nothing when its
            // page is unset, and the inner Entry's event args are passed on unchanged.
            entry.TextChanged += (s, e) => ParentLogon?.EnableLoginButton(this, e);
            entry.TextChanged += (s, e) => ParentChangePasswordPage?.EnableSaveButton(this, e);
            entry.TextChanged += (s, e) => ParentChangeUsernamePageSecondStep?.EnableContinueButton(this, e);
            entry.TextChanged += (s, e) => ParentEmailChangePage?.EnableSaveButton(this, e);
            entry.TextChanged += (s, e) => ParentChangeNumberPhonePage?.EnableSaveButton(this, e);
            entry.TextChanged += (s, e) => ParentChangeSendingDataPage?.EnableSaveButton(this, e);
            entry.TextChanged += (s, e) => ParentGasModificationQuotePage?.EnableSendButton(this, e);
            entry.TextChanged += (s, e) => ParentNewPasswordPage?.EnableConfirmPasswordButton(this, e);
            // The row holding the Entry and icon is added first, so the message label sits below
            // it.
            Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { entry, icon } });
            Children.Add(messageLabel);
        }

        public Status entryStatus { get => (Status)GetValue(entryStatusProperty); set => SetValue(entryStatusProperty, value); }
        public string Origin { get => (string)GetValue(OriginProperty); set => SetValue(OriginProperty, value); }
        public bool isPassword { get => (bool)GetValue(isPasswordProperty); set => SetValue(isPasswordProperty, value); }
        public bool isNumeric { get => (bool)GetValue(isNumericProperty); set => SetValue(isNumericProperty, value); }
        public string iconName { get => (string)GetValue(iconNameProperty); set => SetValue(iconNameProperty, value); }
        public LogonPage ParentLogon { get => (LogonPage)GetValue(ParentLogonProperty); set => SetValue(ParentLogonProperty, value); }
        public ChangePasswordPage ParentChangePasswordPage { get => (ChangePasswordPage)GetValue(ParentChangePasswordPageProperty); set => SetValue(ParentChangePasswordPageProperty, value); }
        public ChangeUsernamePageSecondStep ParentChangeUsernamePageSecondStep { get => (ChangeUsernamePageSecondStep)GetValue(ParentChangeUsernamePageSecondStepProperty); set => SetValue(ParentChangeUsernamePageSecondStepProperty, value); }
        public EmailChangePage ParentEmailChangePage { get => (EmailChangePage)GetValue(ParentEmailChangePageProperty); set => SetValue(ParentEmailChangePageProperty, value); }
        public ChangeNumberPhonePage ParentChangeNumberPhonePage { get => (ChangeNumberPhonePage)GetValue(ParentChangeNumberPhonePageProperty); set => SetValue(ParentChangeNumberPhonePageProperty, value); }
        public ChangeSendingDataPage ParentChangeSendingDataPage { get => (ChangeSendingDataPage)GetValue(ParentChangeSendingDataPageProperty); set => SetValue(ParentChangeSendingDataPageProperty, value); }
        public GasModificationQuotePage ParentGasModificationQuotePage { get => (GasModificationQuotePage)GetValue(ParentGasModificationQuotePageProperty); set => SetValue(ParentGasModificationQuotePageProperty, value); }
        public NewPasswordPage ParentNewPasswordPage { get => (NewPasswordPage)GetValue(ParentNewPasswordPageProperty); set => SetValue(ParentNewPasswordPageProperty, value); }

        /// <summary>
        /// Reads and writes the inner Entry directly rather than through a bindable property, so it
        /// can return null; GetEntryText gives "" instead.
        /// </summary>
        public string Text { get => entry.Text; set => entry.Text = value; }
        public string LabelDescriptor { get; set; }
        public string EntryPlaceholder { get => entry.Placeholder; set => entry.Placeholder = value; }
        public string EntryType { get; set; }
        /// <summary>
        /// Forwarded to the inner Entry's own MaxLength.
        /// </summary>
        public int EntryMaxLength { get => entry.MaxLength; set => entry.MaxLength = value; }
        public bool MainTel { get; set; }

        public string entryMessage
        {
            get => messageLabel.Text;
            // The label is shown only for non-empty text, so assigning null or "" hides the
            // message.
            set { messageLabel.Text = value; messageLabel.IsVisible = !string.IsNullOrEmpty(value); }
        }

        public string GetEntryText()
        {
            // Null text comes back as an empty string, so callers can read Length without a null
            // test.
            return entry.Text ?? "";
        }

        /// <summary>
        /// Only Error turns the text red; Default and Success both reset it to Color.Default.
        /// </summary>
        public void setStatusEntry(Status status)
        {
            entry.TextColor = status == Status.Error ? Color.Red : Color.Default;
        }
    }
}
