/*
 * Request and reply for transaction 8030. The request sends the system type and version numbers.
 * The reply returns a session ID, licence and privilege objects, control configuration, user info,
 * node state and server version.
 */
using System;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo8030
    {
        protected int JYM = 8030; // 交易码
        public ECIRSysType systype;
        public string majorversionnumber;
        public string childversionnumber;
        public void clear()
        {
            
        }
    }
    public class RecvInfo8030
    {
        public ERetCode XYM;
        public string retmsg;
        public string uniqueid;
        /// <summary>
        /// license and privilege are created with the reply, so neither is null after construction.
        /// </summary>
        public FensaNia.CIRLicenseInfo license = new CIRLicenseInfo();
        public CIRPrivileges privilege = new CIRPrivileges();
        public string ctlconf; // 控制
        public string userinfo;
        public ECtlNodeState svrnode_state;
        public string svr_verno = string.Empty;
        public void clear()
        {
            uniqueid=String.Empty;
            // license is reset through its init method; privilege, retmsg and XYM are not reset.
            license.init();
            ctlconf=String.Empty;
            userinfo=String.Empty;
            svr_verno = String.Empty;
            // 0 is the zero value of ECtlNodeState.
            svrnode_state = 0;
        }
    }

}
