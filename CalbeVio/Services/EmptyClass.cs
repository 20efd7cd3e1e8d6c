/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace CalbeVio.Services
{
    public class EmptyClass
    {
        public EmptyClass()
        {
        }
    }
}
