/*
 * Imports projects and their variables from one delimited text in mSendInfo2751.appsinfo. A
 * project is created when none has the name, each variable is added, and the control configuration
 * file is written at the end. Any exception is caught in run and reported as failed; projects and
 * variables added before it stay in the model, and the file is not written.
 */
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    /// <summary>
    /// 注册工程运行信息
    /// </summary>
    public class LocalDeal2751 : ILocalDeal
    {
        int SvrID;
        string AppsInfo;
        #region ILocalDeal 成员

        /// <summary>
        /// 本地运行程序
        /// </summary>
        public void run()
        {
            AppsInfo = CommInfo.mSendInfo2751.appsinfo;
            try
            {
                LoadAppsInfo(AppsInfo);
                CommInfo.mRecvInfo2751.XYM = ERetCode.success;
                CommInfo.mRecvInfo2751.retmsg = "导入成功";
            }
            catch
            {
                CommInfo.mRecvInfo2751.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2751.retmsg = "导入失败!";
            }

        }

        void LoadAppsInfo(string appsinfo)
        {
            if (string.IsNullOrEmpty(appsinfo))
                return;

            #region 遍历导入工程信息
            // c is incremented before use, so the first call asks for index 1. The loop stops at
            // the first index for which base_GetValue returns null or empty.
            for (int c = 0; ;)
            {
                c++;
                string appinfo = PubBase.base_GetValue(appsinfo, "0B57E56505C1", c);
                if (string.IsNullOrEmpty(appinfo))
                    break;

                //导入工程

                string stdappinfo = PubBase.base_GetValue(appinfo, "0B57E56505C2", 1);
                // The first '|' field is used as the project name, and the second becomes the
                // description of a new project.
                string strappname = PubBase.base_GetValue(stdappinfo, '|', 1);

                ZalteVex.CData_App app = LocalDealGlobal.ZalteVex.GetDataObject_App(strappname);
                // An existing project with this name is reused, so the import does not change its
                // description.
                if (app == null)
                {
                    //新工程建在服务节点下，编号由容器分配
                    app = new ZalteVex.CData_App() { AppName = strappname, AppBZ = PubBase.base_GetValue(stdappinfo, '|', 2), CtlNode = LocalDealGlobal.ZalteVex.GetDataObject_SvrNode() };
                    LocalDealGlobal.ZalteVex.DataContainer_App.Add(app);
                }

                PubBase.base_GetValue(stdappinfo, "0B57E56505C3", 2);
                string strParas = PubBase.base_GetValue(appinfo, "0B57E56505C2", 2);
                //导入工程变量
                for (int j = 0; ;)
                {
                    j++;
                    string paraInfo = PubBase.base_GetValue(strParas, "0B57E56505C3", j);
                    if (string.IsNullOrEmpty(paraInfo))
                        break;
                    StructPara para = new StructPara();
                    para.ParaName = PubBase.base_GetValue(paraInfo, '|', 1);
                    para.ParaValue = PubBase.base_GetValue(paraInfo, '|', 2);
                    // Enum.Parse throws on text that is neither a ParaType name nor a number,
                    // which aborts the whole import through the catch in run.
                    para.ParaType = (ParaType)System.Enum.Parse(typeof(ParaType), PubBase.base_GetValue(paraInfo, '|', 3));
                    // Only "1" marks the variable as encrypted; any other text, including empty,
                    // gives false.
                    para.IsEncryption = PubBase.base_GetValue(paraInfo, '|', 4) == "1" ? true : false;
                    para.Desc = PubBase.base_GetValue(paraInfo, '|', 5);

                    // The result of Add is not checked, so a variable that Add refuses is skipped
                    // without affecting the reply.
                    app.DataContainer_AppPara.Add(para);

                }
            }
            #endregion

            //工程写入控制配置文件，2751之后客户端重新登录(8030)读取
            LocalIOControl.SaveCtlConf(LocalDealGlobal.ZalteVex.ParCTLConfig.ConvertToXml());
        }

        #endregion
    }
}
