/*
 * Nests, inside the SendComplaint page's partial class, an interface whose implementers return a
 * Stream asynchronously.
 */
using CalbeVio.Pages.Base;
using System.IO;
using System.Threading.Tasks;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.OfferAndServicePages
{
	public partial class SendComplaint : BaseContentPage
	{
		public interface IPhotoPickerService
		{
			Task<Stream> GetImageStreamAsync();
		}
    }
}
