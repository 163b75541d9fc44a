/*
 * Describes a login user with contact details, an admin flag and the groups it belongs to. Read
 * and write checks for an application pass on any of three tests: the user name admin, membership
 * in a group named admin, or a group whose application privileges allow the access. Membership
 * lives only in BelongGroups; the group objects hold no list of users.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace ZalteVex {
    public class CData_User {
        private string mUserName = string.Empty;
        /// <summary>
        /// 英文用户名
        /// </summary>
        public string UserName {
            get { return mUserName; }
            set { mUserName = value; }
        }
        private string mUserXM = string.Empty;
        /// <summary>
        /// 中文名称
        /// </summary>
        public string UserXM {
            get { return mUserXM; }
            set { mUserXM = value; }
        }

        string usercw = string.Empty;
        /// <summary>
        /// 小灵通
        /// </summary>
        public string UserCW {
            get { return usercw; }
            set { usercw = value; }
        }

        string mobile = string.Empty;
        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile {
            get { return mobile; }
            set { mobile = value; }
        }

        string email = string.Empty;
        /// <summary>
        /// 邮箱
        /// </summary>
        public string EMail {
            get { return email; }
            set { email = value; }
        }

        private bool mIsAdmin;
        public bool IsAdmin {
            get { return mIsAdmin; }
            set { mIsAdmin = value; }
        }

        private CDataContainer_User mParent;
        public CDataContainer_User Parent {
            get { return mParent; }
        }
        private List<CData_Group> mBelongGroups;
        public List<CData_Group> BelongGroups {
            get { return mBelongGroups; }
            set { mBelongGroups = value; }
        }
        /// <summary>
        /// Group names are joined by commas with the last comma trimmed; a user in no group gets an
        /// empty string.
        /// </summary>
        public string ShowGroups {
            get {
                StringBuilder sb_groups = new StringBuilder();
                foreach (var item in mBelongGroups) {
                    sb_groups.Append(item.GroupName + ",");
                }
                return sb_groups.ToString().TrimEnd(',');
            }
        }
        public string ShowIsAdmin {
            get {
                return mIsAdmin ? "是" : "否";
            }
        }
        private CDataMessageContainer mMessageContainer;
        /// <summary>
        /// 判断该用户在应用程序中有可读权限
        /// </summary>
        /// <param name="appname"></param>
        /// <returns></returns>
        public bool IsReadableByAppName(string appname) {
            // All comparisons are exact and case-sensitive. The IsAdmin flag is not consulted by
            // this check or by the write check.
            if (UserName == "admin") {
                return true;
            }
            //如果属于管理员组，则一定有权限
            if (mBelongGroups.Exists(c => c.GroupName == "admin")) {
                return true;
            }

            // Each group's ReadableList builds a new filtered list on every call, so the cost
            // grows with the number of groups times their privileges.
            if (mBelongGroups.Exists(c => c.CDataContainer_AppPri.ReadableList.Exists(f => f.AppName == appname))) {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 判断该用户在应用程序中有可写权限
        /// </summary>
        /// <param name="appname"></param>
        /// <returns></returns>
        public bool IsWriteableByAppName(string appname) {
            if (UserName == "admin") {
                return true;
            }
            //如果属于管理员组，则一定有权限
            if (mBelongGroups.Exists(c => c.GroupName == "admin")) {
                return true;
            }

            // Mirrors the read check but uses WriteableList, so a group that grants only read
            // access does not pass here.
            if (mBelongGroups.Exists(c => c.CDataContainer_AppPri.WriteableList.Exists(f => f.AppName == appname))) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The group list is created before registering with the parent; a null parent throws at
        /// the Add call.
        /// </summary>
        public CData_User(CDataContainer_User _parent) {
            mBelongGroups = new List<CData_Group>();
            mParent = _parent;
            mParent.Add(this);
            mMessageContainer = new CDataMessageContainer();
        }
    }
}
