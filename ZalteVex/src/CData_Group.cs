/*
 * Represents a group with three role flags, its application privileges and its per-Tcc control
 * privileges. The group creates and owns both privilege containers, and the constructor adds the
 * group to its parent container. Dispose releases the containers and is called when
 * CDataContainer_Group.Delete removes the group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace ZalteVex {
    /// <summary>
    /// 分组数据
    /// </summary>
    public class CData_Group :IDisposable{
        private string mGroupName;
        /// <summary>
        /// 组名
        /// </summary>
        public string GroupName {
            get { return mGroupName; }
            set { mGroupName = value; }
        }
        private string mDesc;
        /// <summary>
        /// 组描述
        /// </summary>
        public string Desc {
            get { return mDesc; }
            set { mDesc = value; }
        }
        private CDataContainer_AppPri mCDataContainer_AppPri;
        /// <summary>
        /// Renders each application as its name plus an rwx-style triple, joined by commas with the
        /// last comma trimmed. For example, read and execute on app A gives 'A(r-x)'. A group with
        /// no privileges yields an empty string.
        /// </summary>
        public string ShowAppPri {
            get {
                StringBuilder sb_apps = new StringBuilder();
                foreach (var item in mCDataContainer_AppPri.List) {
                    sb_apps.Append(item.AppName);
                    sb_apps.Append("(");
                    sb_apps.Append(item.CanRead ? "r" : "-");
                    sb_apps.Append(item.CanWrite ? "w" : "-");
                    sb_apps.Append(item.CanExecute ? "x" : "-");
                    sb_apps.Append("),");
                }
                return sb_apps.ToString().TrimEnd(',');
            }
        }
        private CDataContainer_ControlPri mCDataContainer_ControlPri;
        //管理员权限
        private bool admin_pri = false;
        /// <summary>
        /// 管理员权限(区服权限管理)
        /// </summary>
        public bool Admin_pri {
            get { return admin_pri; }
            set { admin_pri = value; }
        }
        //设计权限
        private bool designer_pri = false;
        /// <summary>
        /// 设计权限
        /// </summary>
        public bool Designer_pri {
            get { return designer_pri; }
            set { designer_pri = value; }
        }
        //监控权限
        private bool monitor_pri = false;
        /// <summary>
        /// 监控权限
        /// </summary>
        public bool Monitor_pri {
            get { return monitor_pri; }
            set { monitor_pri = value; }
        }
        private CDataContainer_Group mParent;
        public CDataContainer_Group Parent {
            get { return mParent; }
        }

        /// <summary>
        /// 业务权限
        /// </summary>
        public CDataContainer_AppPri CDataContainer_AppPri {
            get { return mCDataContainer_AppPri; }
        }
        public CDataContainer_ControlPri CDataContainer_ControlPri {
            get { return mCDataContainer_ControlPri; }
        }
        /// <summary>
        /// Each construction adds the group to the parent, so the parent must not be null.
        /// </summary>
        public CData_Group(CDataContainer_Group _parent) {
            mCDataContainer_AppPri = new CDataContainer_AppPri(this);
            mCDataContainer_ControlPri = new CDataContainer_ControlPri(this);
            mParent = _parent;
            mParent.Add(this);
        }

        /// <summary>
        /// Afterwards the control-privilege container's list is null, so that container cannot be
        /// used again.
        /// </summary>
        public void Dispose() {
            this.CDataContainer_AppPri.Dispose();
            mCDataContainer_ControlPri.Dispose();
        }
    }
}
