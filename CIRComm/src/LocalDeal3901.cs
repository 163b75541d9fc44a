/*
 * Handler whose run changes nothing, so the reply fields keep whatever values they already held.
 */
namespace CIRComm
{
    public class LocalDeal3901 : ILocalDeal
    {
        public void run()
        {
        }
    }
}
