/*
 * Code-behind for a StackLayout-based control whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MidoriCard : StackLayout
	{
		public MidoriCard()
		{
			// Builds the XAML-declared children, so call it before touching them.
			InitializeComponent();
		}
	}
}
