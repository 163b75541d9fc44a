/*
 * Handles login without any window: it checks the input, sets the login mode and communication
 * settings, logs in with request 8030, and loads projects and flows. The caller runs CheckInput
 * and SetMode before Login, because Login reads the mode that SetMode stored. Every exchange goes
 * through shared static send and receive buffers in CommInfo. Requests therefore run one at a
 * time, and each send buffer is cleared before it is filled. On success Login returns a new model
 * holding the control configuration, the users and, through LoadFlows, the flows and modules of
 * every project.
 */
using System.Linq;
using CIRComm;
using FensaNia;
using ZalteVex;

namespace Designer
{
    /// <summary>
    /// 登录中与窗口无关的部分：登录方式与通讯参数、8030 登录、加载工程与控制容器
    /// </summary>
    public static class DesignerLogin
    {
        /// <summary>
        /// 服务器登录的输入检查：返回提示，无误时返回 null
        /// </summary>
        public static string CheckInput(string ip, string port)
        {
            int p;
            if (string.IsNullOrEmpty(ip) || string.IsNullOrEmpty(port))
                return "IP与端口输入不能为空";
            // The port is only parsed as an integer, with no range check, so values such as "-1"
            // pass.
            return int.TryParse(port, out p) ? null : "端口号格式错误!";
        }

        /// <summary>
        /// 设置登录方式、适配器的本地/远端模式与通讯参数（本地登录不用IP、端口、用户与口令）
        /// </summary>
        public static void SetMode(ELoginType type, string ip, int port, string user, string password)
        {
            CIRGlobal.LoginType = LocalDealGlobal.LoginType = type;
            // A local login stores none of the server settings and switches the adapter to local
            // mode.
            if (type == ELoginType.Local)
            {
                LocalDealGlobal.MCIRSysType = ECIRSysType.Designer;
                LocalDealGlobal.EnvPath = CIRGlobal.EnvPath;
                AdapterType.Type = EAdapterType.Local;
                return;
            }
            AdapterType.Type = EAdapterType.Server;
            SocketComm.IP = CIRGlobal.LoginIP = ip;
            SocketComm.Port = CIRGlobal.LoginPort = port;
            SocketComm.Username = CIRGlobal.LoginUser = user;
            SocketComm.Password = CIRGlobal.LoginPassword = password;
            SocketComm.Channel = 2;
        }

        /// <summary>
        /// 新建数据模型并登录：本地登录先由模拟端读入本地文件；成功返回装好工程、控制容器与用户的模型，
        /// 以及登录用户（本地登录为 8030 给出的本地用户），失败返回 null 与原因
        /// </summary>
        public static ZalteVex.ZalteVex Login(out CData_User user, out string error)
        {
            user = null;
            error = null;
            // For a local login, the simulated data side is built on its own model, which is
            // separate from the model that is returned.
            if (CIRGlobal.LoginType == ELoginType.Local)
            {
                ZalteVex.ZalteVex local = new ZalteVex.ZalteVex();
                LocalDealGlobal.InitZalteVex(local);
                LocalDealGlobal.InitSimulateDataCtl(new SimulateDataCtl(local));
                LocalDealGlobal.SimulateCtl.InitSimulateData();
            }
            CommInfo.mSendInfo8030.clear();
            CommInfo.mSendInfo8030.systype = ECIRSysType.Designer;
            try
            {
                // Any exception from the exchange is reported as a client and server version
                // mismatch.
                CIRAdapters.MAdapter8030.Run();
            }
            catch
            {
                error = "请确认服务端与客户端版本是否一致...";
                return null;
            }
            if (CommInfo.mRecvInfo8030.XYM != ERetCode.success)
            {
                error = CommInfo.mRecvInfo8030.retmsg;
                return null;
            }
            CIRGlobal.UniqueID = CommInfo.mRecvInfo8030.uniqueid;
            CIRGlobal.License = CommInfo.mRecvInfo8030.license;
            CIRGlobal.SvrVersion = CommInfo.mRecvInfo8030.svr_verno;
            CIRGlobal.Privileges = CommInfo.mRecvInfo8030.privilege;
            // The Designer privilege is checked only for server logins.
            if (CIRGlobal.LoginType == ELoginType.Server && !CIRGlobal.Privileges.Designer_pri)
            {
                error = "您没有权限访问Designer，请联系系统管理员！";
                return null;
            }
            ZalteVex.ZalteVex model = new ZalteVex.ZalteVex();
            model.ParCTLConfig.ConvertFromXML(CommInfo.mRecvInfo8030.ctlconf);
            if (CIRGlobal.LoginType == ELoginType.Server)
            {
                // If request 8052 fails, no user information is loaded, and the user lookup below
                // runs on an empty container.
                CIRAdapters.MAdapter8052.Run();
                if (CommInfo.mRecvInfo8052.XYM == ERetCode.success)
                    model.ParGroupUser.LoadXML(CommInfo.mRecvInfo8052.userInfoXML);
                user = model.CDataContainer_User.GetByName(CIRGlobal.LoginUser);
            }
            else
            {
                model.ParGroupUser.LoadXML(CommInfo.mRecvInfo8030.userinfo);
                // A local login takes the first user that 8030 returns, or null if there is none.
                user = model.CDataContainer_User.List.FirstOrDefault();
            }
            LoadFlows(model);
            return model;
        }

