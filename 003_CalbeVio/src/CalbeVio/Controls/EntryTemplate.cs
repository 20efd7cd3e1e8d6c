using System;
using CalbeVio.Pages;
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    public class EntryTemplate : StackLayout
    {
        public enum Status { Default, Success, Error }

        public static readonly BindableProperty entryStatusProperty = BindableProperty.Create(nameof(entryStatus), typeof(Status), typeof(EntryTemplate), Status.Default,
            propertyChanged: (b, o, n) => ((EntryTemplate)b).setStatusEntry((Status)n));
        public static readonly BindableProperty OriginProperty = BindableProperty.Create(nameof(Origin), typeof(string), typeof(EntryTemplate));
        public static readonly BindableProperty isPasswordProperty = BindableProperty.Create(nameof(isPassword), typeof(bool), typeof(EntryTemplate), false,
            propertyChanged: (b, o, n) => ((EntryTemplate)b).entry.IsPassword = (bool)n);
        public static readonly BindableProperty isNumericProperty = BindableProperty.Create(nameof(isNumeric), typeof(bool), typeof(EntryTemplate), false,
            propertyChanged: (b, o, n) => ((EntryTemplate)b).entry.Keyboard = (bool)n ? Keyboard.Numeric : Keyboard.Default);
        public static readonly BindableProperty iconNameProperty = BindableProperty.Create(nameof(iconName), typeof(string), typeof(EntryTemplate),
            propertyChanged: (b, o, n) => { var c = (EntryTemplate)b; c.icon.ResourceId = (string)n; c.icon.IsVisible = n != null; });
        public static readonly BindableProperty ParentLogonProperty = BindableProperty.Create(nameof(ParentLogon), typeof(LogonPage), typeof(EntryTemplate));

        readonly Entry entry = new Entry();
        readonly IconSVG icon = new IconSVG { IsVisible = false, HeightRequest = 20 };
        readonly Label messageLabel = new Label { IsVisible = false };

        public EntryTemplate()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => isPassword = !isPassword;
            icon.GestureRecognizers.Add(tap);
            entry.TextChanged += (s, e) => ParentLogon?.EnableLoginButton(this, e);
            Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { entry, icon } });
            Children.Add(messageLabel);
        }

        public Status entryStatus { get => (Status)GetValue(entryStatusProperty); set => SetValue(entryStatusProperty, value); }
        public string Origin { get => (string)GetValue(OriginProperty); set => SetValue(OriginProperty, value); }
        public bool isPassword { get => (bool)GetValue(isPasswordProperty); set => SetValue(isPasswordProperty, value); }
        public bool isNumeric { get => (bool)GetValue(isNumericProperty); set => SetValue(isNumericProperty, value); }
        public string iconName { get => (string)GetValue(iconNameProperty); set => SetValue(iconNameProperty, value); }
        public LogonPage ParentLogon { get => (LogonPage)GetValue(ParentLogonProperty); set => SetValue(ParentLogonProperty, value); }

        public string Text { get => entry.Text; set => entry.Text = value; }

        public string entryMessage
        {
            get => messageLabel.Text;
            set { messageLabel.Text = value; messageLabel.IsVisible = !string.IsNullOrEmpty(value); }
        }

        public string GetEntryText()
        {
            return entry.Text;
        }

        public void setStatusEntry(Status status)
        {
            entry.TextColor = status == Status.Error ? Color.Red : Color.Default;
        }
    }
}
