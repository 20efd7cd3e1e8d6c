/*
 * Document upload request: the file content travels as one base64 string, with title, filename,
 * document and communication types, and source and customer ids.
 */
using CalbeVio.Model;
using Newtonsoft.Json;

namespace CalbeVio.FenrelioApiService
{
    public class ServiceRequest_UploadDocument : BaseBindingModel
    {
        public string base64 { get; set; }
        public string sourceId { get; set; }
        public string title { get; set; }
        public string communicationType { get; set; }
        public string documentType { get; set; }
        public string filename { get; set; }
        public string customerId { get; set; }

    }
}
