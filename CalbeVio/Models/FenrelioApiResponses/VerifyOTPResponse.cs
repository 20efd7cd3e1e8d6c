/*
 * A status envelope for OTP verification; its token property holds the returned Token object, and
 * statusCode is an int.
 */
namespace CalbeVio.Models.FenrelioApiResponses
{
    public class VerifyOTPResponse
    {
		public string correlationId { get; set; }
		public int statusCode { get; set; }
		public string statusMessage { get; set; }
		public string debugMessage { get; set; }
		public Token token { get; set; }
	}
}
