/*
 * Shows the privacy consent switches. On construction it loads the user's open requests through
 * the view model. It then watches for switch changes: outside the midori flow, a personal-data
 * modification case that is still open blocks changes; otherwise the save button is enabled.
 * Saving sends the four switch states, and in the midori flow a successful save also unwinds the
 * pages beneath this one.
 */
using System;
using Xamarin.Forms;
using CalbeVio.Utility;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Controls;
using CalbeVio.ViewModels;
using CalbeVio.Helpers;

namespace CalbeVio.Pages.ProfilePages.InfoPrivacy
{
    public partial class InfoPrivacyPage : BaseContentPage
    {
        private ProfileViewModel profileViewModel = new ProfileViewModel();
        private Web0061Response responseRequests = new Web0061Response();
        /// <summary>
        /// isPageLoaded turns true when loading starts, not when the response arrives.
        /// </summary>
        private bool isPageLoaded, fromMidori;
        public InfoPrivacyPage(bool midori = false)
        {
            fromMidori = midori;
            BindingContext = profileViewModel;
            InitializeComponent();
            Utilities.TraceAnalyticsPage("page_INFOPRIVACY", null);

            if (fromMidori)
                FlagMidori.IsVisible = true;
            
            // Not awaited, so the constructor returns while the request is still running.
            checkIsRunningProcess();
        }

        async void BackButton(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        void readInfoTapped(System.Object sender, System.EventArgs e)
        {
            Utilities.DownloadPDF(new Uri(Utilities.getCMSLink("InfoPrivacy").Url), this,"");
        }

        async void checkIsRunningProcess()
        {
            // Set before the await, so a toggle during loading reads the default responseRequests.
            isPageLoaded = true;
            profileViewModel.IsBusy = true;
            var response = await profileViewModel.GetWeb0061Data();
            if (response != null)
            {
                profileViewModel.removeLoader();
                responseRequests = response;
            }
            else
            {
                profileViewModel.removeLoader();
                // A null response leaves responseRequests at its default value.
                Utilities.ShowGenericError(this);
            }
        }

        public async void Switch_Toggled(object sender, EventArgs e)
        {
            // Toggled events raised before loading starts are ignored.
            if (isPageLoaded)
            {
                if (!fromMidori)
                {
                    foreach (var item in responseRequests.data.responseJson)
                    {
                        if (item.caseType == "ModifyPersonalData")
                        {
                            // Any of these statuses counts as a running modification, so the page
                            // alerts and closes instead of enabling save.
                            if (item.caseStatus == "WKNG" || item.caseStatus == "DRFT" || item.caseStatus == "Working" || item.caseStatus == "Working" || item.caseStatus == "ADJS")
                            {
                                await DisplayAlert(Helpers.TranslateHelper.GetTranslateByKey("Lbl_RunningProcessErrorTitle"), "", "OK");
                                Navigation.PopAsync();
                                return;
                            }
                        }
                    }
                }
                
                saveButton.IsEnabled = true;
                saveButton.Style = (Style)Xamarin.Forms.Application.Current.Resources["GradientButton"];

            }
        }

        async void saveButton_Clicked(object sender, EventArgs e)
        {
            profileViewModel.IsBusy = true;
            // The switch states are sent in order marketing, third-party, profiling, consumption,
            // then the midori flag; a false result shows a generic error.
            if ( await profileViewModel.sendInfoPrivacyFlag(marketingSwitch.IsToggled,thirdPartSwitch.IsToggled,profilingSwitch.IsToggled,consumptionSwitch.IsToggled,fromMidori))
            {
                profileViewModel.removeLoader();
                if (fromMidori)
                {
                    // Runs twice (i = 1, 2), each time removing the page just below this one: the
                    // stack [A, B, C, This] becomes [A, This], and PopAsync then returns to A.
                    for (int i = 1; i < 3; i++)
                    {
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                    }
                                    
                    await Navigation.PopAsync();
                }

            }
            else
            {
                profileViewModel.removeLoader();
                Utilities.ShowGenericError(this);
            }
           
        }

    }
}
