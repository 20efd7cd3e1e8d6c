/*
 * Contract for a platform service that starts listening through the SMS retriever.
 */
namespace CalbeVio.Services
{
    public interface IListenToSmsRetriever
    {
        void ListenToSmsRetriever();
    }
}
