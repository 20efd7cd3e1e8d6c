/*
 * Upload reply: correlation id, status code and messages as strings, plus a DataUD with document
 * and customer ids. Here statusCode is a string, unlike the int used by the Web replies.
 */
namespace CalbeVio.FenrelioApiService.Responses
{
    public class DataUD
    {
        public string DocumentId { get; set; }
        public string CustomerId { get; set; }
    }

    public class UploadDocumentResponse
    {
        public string correlationId { get; set; }
        public string statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        public DataUD data { get; set; }
    }

}
