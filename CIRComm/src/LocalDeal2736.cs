/*
 * Adds mSendInfo2736.structPara as a variable of the project named appname, replying failed if the
 * project is missing or Add returns null.
 */
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal2736 : ILocalDeal
    {
        #region ILocalDeal 成员

        public void run()
        {
            CData_App app = LocalDealGlobal.ZalteVex.GetDataObject_App(CommInfo.mSendInfo2736.appname);
            if (app == null)
            {
                CommInfo.mRecvInfo2736.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2736.retmsg = "没有找到相应工程";
                return;
            }

            // A null return from Add is reported as the name already existing. Nothing is written
            // to a file here.
            if (app.DataContainer_AppPara.Add(CommInfo.mSendInfo2736.structPara)==null)
            {
                CommInfo.mRecvInfo2736.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2736.retmsg = "新增失败，已存在";
                return;
            }

            CommInfo.mRecvInfo2736.XYM = ERetCode.success;
            CommInfo.mRecvInfo2736.retmsg = "新增工程变量成功";
        }

        #endregion
    }
}
