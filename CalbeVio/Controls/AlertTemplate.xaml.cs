/*
 * Displays an alert banner whose background color, SVG icon and message text are set by
 * setStatusAlert according to the given status. Tapping the banner passes the bindable Url to
 * Utilities.SSO. Url is stored as a bindable property so it can be set through data binding before
 * any tap.
 */
using System;
using CalbeVio.Utility;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertTemplate : StackLayout
    {
        public enum AlertStatus { Alert = 0, Success = 1, Warning = 2, Error = 3}



        /// <summary>
        /// The default value is null, so a tap before Url is set passes null to Utilities.SSO.
        /// </summary>
        public static readonly BindableProperty urlProperty = BindableProperty.Create("Url", typeof(string), typeof(AlertTemplate), propertyChanged: urlPropertyChanged);
        private static void urlPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((AlertTemplate)bindable).Url = (string)newValue;
        }
        public string Url
        {
            get { return (string)GetValue(urlProperty); }
            set { SetValue(urlProperty, value); }
        }

		public AlertTemplate()
        {
            InitializeComponent();
		}

        public void setStatusAlert(AlertStatus status, string text)
        {
            // A cast value outside the four members matches no case and leaves the banner
            // unchanged.
            switch (status)
            {
                case AlertStatus.Warning:
                    // Each branch requires the application resources to hold a Color under its
                    // key; a missing key or a wrong type throws.
                    AlertFrame.BackgroundColor = (Color)Application.Current.Resources["LightBlue"];
                    AlertIcon.ResourceId = "warning.svg";
                    AlertText.Text = text;
                    break;

                case AlertStatus.Success:
                    AlertFrame.BackgroundColor = (Color)Application.Current.Resources["Gray"];
                    AlertIcon.ResourceId = "success.svg";
                    AlertText.Text = text;
                    break;

                case AlertStatus.Alert:
                    AlertFrame.BackgroundColor = (Color)Application.Current.Resources["UltraLightOrange"];
                    AlertIcon.ResourceId = "alert.svg";
                    AlertText.Text = text;
                    break;

                case AlertStatus.Error:
                    // Error shares the Gray background with Success; only the icon tells them
                    // apart.
                    AlertFrame.BackgroundColor = (Color)Application.Current.Resources["Gray"];
                    AlertIcon.ResourceId = "error.svg";
                    AlertText.Text = text;
                    break;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Utilities.SSO(Url);
        }
    }
}
