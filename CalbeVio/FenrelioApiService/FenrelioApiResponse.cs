/*
 * Generic response envelope: an error flag, code and message carried alongside a payload of any
 * type T.
 */
namespace CalbeVio.FenrelioApiService
{
    public class FenrelioApiBaseResponse<T>
    {
        public bool Error { get; set; }

        public string ErrorCode { get; set; }

        public string Message { get; set; }

        public T DataObject { get; set; }
    }
}
