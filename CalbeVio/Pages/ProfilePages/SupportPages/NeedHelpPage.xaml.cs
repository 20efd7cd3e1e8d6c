/*
 * Builds a help screen of topic cards, each with an icon and a translated title, and shows the two
 * contact numbers read from app parameters. The constructor fills elementsCollection, binds it to
 * the Collection view and logs a page view. A card tap is routed in cell_Tapped by matching the
 * tap parameter against the same translation keys used to build the cards, so a key changed in one
 * place must be changed in the other. The remaining handlers go back, open a request form, or hand
 * off to Utilities.
 */
using System;
using System.Collections.ObjectModel;
using CalbeVio.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Helpers;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages;
using CalbeVio.Utility;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.OfferAndServicePages;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages;

namespace CalbeVio.Pages.ProfilePages.SupportPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NeedHelpPage : BaseContentPage
    {
        public ObservableCollection<CardOption> elementsCollection { get; set; }

        public NeedHelpPage()
        {
            // Must run before anything else here, because it creates Collection and the two labels
            // that the following lines set.
            InitializeComponent();

            // The sixth card has an empty icon and title, and cell_Tapped has no branch for an
            // empty parameter.
            elementsCollection = new ObservableCollection<CardOption>
            {
                new CardOption()
                {
                    Icon = "intestatario.svg",
                    Title = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PersonalData")
                },
                 new CardOption()
                {
                    Icon = "offersServices.svg",
                    Title = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_OffersServices")
                },
                  new CardOption()
                {
                    Icon = "paymentIcon.svg",
                    Title = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsBills")
                },
                   new CardOption()
                {
                    Icon = "documentTecnicalRequest.svg",
                    Title = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_TechRequests")
                },
                    new CardOption()
                {
                    Icon = "graficIcon.svg",
                    Title = TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_Consumption")
                },
                new CardOption()
                {
                    Icon = "",
                    Title = ""
                }
            };

            Collection.ItemsSource = elementsCollection;
            // Integer division sizes the view at 150 per pair of cards: 6 cards give 6 / 2 = 3,
            // then 3 * 150 = 450. An odd count drops the remainder, so 7 cards would also give
            // 450.
            Collection.HeightRequest = (elementsCollection.Count / 2) * 150;
            greeNumberLabel.Text = ParameterHelper.GetParameteryKey("fenrelio_phone_number");
            whatAppNumberLabel.Text = ParameterHelper.GetParameteryKey("fenrelio_whatsapp_number");

            // The second argument is passed as null.
            Utilities.TraceAnalyticsPage("page_NEEDHELP",null);
        }

        async void backButton(object sender, System.EventArgs e)
        {
            // Removes this page from the navigation stack and returns to the page beneath it.
            await Navigation.PopAsync();
        }

        void cell_Tapped(object sender, System.EventArgs e)
        {
            // The cast assumes the tap arrives as TappedEventArgs. Any other EventArgs type throws
            // InvalidCastException here.
            var parameter = ((TappedEventArgs)e).Parameter;
            // The parameter is checked against each translated title in turn. The first branch
            // that matches pushes a fresh page, and a parameter that matches nothing does nothing.
            if (parameter == (object)TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PersonalData"))
            {
                RegistryPage registryPage = new RegistryPage();
                Navigation.PushAsync(registryPage);
            }
            else if (parameter == (object)TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_OffersServices"))
            {
                OfferAndServicePage offerPage = new OfferAndServicePage();
                Navigation.PushAsync(offerPage);
            }
            else if (parameter == (object)TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_PaymentsBills"))
            {
                PaymentsAndBillsPage PaymentsAndBillsPage = new PaymentsAndBillsPage();
                Navigation.PushAsync(PaymentsAndBillsPage);
            }
            else if (parameter == (object)TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_TechRequests"))
            {
                TechRequestsPage techRequestsPage = new TechRequestsPage();
                Navigation.PushAsync(techRequestsPage);
            }
            else if (parameter == (object)TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_Consumption"))
            {
                ConsumptionPage consumptionPage = new ConsumptionPage();
                Navigation.PushAsync(consumptionPage);
            }
            else if (parameter == (object)TranslateHelper.GetTranslateByKey("Lbl_Profilo_Support_NeedHelp_FAQ"))
            {

            }
        }
        void sendRequest_tapped(object sender, System.EventArgs e)
        {
            RequestInfo requestInfo = new RequestInfo();
            // Each tap pushes a new RequestInfo instance.
            Navigation.PushAsync(requestInfo);

        }

        void whatsapp_Tapped(object sender, System.EventArgs e)
        {
            // All WhatsApp handling is left to Utilities.openWhatsApp.
            Utilities.openWhatsApp();
        }

        void number_Tapped(object sender, System.EventArgs e)
        {
            // All dialing is left to Utilities.openDialer.
            Utilities.openDialer();
        }
    }
}
