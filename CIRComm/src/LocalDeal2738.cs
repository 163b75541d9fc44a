/*
 * Deletes a project variable by name from the project named appname, after checking that both
 * exist.
 */
using ZalteVex;
namespace CIRComm
{
    public class LocalDeal2738 : ILocalDeal
    {
        #region ILocalDeal 成员

        public void run()
        {
            CData_App app = LocalDealGlobal.ZalteVex.GetDataObject_App(CommInfo.mSendInfo2738.appname);

            if (app == null)
            {
                CommInfo.mRecvInfo2738.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2738.retmsg = "没有找到相应工程";
                return;
            }

            // Checking with GetByName first is how a missing name is reported as failed; the
            // result of Delete itself is not examined.
            if (app.DataContainer_AppPara.GetByName(CommInfo.mSendInfo2738.paraname) == null)
            {
                CommInfo.mRecvInfo2738.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2738.retmsg = "删除失败，没有找到相应变量信息";
                return;
            }

            app.DataContainer_AppPara.Delete(CommInfo.mSendInfo2738.paraname);

            CommInfo.mRecvInfo2738.XYM = ERetCode.success;
            CommInfo.mRecvInfo2738.retmsg = "删除工程变量成功";
        }

        #endregion
    }
}
