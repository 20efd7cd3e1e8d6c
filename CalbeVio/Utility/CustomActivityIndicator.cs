/*
 * ActivityIndicator subclass with no added members.
 */
using Xamarin.Forms;

namespace CalbeVio.Utility
{
    public class CustomActivityIndicator : ActivityIndicator
    {
    }
}
