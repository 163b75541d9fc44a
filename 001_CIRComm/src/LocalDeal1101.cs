using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal1101 : ILocalDeal
    {
        /// <summary>
        /// Does nothing, so the 1101 reply keeps whatever values it already had.
        /// </summary>
        public void run()
        {
        }
    }
}
