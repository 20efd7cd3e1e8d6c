/*
 * Web0320Response declares no members, so binding a reply into it keeps no data.
 */
namespace CalbeVio.FenrelioApiService.Responses
{
    public class Web0320Response
    {
       
    }
}
