/*
 * Defines message 1205 with both overrides only calling AdapterBase, so it builds no body and
 * stores no reply fields.
 */
using ZalteVex;

namespace CIRComm
{
    public class Adapter1205:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
        }

        public Adapter1205(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
