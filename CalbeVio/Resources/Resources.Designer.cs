#pragma warning disable 1591

namespace CalbeVio.Resources
{
	public partial class DarkStyle : global::Xamarin.Forms.ResourceDictionary
	{
		
		public DarkStyle()
		{
			this.InitializeComponent();
		}
	}
}

#pragma warning restore 1591

#pragma warning disable 1591

namespace CalbeVio.Resources
{
	
	
	public partial class LightStyle : global::Xamarin.Forms.ResourceDictionary
	{
		
		public LightStyle()
		{
			this.InitializeComponent();
		}
	}
}

#pragma warning restore 1591
