using System.Text;
using ZalteVex.Advanced;
using FensaNia;

namespace CIRComm
{
    /// <summary>
    /// Request 1639 sends date, tcc name and minsecs; the reply body is handed whole to
    /// ZalteVexSequence to parse.
    /// </summary>
    public class Adapter1639 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            CommInfo.mRecvInfo1639.clear();

            if (SocketComm.RetCode == (int)ERetCode.success)
            {
                CommInfo.mRecvInfo1639.XYM = ERetCode.success;

                // All parsing of a successful reply happens inside the ZalteVexSequence
                // constructor.
                CommInfo.mRecvInfo1639.DataSequence = new ZalteVexSequence(SocketComm.RecvBody);
            }
            else
            {
                CommInfo.mRecvInfo1639.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1639.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            // Every field, including the last, is followed by '|', for example "d|t|m|".
            StringBuilder sendInfo = new StringBuilder();
            sendInfo.Append(CommInfo.mSendInfo1639.cdate);
            sendInfo.Append("|");
            sendInfo.Append(CommInfo.mSendInfo1639.tccname);
            sendInfo.Append("|");
            sendInfo.Append(CommInfo.mSendInfo1639.minsecs);
            sendInfo.Append("|");

            SocketComm.SetSendMsg(1639, sendInfo.ToString());
        }

        public Adapter1639(ILocalDeal localDeal)
            : base(localDeal)
        {

        }

    }
}
