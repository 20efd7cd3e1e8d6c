/*
 * Declares an empty Links class with no members.
 */
namespace CalbeVio.FenrelioApiService.Responses
{
    public class Links
    {
    }
}
