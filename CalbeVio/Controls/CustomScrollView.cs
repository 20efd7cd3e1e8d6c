using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    /// <summary>
    /// Behaves as ScrollView; implicit ScrollView styles reach it only when ApplyToDerivedTypes is
    /// set.
    /// </summary>
    public class CustomScrollView : ScrollView
	{
		/**
		/// <summary>
		/// CustomScrollView Constructor method
		/// </summary>
		**/
		public CustomScrollView()
		{
		}
	}
}