        /// <summary>
        /// 按控制节点取设计库中的控制容器（1201）：容器定义、各模块名与源码，装入所属工程并编译
        /// </summary>
        private static void LoadFlows(ZalteVex.ZalteVex model)
        {
            // Distinct makes sure that a control node shared by several projects is queried only
            // once. Projects without a node are skipped.
            foreach (CData_CtlNode node in model.DataContainer_App.List.Select(a => a.CtlNode).Where(n => n != null).Distinct())
            {
                CommInfo.mSendInfo1201.clear();
                CommInfo.mSendInfo1201.svrid = node.CtlID;
                CommInfo.mSendInfo1201.envflag = EDataEnvFlag.flowcfg;
                CommInfo.mSendInfo1201.uniqueid = CIRGlobal.UniqueID;
                CommInfo.mSendInfo1201.systype = ECIRSysType.Designer;
                CIRAdapters.MAdapter1201.Run();
                // A node whose request fails is skipped without reporting any error.
                if (CommInfo.mRecvInfo1201.XYM != ERetCode.success)
                    continue;
                string flowString;
                // Entries are numbered from 1, and the loop ends at the first index that returns
                // null.
                for (int i = 1; (flowString = CommInfo.mRecvInfo1201.flowsinfo.base_GetValue("0B57E56505C1", i)) != null; i++)
                {
                    CData_Flow flow = model.ParFlowFile.ConvertFromXML(flowString.base_GetValue("0B57E56505C2", 1));
                    CData_App app = flow == null ? null : model.DataContainer_App.GetByName(flow.InitAppName);
                    // A flow that cannot be parsed, or whose project is not known, is dropped
                    // together with its modules.
                    if (app == null)
                        continue;
                    app.DataContainer_Flow.Add(flow);
                    string moduls = flowString.base_GetValue("0B57E56505C2", 2), modulInfo;
                    for (int j = 1; (modulInfo = moduls.base_GetValue("0B57E56505C3", j)) != null; j++)
                    {
                        CData_Modul modul = flow.DataContainer_Modul.GetByName(modulInfo.base_GetValue("0B57E56505C4", 1));
                        // Module entries whose name is not found in the flow are ignored.
                        if (modul != null)
                            modul.XMLString = modulInfo.base_GetValue("0B57E56505C4", 2);
                    }
                    // Compiling happens after every module's source has been set.
                    model.CIRCompile.CompileFlow(flow);
                }
            }
        }
    }
}
