/*
 * Collects compile messages for modules and flows and reports changes to listeners through two
 * events. Add stores an entry and raises ListAdd with the entry itself as sender. Clear and
 * ClearByDataObject remove entries and each raise ListClear once, with the container as sender.
 * ClearByDataObject loops over a snapshot copy held in mTmpList, so removing entries from the live
 * list never upsets the loop index. ZalteVex_CompileErrInfo records where a message belongs by
 * copying the module's app, flow and module names and keeping the module itself as DataObject.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using FensaNia;
using System.ComponentModel;
using System.Windows.Controls;

namespace ZalteVex
{
    [Serializable]
    public class CDataContainer_CompileErrInfo
    {
        private List<ZalteVex_CompileErrInfo> mList;
        /// <summary>
        /// Scratch copy refilled by BakListToTmp and emptied again at the end of ClearByDataObject.
        /// </summary>
        private List<ZalteVex_CompileErrInfo> mTmpList = new List<ZalteVex_CompileErrInfo>();

        public event EventHandler ListClear;
        public event EventHandler ListAdd;

        private void OnListClear(CDataContainer_CompileErrInfo Container,EventArgs e)
        {
            if (ListClear != null)
                ListClear(Container, e);
        }

        /// <summary>
        /// Handlers get the error entry as sender here but the container as sender for ListClear,
        /// so the two events carry different sender types.
        /// </summary>
        private void OnListAdd(ZalteVex_CompileErrInfo ErrInfo,EventArgs e)
        {
            if (ListAdd != null)
                ListAdd(ErrInfo, e);
        }

        private void BakListToTmp()
        {
            mTmpList.Clear();

            for (int i = 0; i < this.mList.Count; i++)
            {
                mTmpList.Add (this.mList[i]);
            }
        }

        public List<ZalteVex_CompileErrInfo> List
        {
            get
            {
                return mList;
            }
        }

        /// <summary>
        /// Runs in two passes. The first drops entries whose flow or module has left its container,
        /// plus module entries whose Parent or Parent.Parent is missing or whose Parent.Parent has
        /// left its container. The second pass re-snapshots the list and drops entries tied to
        /// dataobject. For a flow, that means the flow's own entries and those of modules whose
        /// Parent.Parent is that flow; for a module, only that module's entries. Entries with any
        /// other DataObject, or none, survive both passes.
        /// </summary>
        public void ClearByDataObject(object dataobject)
        {
            //首先删除以前的信息， DataObject已经不在容器里的对象的消息
            BakListToTmp();

            for (int i = 0; i < mTmpList.Count; i++)
            {
                if (mTmpList[i].DataObject is CData_Flow)
                {
                    if ((mTmpList[i].DataObject as CData_Flow).IsInContainer == false)
                    {
                        List.Remove(mTmpList[i]);
                    }
                }
                else if (mTmpList[i].DataObject is CData_Modul)
                {
                    if ((mTmpList[i].DataObject as CData_Modul).IsInContainer == false)
                    {
                        List.Remove(mTmpList[i]);
                    }
                    else
                    {
                        CData_Modul myModul = mTmpList[i].DataObject as CData_Modul;

                        if ((myModul.Parent != null) && (myModul.Parent.Parent != null))
                        {
                            if (myModul.Parent.Parent.IsInContainer == false)
                            {
                                List.Remove(mTmpList[i]);
                            }
                        }
                        else
                        {
                            List.Remove(mTmpList[i]);
                        }
                    }
                }
            }

            //然后删除Flow中已经存在的某个节点的消息
            BakListToTmp();

            // Parent.Parent can be read without a null check because the first pass already
            // removed module entries lacking either parent, and the fresh snapshot no longer holds
            // them.
            if (dataobject is CData_Flow)
            {
                CData_Flow FlowObj = dataobject as CData_Flow;
                for (int i = 0; i < mTmpList.Count; i++)
                {
                    if ((mTmpList[i].DataObject is CData_Flow) && (mTmpList[i].DataObject == FlowObj))
                    {
                        List.Remove(mTmpList[i]);
                    }
                    else if ((mTmpList[i].DataObject is CData_Modul) && (mTmpList[i].DataObject as CData_Modul).Parent.Parent == FlowObj)
                    {
                        List.Remove(mTmpList[i]);
                    }
                }
            }
            else if (dataobject is CData_Modul)
            {
                CData_Modul ModulObj = dataobject as CData_Modul;
                for (int i = 0; i < mTmpList.Count; i++)
                {
                    if ((mTmpList[i].DataObject is CData_Modul) && (mTmpList[i].DataObject as CData_Modul) == ModulObj)
                    {
                        List.Remove(mTmpList[i]);
                    }
                }
            }

            mTmpList.Clear();

            // ListClear fires even when nothing was removed.
            OnListClear(this, EventArgs.Empty);
        }

        public void Clear()
        {
            mList.Clear();
            OnListClear(this, EventArgs.Empty);
        }

        public void Add(ZalteVex_CompileErrInfo info)
        {
            mList.Add(info);
            OnListAdd(info, EventArgs.Empty);
        }

        /// <summary>
        /// Builds the entry from the module and forwards to Add(info), so ListAdd is raised the
        /// same way.
        /// </summary>
        public void Add(CData_Modul modul, int line, EComileInfoType type, string msg)
        {
            ZalteVex_CompileErrInfo info = new ZalteVex_CompileErrInfo(modul, line, type,  msg);
            this.Add(info);
        }

        public CDataContainer_CompileErrInfo()
        {
            mList = new List<ZalteVex_CompileErrInfo>();
        }
    }

    [Serializable]
    public class ZalteVex_CompileErrInfo
    {
        private string mAppName;
        private string mFlowName;
        private string mModulName;
        private int mLineNo;
        private EComileInfoType mInfoType;
        private string mMessage;
        private object dataobject;
        private Image mICON;
        public string AppName
        {
            get { return mAppName; }
            set { mAppName = value; }
        }

        public string FlowName
        {
            get { return mFlowName; }
            set { mFlowName = value; }
        }

        public string ModulName
        {
            get { return mModulName; }
            set { mModulName = value; }
        }

        public int LineNo
        {
            get { return mLineNo; }
            set { mLineNo = value; }
        }

        public EComileInfoType InfoType
        {
            get { return mInfoType; }
            set { mInfoType = value; }
        }

        public string Message
        {
            get { return mMessage; }
            set { mMessage = value; }
        }

        public object DataObject
        {
            get { return dataobject; }
            set { dataobject = value; }
        }

        public ZalteVex_CompileErrInfo()
        {
        }
        /// <summary>
        /// With a null modul, the names and DataObject stay null; ClearByDataObject never removes
        /// such entries, and only Clear does.
        /// </summary>
        public ZalteVex_CompileErrInfo(CData_Modul modul,int line,EComileInfoType type, string msg)
        {
            if (modul != null)
            {
                this.mAppName = modul.AppName;
                this.mFlowName = modul.FlowName;
                this.mModulName = modul.ModulName;
                this.dataobject = modul;
            }

            this.mLineNo = line;
            this.mInfoType = type;
            this.mMessage = msg;
        }
    }
}
