/*
 * Request and reply for transaction 1201. The request names a server, project and flow by ID, with
 * environment, session ID, system type and export type; the reply carries flow and project info
 * strings.
 */
using ZalteVex;
using FensaNia;


namespace CIRComm
{
    public class SendInfo1201
    {
        protected int JYM = 1201; // 交易码
        public int svrid; // 服务器ID
        public int appid; // 工程ID
        public int flowid; // 流程ID
        public EDataEnvFlag envflag; // 环境
        public string uniqueid; // UUID
        public ECIRSysType systype;
        /// <summary>
        /// Tcc both at construction and after clear, so callers that never set it get Tcc.
        /// </summary>
        public EExportType exportType = EExportType.Tcc;//默认选择模式二，兼容1.0.0以前的调用

        public void clear()
        {
            this.exportType = EExportType.Tcc;//默认选择模式二，兼容1.0.0以前的调用
        }
    }
    public class RecvInfo1201
    {
        public ERetCode XYM;
        public string retmsg;
        public string flowsinfo;
        public string appsinfo;

        public void clear()
        {
            // Only the two info strings are reset; XYM and retmsg keep their previous values.
            flowsinfo = string.Empty;
            appsinfo = string.Empty;
        }
    }
}
