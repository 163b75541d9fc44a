/*
 * Answers the 1104 request locally from the loaded simulation model. It adds the app's parameters
 * as PROJECT scope, then the parameters of the container named by tccid as PRIVATE scope if that
 * container is found. It then writes the list, its count and a success code into the shared reply.
 */
using System.Collections.Generic;
using FensaNia;
using ZalteVex;
using System.Xml.Serialization;

namespace CIRComm
{
    //本地处理
    public class LocalDeal1104 : ILocalDeal
    {
        #region ILocalDeal 成员
        /// <summary>
        /// 取模拟模型中的工程变量（公共变量），给了容器编号再加该容器的私有变量；给了变量名只取该变量
        /// </summary>
        public void run()
        {
            List<StructPara> l = new List<StructPara>();
            int id;
            // An appid that does not parse as an int, or that matches no app, gives an empty list
            // with count 0, and the reply still reports success.
            CData_App app = int.TryParse(CommInfo.mSendInfo1104.appid, out id) ? LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(id) : null;
            if (app != null)
            {
                AddParas(l, app.DataContainer_AppPara, ParaScope.PROJECT);
                CData_Flow flow = int.TryParse(CommInfo.mSendInfo1104.tccid, out id) ? app.DataContainer_Flow.GetByID(id) : null;
                if (flow != null) AddParas(l, flow.DataContainer_FlowPara, ParaScope.PRIVATE);
            }
            CommInfo.mRecvInfo1104.list = l;
            CommInfo.mRecvInfo1104.count = l.Count;
            CommInfo.mRecvInfo1104.XYM = ERetCode.success;
        }

        private void AddParas(List<StructPara> l, CDataContainer_Para paras, ParaScope scope)
        {
            foreach (CData_Para para in paras.List)
            {
                // A non-empty paraname keeps only parameters with exactly that name, while null or
                // empty keeps them all. A name found in both the app and the container yields two
                // entries.
                if (!string.IsNullOrEmpty(CommInfo.mSendInfo1104.paraname) && para.ParaName != CommInfo.mSendInfo1104.paraname) continue;
                l.Add(new StructPara() { ParaName = para.ParaName, ParaValue = para.ParaValue, ParaType = para.Type, ParaScope = scope, IsEncryption = para.IsEncryption, Desc = para.Desc });
            }
        }

        #endregion
    }
}
