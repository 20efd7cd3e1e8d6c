/*
 * Login request with username, password and company as public string fields.
 */
using Newtonsoft.Json;
using CalbeVio.Helpers;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService
{
	public class ServiceRequest_Login : BaseBindingModel
	{
		public string username;
		public string password;
		public string company;
	}
}
