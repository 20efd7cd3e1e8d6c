using System;
using System.Collections.Generic;
using System.Linq;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// ReSharper disable ExceptionNotDocumented
// ReSharper disable ExceptionNotDocumentedOptional
namespace CalbeVio.Pages.ProfilePages.SupportPages.MyRequestsPages
{
    public partial class MyRequestsPage : BaseContentPage
    {
        MyRequestsViewModel viewModel = new MyRequestsViewModel(); 
        List<string> filtersTypeString = new List<string>();
        string _caseCode;
        public MyRequestsPage(string caseCode = null)
        {
            _caseCode = caseCode;
            downloadRequests();
        
            BindingContext = viewModel;

            InitializeComponent();

            foreach (var item in SavedEntityInstance.CMSStatus.Where(x => x.StatusType.Contains("REQUEST")).ToList())
            {
                viewModel.listStatusFilters.Add(new Filter { title = item.StatusValue, isSelected = false});
            }

            BindableLayout.SetItemsSource(stackStatusRequestFilter, viewModel.listStatusFilters);
            BindableLayout.SetItemsSource(stackTypeFilter, viewModel.listTypeFilters);
            BindableLayout.SetItemsSource(stackRadioButtonsFilters, viewModel.listPeriodFilters);

            Utilities.TraceAnalyticsPage("page_MYREQUESTS", null);
        }

        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

#if false
        async void downloadRequests()
        {
            var data = await ClientWebApplication.ListCaseSimpleGetAsync();
            
            if (data.Item1 != null && data.Item1.Cases.Count != 0)
            {
                RequestLoader.displayRequestsList(listRequests, stackListRequests, stackNothingRequests, data.Item1.Cases);
                viewModel.allRequests = data.Item1.Cases;
            }
            else
            {
                //se la lista è vuota o nessun risultato è stato trovato, visualizzo la schermata
                stackNothingRequests.IsVisible = true;
                stackListRequests.IsVisible = false;
            }
        }
#endif

        async void HideFilterPopup(object sender, EventArgs e)
        {
            await FrameFilterPopUp.TranslateTo(0, 1000, 500, null);
            FilterBillsOverlay.IsVisible = false;
        }

        public async void CellRequest_Tapped(object sender, EventArgs e)
        {
            MyRequestDetailsPage pageDetails = new MyRequestDetailsPage(((TappedEventArgs)e).Parameter as Responsejson0061);
            await Navigation.PushAsync(pageDetails);
        }

        async void TopBar_OnFiltersClicked(object sender, EventArgs e)
        {
            FilterBillsOverlay.IsVisible = true;
            await FrameFilterPopUp.TranslateTo(0, 0, 500, null);
        }


        void applyFiltersButton_Clicked(object sender, EventArgs e)
        {
            viewModel.listFiltered = viewModel.allRequests.ToList();
            viewModel.listFilteredByPeriod.Clear();
            viewModel.listFilteredByStatus.Clear();
            viewModel.listFilteredByType.Clear();


            for (int i = 0; i < viewModel.listStatusFilters.Count; i++)
            {
                if (viewModel.listStatusFilters[i].isSelected == true) //verifica quale filtro è attivo
                {

                    for (int j = 0; j < viewModel.allRequests.Count; j++)
                    {
                        if (viewModel.allRequests[j].caseStatus == viewModel.listStatusFilters[i].title)  // verifica quale titolo è il filtro attivo
                        {
                            viewModel.listFilteredByStatus.Add(viewModel.allRequests[j]);
                        }
                    }

                }
            }

            for (int i = 0; i < viewModel.listTypeFilters.Count; i++)
            {
                if (viewModel.listTypeFilters[i].isSelected == true)
                {

                    for (int j = 0; j < viewModel.allRequests.Count; j++)
                    {
                        if (viewModel.allRequests[j].parentTitle == viewModel.listTypeFilters[i].title)
                        {
                            viewModel.listFilteredByType.Add(viewModel.allRequests[j]);
                        }
                    }

                }
            }

            for (int i = 0; i < viewModel.listPeriodFilters.Count; i++)
            {
                if (viewModel.listPeriodFilters[i].isChecked == true)
                {
                    switch (viewModel.listPeriodFilters[i].title)
                    {
                        case "Ultimi 3 mesi":
                            for (int j = 0; j < viewModel.allRequests.Count; j++)
                            {
                                if (viewModel.allRequests[j].caseCreationDate > DateTime.Now.AddMonths(-3))
                                {
                                    viewModel.listFilteredByPeriod.Add(viewModel.allRequests[j]);
                                }
                            }
                            break;

                        case "Ultimi 6 mesi":
                            for (int j = 0; j < viewModel.allRequests.Count; j++)
                            {
                                if (viewModel.allRequests[j].caseCreationDate > DateTime.Now.AddMonths(-6))
                                {
                                    viewModel.listFilteredByPeriod.Add(viewModel.allRequests[j]);
                                }
                            }
                            break;

                        case "Ultimi 12 mesi":
                            for (int j = 0; j < viewModel.allRequests.Count; j++)
                            {
                                if (viewModel.allRequests[j].caseCreationDate > DateTime.Now.AddMonths(-12))
                                {
                                    viewModel.listFilteredByPeriod.Add(viewModel.allRequests[j]);
                                }
                            }
                            break;
                    }
                }
            }
            if (checkFiltersPeriodIsActive() == true)
            {
                List<Responsejson0061> temp2 = new List<Responsejson0061>();
                temp2.AddRange(viewModel.listFilteredByPeriod.Intersect(viewModel.listFiltered));
                viewModel.listFiltered = temp2;
            }

            if (checkFiltersStatusIsActive() == true)
            {
                List<Responsejson0061> temp2 = new List<Responsejson0061>();
                temp2.AddRange(viewModel.listFilteredByStatus.Intersect(viewModel.listFiltered));
                viewModel.listFiltered = temp2;
            }
            if (checkFiltersTypeIsActive() == true)
            {
                List<Responsejson0061> temp2 = new List<Responsejson0061>();
                temp2.AddRange(viewModel.listFilteredByType.Intersect(viewModel.listFiltered));
                viewModel.listFiltered = temp2;
            }

            if (viewModel.listFiltered.Count == 0)
            {
                stackListRequests.IsVisible = false;
                stackNothingRequests.IsVisible = true;
            }
            else
            {
                stackListRequests.IsVisible = true;
                stackNothingRequests.IsVisible = false;
            }




            listRequests.ItemsSource = null;
            listRequests.ItemsSource = viewModel.listFiltered;
           
            resetFiltersButton.IsVisible = true;
            HideFilterPopup(null, null);
        }


