// Missing own class: shows the loaded cases in MyRequestsPage's list.
using System.Collections.Generic;
using CalbeVio.Models.FenrelioApiResponses;
using Xamarin.Forms;

namespace CalbeVio.Network
{
    public static class RequestLoader
    {
        public static void displayRequestsList(ListView list, StackLayout stackList, StackLayout stackNothing, List<Responsejson0061> cases)
        {
            list.ItemsSource = cases;
            stackList.IsVisible = true;
            stackNothing.IsVisible = false;
        }
    }
}
