/*
 * Holds the users of one ZalteVex; each CData_User adds itself on construction.
 */
using System.Collections.Generic;
namespace ZalteVex {
    /// <summary>
    /// 用户集
    /// </summary>
    public class CDataContainer_User {
        private ZalteVex mParent;
        public ZalteVex Parent {
            get { return mParent; }
        }

        private List<CData_User> mList;
        /// <summary>
        /// 用户列表
        /// </summary>
        public List<CData_User> List {
            get { return mList; }
        }

        /// <summary>
        /// The same instance is ignored, but distinct users sharing a UserName are both kept, and
        /// GetByName returns the first.
        /// </summary>
        public void Add(CData_User _user) {
            if (mList.Exists(c => c == _user)) {
                return;
            }
            mList.Add(_user);
        }

        public CData_User GetByName(string username) {
            return mList.Find(c => c.UserName == username);
        }
        public CDataContainer_User(ZalteVex _parent) {
            mList = new List<CData_User>();
            mParent = _parent;
        }

        public void Clear() {
            mList.Clear();
        }


        /// <summary>
        /// Only removes the user from this list; the user's group memberships are not touched.
        /// </summary>
        public void Delete(CData_User user) {
            if (!mList.Exists(c => c == user)) {
                return;
            }
            mList.Remove(user);
        }
    }
}
