/*
 * Holds the flows that one SMS user monitors; each CData_SMSMoniFlow adds itself on construction,
 * and Add ignores an instance already present.
 */
using System.Collections.Generic;
namespace ZalteVex {
    /// <summary>
    /// 短信监控工作流集
    /// </summary>
    public class CDataContainer_SMSMoniFlow {
        private List<CData_SMSMoniFlow> mList;
        public List<CData_SMSMoniFlow> List {
            get { return mList; }
        }
        private CData_SMSUser mParent;
        public CData_SMSUser Parent {
            get { return mParent; }
        }
        public void Add(CData_SMSMoniFlow moniflow) {
            if (mList.Exists(c => c == moniflow)) {
                return;
            }
            mList.Add(moniflow);
        }
        public CDataContainer_SMSMoniFlow(CData_SMSUser parent) {
            mParent = parent;
            mList = new List<CData_SMSMoniFlow>();
        }
    }
}