        public bool checkFiltersStatusIsActive()
        {
            foreach (Filter filter in viewModel.listStatusFilters)
            {
                if (filter.isSelected == true)
                {
                    return true;
                }

            }
            return false;
        }

        public bool checkFiltersTypeIsActive()
        {
            foreach (Filter filter in viewModel.listTypeFilters)
            {
                if (filter.isSelected == true)
                {
                    return true;
                }

            }
            return false;
        }

        public bool checkFiltersPeriodIsActive()
        {
            foreach (PeriodFilter filter in viewModel.listPeriodFilters)
            {
                if (filter.isChecked == true)
                {
                    return true;
                }

            }
            return false;
        }

        void ResetFilters(object sender, EventArgs e)
        {
            viewModel.listFiltered.Clear();
            viewModel.listFilteredByPeriod.Clear();
            viewModel.listFilteredByStatus.Clear();
            viewModel.listFilteredByType.Clear();

            foreach (var request in viewModel.allRequests)
            {
                viewModel.listFiltered.Add(request);
            }

            if (viewModel.listFiltered.Count == 0)
            {
                stackListRequests.IsVisible = false;
                stackNothingRequests.IsVisible = true;
            }
            else
            {
                stackListRequests.IsVisible = true;
                stackNothingRequests.IsVisible = false;
            }

            foreach (var item in viewModel.listStatusFilters)
            {
                item.isSelected = false;
            }

            foreach (var item in viewModel.listTypeFilters)
            {
                item.isSelected = false;
            }

            foreach (var item in viewModel.listPeriodFilters)
            {
                item.isChecked = false;
            }

            listRequests.ItemsSource = null;
            listRequests.ItemsSource = viewModel.listFiltered;
            resetFiltersButton.IsVisible = false;
            HideFilterPopup(null, null);
        }

        void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            resetFiltersButton.IsVisible = true;
            EnableButton();
        }

        void tapOnFilterButton(object sender, EventArgs e)
        {
            (sender as ButtonFilter).isSelected = !(sender as ButtonFilter).isSelected;

            EnableButton();
        }

        public void EnableButton() //Questo metodo serve per disabilitare il pulsante di applica filteri se non è attivo nessun filltro
        {
            bool checkButton = false;

            foreach (var button in viewModel.listPeriodFilters)
            {
                if (button.isChecked == true)
                {
                    checkButton = true;
                    break;
                }
                else if (button.isChecked == false)
                {
                    checkButton = false;
                }
            }

            if (checkButton == false)
            {

                foreach (var button in viewModel.listStatusFilters)
                {
                    if (button.isSelected == true)
                    {
                        checkButton = true;
                        break;
                    }
                    else if (button.isSelected == false)
                    {
                        checkButton = false;
                    }
                }
            }
            if (checkButton == false)
            {

                foreach (var button in viewModel.listTypeFilters)
                {
                    if (button.isSelected == true)
                    {
                        checkButton = true;
                        break;
                    }
                    else if (button.isSelected == false)
                    {
                        checkButton = false;
                    }
                }
            }


            if (checkButton == true)
            {
                applyFiltersButton.IsEnabled = true;
                applyFiltersButton.Style = (Style)Application.Current.Resources["PurpleButton"];
            }
            else
            {
                applyFiltersButton.IsEnabled = false;
                applyFiltersButton.Style = (Style)Application.Current.Resources["GrayButton"];
            }
        }
    }
}
