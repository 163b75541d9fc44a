/*
 * Keeps the application privileges of one group and offers filtered views of those that allow
 * reading or writing; each CData_AppPri adds itself here on construction.
 */
using System;
using System.Collections.Generic;
namespace ZalteVex {
    public class CDataContainer_AppPri : IDisposable {
        private CData_Group mParent;
        private List<CData_AppPri> mList;
        public List<CData_AppPri> List {
            get { return mList; }
        }
        /// <summary>
        /// 可读列表
        /// </summary>
        public List<CData_AppPri> ReadableList {
            // FindAll builds a new list on every read, so changing the returned list does not
            // change the container.
            get {
                List<CData_AppPri> result = mList.FindAll(c => c.CanRead == true);
                if (result == null) { result = new List<CData_AppPri>(); }
                return result;
            }
        }
        /// <summary>
        /// 可写列表
        /// </summary>
        public List<CData_AppPri> WriteableList {
            get {
                List<CData_AppPri> result = mList.FindAll(c => c.CanWrite == true);
                if (result == null) { result = new List<CData_AppPri>(); }
                return result;
            }
        }

        /// <summary>
        /// Duplicates are detected by instance, not by AppName, so two entries for the same
        /// application can coexist.
        /// </summary>
        public void Add(CData_AppPri _apppri) {
            if (mList.Exists(c => c == _apppri)) {
                return;
            }
            mList.Add(_apppri);
        }



        /// <summary>
        /// Returns the first entry with exactly this AppName, or null when there is none.
        /// </summary>
        public CData_AppPri GetByAppName(string appname) {
            return mList.Find(c => c.AppName == appname);
        }
        public CDataContainer_AppPri(CData_Group _parent) {
            mList = new List<CData_AppPri>();
            mParent = _parent;
        }

        public void Clear() {
            mList.Clear();
        }
        public void Dispose() {

        }
    }
}
