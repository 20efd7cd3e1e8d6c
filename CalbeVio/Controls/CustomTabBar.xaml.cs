/*
 * Drives a three-tab bar: each tap handler marks one tab as selected and the others as not, then
 * reports a page view to analytics. Selecting a tab sets the three bindable IsVisible flags, shows
 * only that tab's point marker, swaps icon files and recolors labels from the "Pink" and "Purple"
 * app resources. The Midori handler resets all three tabs to their unselected look and pushes a
 * new page instead of switching tabs. The public Click methods give code the same effect as a tap
 * without needing an event.
 */
using System;
using CalbeVio.Pages.Midori;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Utility;

namespace CalbeVio.Controls
{
    public partial class CustomTabBar : ContentView
    {
        public CustomTabBar()
        {
            // Loads the XAML-named elements such as HomePoint and HomeIcon, which every handler
            // below writes to.
            InitializeComponent();
        }

        /// <summary>
        /// Unlike the other tabs, the Home selection lives directly in the handler, so code can
        /// only select Home by calling this method with a sender and event args.
        /// </summary>
        public void HomePage_Tapped(object sender, EventArgs e)
        {
            // After any of the Home, Supply or Profile handlers runs, exactly one of the three
            // flags is true and the other two are false.
            IsVisibleHome = true;
            IsVisibleSupply = false;
            IsVisibleProfile = false;
            HomePoint.IsVisible = true;
            SupplyPoint.IsVisible = false;
            ProfilePoint.IsVisible = false;
            MidoriPoint.IsVisible = false;

            // The file ending in "2" is set only while its tab is selected. The plain name is
            // restored when another tab is chosen.
            HomeIcon.ResourceId = "Home2.svg";
            // Both colors are read from Application.Current.Resources on every tap, so the "Pink"
            // and "Purple" keys must be defined there.
            HomeLabel.TextColor = (Color)Application.Current.Resources["Pink"];
            SupplyIcon.ResourceId = "forniture.svg";
            SupplyLabel.TextColor = (Color)Application.Current.Resources["Purple"];
            ProfileIcon.ResourceId = "user_icon.svg";
            ProfileLabel.TextColor = (Color)Application.Current.Resources["Purple"];

            // Each selection logs its own page name. The Midori path logs nothing.
            Utilities.TraceAnalyticsPage("page_HOME", null);
        }

        public void SupplyPage_Tapped(object sender, EventArgs e)
        {
            ClickSupplyPage();
        }

        /// <summary>
        /// Same steps as the Home handler, with Supply as the selected tab.
        /// </summary>
        public void ClickSupplyPage()
        {
            IsVisibleHome = false;
            IsVisibleSupply = true;
            IsVisibleProfile = false;
            HomePoint.IsVisible = false;
            SupplyPoint.IsVisible = true;
            ProfilePoint.IsVisible = false;
            MidoriPoint.IsVisible = false;

            HomeIcon.ResourceId = "Home.svg";
            HomeLabel.TextColor = (Color)Application.Current.Resources["Purple"];
            SupplyIcon.ResourceId = "forniture2.svg";
            SupplyLabel.TextColor = (Color)Application.Current.Resources["Pink"];
            ProfileIcon.ResourceId = "user_icon.svg";
            ProfileLabel.TextColor = (Color)Application.Current.Resources["Purple"];
           
            Utilities.TraceAnalyticsPage("page_SUPPLIES", null);
        }

        public void Profile_Tapped(object sender, EventArgs e)
        {
            ClickProfilePage();
        }

        public void ClickProfilePage()
        {
            IsVisibleHome = false;
            IsVisibleSupply = false;
            IsVisibleProfile = true;
            HomePoint.IsVisible = false;
            SupplyPoint.IsVisible = false;
            ProfilePoint.IsVisible = true;
            MidoriPoint.IsVisible = false;

            HomeIcon.ResourceId = "Home.svg";
            HomeLabel.TextColor = (Color)Application.Current.Resources["Purple"];
            SupplyIcon.ResourceId = "forniture.svg";
            SupplyLabel.TextColor = (Color)Application.Current.Resources["Purple"];
            ProfileIcon.ResourceId = "user_icon2.svg";
            ProfileLabel.TextColor = (Color)Application.Current.Resources["Pink"];

            Utilities.TraceAnalyticsPage("page_PROFILE", null);
        }

        public void Midori_Tapped(object sender, EventArgs e)
        {
            ClickMidoriPage();
        }

        /// <summary>
        /// The IsVisible flags and point markers are left as they were, so the previously selected
        /// tab's flag stays true while only its icon and label look unselected.
        /// </summary>
        public void ClickMidoriPage()
        {
            HomeIcon.ResourceId = "Home.svg";
            HomeLabel.TextColor = (Color)Application.Current.Resources["Purple"];
            SupplyIcon.ResourceId = "forniture.svg";
            SupplyLabel.TextColor = (Color)Application.Current.Resources["Purple"];
            ProfileIcon.ResourceId = "user_icon.svg";
            ProfileLabel.TextColor = (Color)Application.Current.Resources["Purple"];
            // The push is not awaited, so this method returns before the new page is shown.
            Navigation.PushAsync(new MidoriPage());
        }

        public bool IsVisibleHome
        {
            get => (bool)GetValue(IsVisibleHomeProperty);
            set => SetValue(IsVisibleHomeProperty, value);
        }

        /// <summary>
        /// TwoWay by default, so a binding on this property writes the value set by a tap handler
        /// back to its source.
        /// </summary>
        public static readonly BindableProperty IsVisibleHomeProperty =
        BindableProperty.Create(nameof(IsVisibleHome), typeof(bool), typeof(CustomTabBar), null, BindingMode.TwoWay, propertyChanged: IsVisibleHomePropertyChanged);

        static void IsVisibleHomePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tabBar = (CustomTabBar)bindable;
        }


        public bool IsVisibleSupply
        {
            get => (bool)GetValue(IsVisibleSupplyProperty);
            set => SetValue(IsVisibleSupplyProperty, value);
        }

        public static readonly BindableProperty IsVisibleSupplyProperty =
        BindableProperty.Create(nameof(IsVisibleSupply), typeof(bool), typeof(CustomTabBar), null, BindingMode.TwoWay, propertyChanged: IsVisibleSupplyPropertyChanged);

        static void IsVisibleSupplyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tabBar = (CustomTabBar)bindable;
        }

        public bool IsVisibleProfile
        {
            get => (bool)GetValue(IsVisibleProfileProperty);
            set => SetValue(IsVisibleProfileProperty, value);
        }

        /// <summary>
        /// Same pattern as Home and Supply. A two-way binding here tracks whether Profile is the
        /// selected tab.
        /// </summary>
        public static readonly BindableProperty IsVisibleProfileProperty =
        BindableProperty.Create(nameof(IsVisibleProfile), typeof(bool), typeof(CustomTabBar), null, BindingMode.TwoWay, propertyChanged: IsVisibleProfilePropertyChanged);

        static void IsVisibleProfilePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tabBar = (CustomTabBar)bindable;
        }
    }
}
