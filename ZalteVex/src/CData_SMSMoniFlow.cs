/*
 * Names one monitored target for an SMS user by server ID, application name and flow name.
 * CData_SMSUser.ShowMoniFlows treats an empty flow name as every flow of the matching application.
 */
namespace ZalteVex {
    /// <summary>
    /// 短信监控工作流
    /// </summary>
    public class CData_SMSMoniFlow {
        private string mSvrID = string.Empty;
        /// <summary>
        /// 服务器ID
        /// </summary>
        public string SvrID {
            get { return mSvrID; }
            set { mSvrID = value; }
        }
        private string mAppName = string.Empty;
        /// <summary>
        /// 应用名称
        /// </summary>
        public string AppName {
            get { return mAppName; }
            set { mAppName = value; }
        }
        private string mFlowName = string.Empty;
        /// <summary>
        /// 工作流名称
        /// </summary>
        public string FlowName {
            get { return mFlowName; }
            set { mFlowName = value; }
        }
        private CDataContainer_SMSMoniFlow mParent;
        public CDataContainer_SMSMoniFlow Parent {
            get { return mParent; }
        }
        /// <summary>
        /// Joins the given container on construction; the container skips an instance it already
        /// holds.
        /// </summary>
        public CData_SMSMoniFlow(CDataContainer_SMSMoniFlow parent) {
            mParent = parent;
            mParent.Add(this);
        }
    }
}
