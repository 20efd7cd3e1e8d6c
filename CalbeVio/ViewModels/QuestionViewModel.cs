/*
 * An empty view model with only a parameterless constructor and what BaseViewModel provides.
 */
using Newtonsoft.Json.Linq;
using CalbeVio.Helpers;
using CalbeVio.FenrelioApiService.Responses;

namespace CalbeVio.ViewModels
{
    public class QuestionViewModel : ViewModel.BaseViewModel
    {
        public QuestionViewModel()
        {
        }
    }
}
