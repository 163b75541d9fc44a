/*
 * Describes an SMS recipient: phone number, name, the event codes that trigger messages and the
 * flows being monitored. The constructor registers the user with its parent and creates its event
 * list and its own flow container. The Show properties build display strings; ShowMoniFlows
 * resolves whole-application entries through the owning ZalteVex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FensaNia;
namespace ZalteVex {
    public class CData_SMSUser {
        private CDataContainer_SMSUser mParent;
        private CDataContainer_SMSMoniFlow mCDataContainer_SMSMoniFlow;
        public CDataContainer_SMSMoniFlow CDataContainer_SMSMoniFlow {
            get { return mCDataContainer_SMSMoniFlow; }
        }
        private string mTeleCode = string.Empty;
        /// <summary>
        /// 手机号
        /// </summary>
        public string TeleCode {
            get { return mTeleCode; }
            set { mTeleCode = value; }
        }
        private string mUserName = string.Empty;
        /// <summary>
        /// 中文名称
        /// </summary>
        public string UserName {
            get { return mUserName; }
            set { mUserName = value; }
        }
        public CDataContainer_SMSUser Parent {
            get { return mParent; }
        }
        private List<ESMSEvent> mEvents;
        public List<ESMSEvent> Events {
            get { return mEvents; }
            set { mEvents = value; }
        }
        /// <summary>
        /// Joins each event's description with '/', so two events give 'd1/d2' after the last '/'
        /// is trimmed; an empty list yields an empty string.
        /// </summary>
        public string ShowEvents {
            get {
                StringBuilder sb_events = new StringBuilder();
                foreach (ESMSEvent item in mEvents) {
                    sb_events.Append(item.GetDescription() + "/");
                }
                return sb_events.ToString().TrimEnd('/');
            }
        }
        /// <summary>
        /// An entry without a flow name expands to every flow of the application whose name and
        /// controller ID, compared as a string, match the entry; if none matches, nothing is added.
        /// Flow names are not de-duplicated.
        /// </summary>
        public string ShowMoniFlows {
            get {
                StringBuilder sb_workflow = new StringBuilder();
                foreach (var item in mCDataContainer_SMSMoniFlow.List) {
                    if (string.IsNullOrEmpty(item.FlowName)) {
                        CData_App _app = Parent.Parent.GetAllCData_App().Find(c => c.AppName == item.AppName && c.CtlNode.CtlID.ToString() == item.SvrID);
                        if (_app != null) {
                            foreach (var itemFlow in _app.DataContainer_Flow.List) {
                                sb_workflow.Append(itemFlow.FlowName + ",");
                            }
                        }
                    }
                    else {
                        sb_workflow.Append(item.FlowName + ",");
                    }
                }

                return sb_workflow.ToString().TrimEnd(',');
            }
        }
        public CData_SMSUser(CDataContainer_SMSUser parent) {
            mParent = parent;
            mParent.Add(this);
            mEvents = new List<ESMSEvent>();
            mCDataContainer_SMSMoniFlow = new CDataContainer_SMSMoniFlow(this);
        }
        /// <summary>
        /// 添加一个触发事件码
        /// </summary>
        /// <param name="strEvent"></param>
        /// <returns></returns>
        public bool AddEvent(string strEvent) {
            ESMSEvent eve;
            // Enum.TryParse accepts member names case-sensitively and also numeric strings,
            // including numbers with no named member.
            bool ret = Enum.TryParse(strEvent, out eve);
            // The return value reports parsing only: an event already in the list is not added
            // again but still yields true.
            if (ret) {
                if (!mEvents.Exists(c => c == eve)) {
                    mEvents.Add(eve);
                }
            }
            return ret;
        }
    }
}
