/*
 * Holds the selected environment; Production is its only value.
 */
namespace CalbeVio.Helpers
{
    public static class EndpointFactory
    {
        public enum Env { Production }

        public static Env CurrentEndpoint { get; set; }
    }
}
