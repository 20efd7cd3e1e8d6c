/*
 * Generic API result envelope: an error flag, error code, message and a typed payload.
 */
using CalbeVio.Utility;
using Xamarin.Forms;

namespace CalbeVio.Services
{
    public class BaseResponse<T>
    {
        public bool Error { get; set; }

        public string ErrorCode { get; set; }

        public string Message { get; set; }

        public T DataObject { get; set; }
    }
}
