/*
 * An envelope whose statusCode is a string rather than an int, and whose data carries a Data0050.
 */
namespace CalbeVio.Models.FenrelioApiResponses
{
    public class Web0050Response
    {
        public string correlationId { get; set; }
        public string statusCode { get; set; }
        public string statusMessage { get; set; }
        public Data0050 data { get; set; }
    }
}
