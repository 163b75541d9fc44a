/*
 * Updates an existing project variable found by name, copying value, type, encryption flag and
 * description from the request; the name itself stays unchanged.
 */
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal2737 : ILocalDeal
    {
        #region ILocalDeal 成员

        public void run()
        {
            CData_App app = LocalDealGlobal.ZalteVex.GetDataObject_App(CommInfo.mSendInfo2737.appname);

            if (app == null)
            {
                CommInfo.mRecvInfo2737.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2737.retmsg = "没有找到相应工程";
                return;
            }

            // The lookup is by ParaName, so a name not present fails rather than adding; adding is
            // done by 2736.
            CData_Para para = app.DataContainer_AppPara.GetByName(CommInfo.mSendInfo2737.structPara.ParaName);

            if (para == null)
            {
                CommInfo.mRecvInfo2737.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2737.retmsg = "修改失败，没有找到相应变量信息";
                return;
            }

            // All four fields are overwritten unconditionally, so an empty value in the request
            // clears the stored one, unlike the 2714 update.
            para.ParaValue = CommInfo.mSendInfo2737.structPara.ParaValue;
            para.Type = CommInfo.mSendInfo2737.structPara.ParaType;
            para.IsEncryption = CommInfo.mSendInfo2737.structPara.IsEncryption;
            para.Desc = CommInfo.mSendInfo2737.structPara.Desc;

            CommInfo.mRecvInfo2737.XYM = ERetCode.success;
            CommInfo.mRecvInfo2737.retmsg = "修改工程变量成功";
        }

        #endregion
    }
}
