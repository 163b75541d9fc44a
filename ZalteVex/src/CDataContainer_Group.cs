/*
 * Holds the groups of one ZalteVex instance; each new CData_Group joins on construction.
 */
using System.Collections.Generic;
namespace ZalteVex {
    /// <summary>
    /// 分组集
    /// </summary>
    public class CDataContainer_Group {
        private List<CData_Group> mList;
        private ZalteVex mParent;
        public ZalteVex Parent {
            get { return mParent; }
        }

        /// <summary>
        /// 组
        /// </summary>
        public List<CData_Group> List {
            get { return mList; }
        }

        /// <summary>
        /// Unlike the other containers there is no duplicate check, so adding a group that already
        /// registered itself lists it twice.
        /// </summary>
        public void Add(CData_Group _group) {
            mList.Add(_group);
        }
        public CDataContainer_Group(ZalteVex _parent) {
            mList = new List<CData_Group>();
            mParent = _parent;
        }

        public void Clear() {
            mList.Clear();
        }
        public CData_Group GetByName(string name) {
            return mList.Find(c => c.GroupName == name);
        }

        /// <summary>
        /// Groups not in the list are left untouched. A removed group is disposed, which makes its
        /// control-privilege container unusable.
        /// </summary>
        public void Delete(CData_Group group) {
            if (!mList.Exists(c => c == group)) {
                return;
            }
            mList.Remove(group);
            //释放关联的权限资源
            group.Dispose();
        }
    }
}
