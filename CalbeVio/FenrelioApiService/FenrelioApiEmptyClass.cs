/*
 * Declares a class whose only member is an empty parameterless constructor.
 */
namespace CalbeVio.FenrelioApiService
{
    public class FenrelioApiEmptyClass
    {
        public FenrelioApiEmptyClass()
        {
        }
    }
}
