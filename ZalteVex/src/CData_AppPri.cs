/*
 * Holds one application's read, write and execute flags for a group. The container filters on
 * these flags and CData_Group.ShowAppPri prints them.
 */
using System;
namespace ZalteVex {
    /// <summary>
    /// 应用授权
    /// </summary>
    public class CData_AppPri : IDisposable {
        private int mAppID = -1;

        private string mAppName = string.Empty;
        private bool mCanRead;
        private bool mCanWrite;
        private bool mCanExecute;
        private CDataContainer_AppPri mParent;
        public CDataContainer_AppPri Parent {
            get { return mParent; }
        }
        /// <summary>
        /// 中文名称
        /// </summary>
        public string AppName {
            get { return mAppName; }
            set { mAppName = value; }
        }


        /// <summary>
        /// 可读
        /// </summary>
        public bool CanRead {
            get { return mCanRead; }
            set { mCanRead = value; }
        }
        /// <summary>
        /// 可写
        /// </summary>
        public bool CanWrite {
            get { return mCanWrite; }
            set { mCanWrite = value; }
        }
        /// <summary>
        /// 可执行
        /// </summary>
        public bool CanExecute {
            get { return mCanExecute; }
            set { mCanExecute = value; }
        }
        /// <summary>
        /// Registers itself with the given container at once, so the container must not be null and
        /// each construction adds one entry.
        /// </summary>
        public CData_AppPri(CDataContainer_AppPri _parent) {
            mParent = _parent;
            mParent.Add(this);
        }
        public void Dispose() {
        }
    }
}
