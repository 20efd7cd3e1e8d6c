/*
 * Pairs an SAP_FUNCTION_MODULE string with its typed responseJson payload.
 */
namespace CalbeVio.Models.FenrelioApiResponses
{
    public class Data0050
    {
        public string SAP_FUNCTION_MODULE { get; set; }
        public Responsejson0050 responseJson { get; set; }
    }
}
