/*
 * Code-behind for the personal data page. After InitializeComponent it binds a new
 * ProfileViewModel, and each edit tap pushes the matching change page (address, email or phone
 * number) onto the navigation stack without awaiting it.
 */
using System;
using CalbeVio.Controls;
using CalbeVio.Pages.ProfilePages.SettingsPages.PersonalDataPages;
using CalbeVio.ViewModels;

namespace CalbeVio.Pages
{
    public partial class PersonalDataPage
    {
        PersonalDataPage page;
        AlertTemplate AlertPersonalData;
        IconSVG editAddressButton, editEmailButton, editNumberPhoneButton;

        public PersonalDataPage()
        {
            InitializeComponent();
            BindingContext = new ProfileViewModel();
        }

        void editAddress_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ChangeAddressPage());
        }

        void editEmail_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new EmailChangePage());
        }

        void editNumberPhone_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ChangeNumberPhonePage());
        }
    }
}
