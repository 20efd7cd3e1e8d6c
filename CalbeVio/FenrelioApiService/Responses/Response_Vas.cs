/*
 * Declares Vas, a response class with no members.
 */
namespace CalbeVio.FenrelioApiService.Responses
{
    public class Vas
    {
    }
}
