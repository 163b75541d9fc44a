/*
 * Holds the SMS users of one ZalteVex together with the command text used for sending messages;
 * users join through their own constructor.
 */
using System.Collections.Generic;
namespace ZalteVex {
    public class CDataContainer_SMSUser {
        private ZalteVex mParent;
        public ZalteVex Parent {
            get { return mParent; }
        }
        private string mSendSMSCMD = string.Empty;
        /// <summary>
        /// 发送短信的命令
        /// </summary>
        public string SendSMSCMD {
            get { return mSendSMSCMD; }
            set { mSendSMSCMD = value; }
        }

        private List<CData_SMSUser> mList;
        public List<CData_SMSUser> List {
            get { return mList; }
        }

        /// <summary>
        /// Duplicates are judged by instance, so two users with the same TeleCode can both be
        /// stored, and GetByTeleCode then returns the first.
        /// </summary>
        public void Add(CData_SMSUser smsuser) {
            if (mList.Exists(c => c == smsuser)) {
                return;
            }
            mList.Add(smsuser);
        }

        public void Clear() {
            if (mList != null) {
                mList.Clear();
            }
        }

        public CDataContainer_SMSUser(ZalteVex parent) {
            mParent = parent;
            mList = new List<CData_SMSUser>();
        }
        public CData_SMSUser GetByTeleCode(string teleCode) {
            return mList.Find(c => c.TeleCode == teleCode);
        }
        /// <summary>
        /// Removing a user that is not in the list does nothing.
        /// </summary>
        public void Delete(CData_SMSUser smsuser) {
            if (!mList.Exists(c => c == smsuser)) {
                return;
            }
            mList.Remove(smsuser);
        }
    }
}
