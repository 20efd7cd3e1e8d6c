/*
 * Holds the string values carried by a notification, from path to caseCode; each stays null when
 * absent.
 */
namespace CalbeVio.Models.Notifications
{
	public class NotificationPayload
	{
		public string path { get; set; }
		public string idFornitura { get; set; }
		public string idFattura { get; set; }
		public string commodity { get; set; }
		public string idCircle { get; set; }
		public string link { get; set; }
		public string caseCode { get; set; }
	}
}
