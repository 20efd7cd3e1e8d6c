/*
 * Empty class; deserializing a reply into it keeps no data.
 */
namespace CalbeVio.FenrelioApiService.Responses
{
    public class DownloadDocument
    {
    }
}
