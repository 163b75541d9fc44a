/*
 * Loads a flow for the project console. It finds the flow by project and flow name in the local
 * model, converts it to XML and, under local login only, compiles it first. Loading is refused if
 * the compile reports any warning or error; otherwise the XML is returned.
 */
using System.Collections.Generic;
using FensaNia;
using ZalteVex;

/// <summary>
/// 工程控制台加载流程
/// </summary>
namespace CIRComm
{
    public class LocalDeal1203 : ILocalDeal
    {

        public void run()
        {
            string appname = CommInfo.mSendInfo1203.appname;
            string flowname = CommInfo.mSendInfo1203.flowname;

            ZalteVex.CData_Flow mCData_Flow;
            mCData_Flow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(appname, flowname);
            // An unknown project or flow name stops here with failed and no flow XML.
            if (mCData_Flow == null)
            {
                CommInfo.mRecvInfo1203.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1203.retmsg = "后台未找到相关流程对象";
                return;
            }

            //获取XML
            string flowxml = LocalDealGlobal.ZalteVex.ParFlowFile.ConvertToXML(mCData_Flow);

            //查询完毕的时候编译下流程
            if (LocalDealGlobal.LoginType == ELoginType.Local)//一体化检查流程,RPC，命令，流程文件，直接下发由后台检查流程，RPC方式流程在服务端检查
            {
                // Clearing first ensures that only messages from this compile are checked, not
                // leftovers from earlier compiles.
                LocalDealGlobal.ZalteVex.DataContainer_CompileErrInfo.Clear();
                LocalDealGlobal.ZalteVex.CIRCompile.CompileFlow(mCData_Flow);
                // Warnings block loading just as errors do; other message types do not.
                if (LocalDealGlobal.ZalteVex.DataContainer_CompileErrInfo
                    .List.Exists(c => c.InfoType == EComileInfoType.Warnning || c.InfoType == EComileInfoType.Error))
                {
                    CommInfo.mRecvInfo1203.XYM = ERetCode.noloadflow;
                    CommInfo.mRecvInfo1203.retmsg = "流程包含有警告或者错误,不能加载"; //流程包含有警告或者错误
                    return;
                }
            }

            CommInfo.mRecvInfo1203.XYM = ERetCode.success;
            CommInfo.mRecvInfo1203.flowinfo = flowxml;
        }
    }
}
