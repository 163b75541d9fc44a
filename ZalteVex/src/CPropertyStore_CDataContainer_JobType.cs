/*
 * Defines the catalogue of job types for a ZalteVex root, together with an icon record and a
 * static slot for sharing one catalogue. The constructor fills the list with sixteen built-in
 * system types through lazily created properties. Each is cached per container, so the list and
 * the properties hand back the same instances. Custom types go through Add, which keeps names and
 * positive IDs unique and fills missing IDs from GenTypeID. Lookups, filtered views and the
 * comma-separated type string all read the same list, and attribute enablement is delegated to a
 * CData_JobAttrEnable held by the container.
 */
using System.Windows;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Xml.Linq;
using FensaNia;

namespace ZalteVex
{
    [Serializable]
    public class ICONAttr : IDisposable
    {
        public string iconname;
        public EICONFlag iconflag;
        public Image image;
        
        /// <summary>
        /// Clears the WPF Image's Source before dropping the reference, so the image control no
        /// longer holds the picture.
        /// </summary>
        public void Dispose()
        {
            image.Source = null;
            image = null;
        }

        public ICONAttr()
        {
        }
    }

    [Serializable]
    public static class SDataContainerJobType
    {
        /// <summary>
        /// Process-wide slot. SetCDataContainer overwrites it, so every reader sees the last
        /// container set.
        /// </summary>
        public static CDataContainer_JobType MCDataContainer_JobType;
        public static void SetCDataContainer(CDataContainer_JobType data)
        {
            MCDataContainer_JobType = data;
        }
    }

    [Serializable]
    public class CDataContainer_JobType
    {
        private List<CData_JobType> mList;
        private EOptionState mOptionState;
        private ZalteVex mParent;

        #region 系统JOBTYPE对象
        private CData_JobType serial;
        private CData_JobType parallel;
        private CData_JobType begin; 
        private CData_JobType end;
        private CData_JobType flow;
        private CData_JobType include;
        private CData_JobType monitcc;
        private CData_JobType recvevent;
        private CData_JobType sendevent;
        private CData_JobType selfmsg;
        private CData_JobType ftpget;
        
        private CData_JobType ftpput;
        private CData_JobType modivarv;
        private CData_JobType filewatch;
        private CData_JobType donejob;
        private CData_JobType nulljob;

        public CData_JobType Serial
        {
            get
            {
                // Created on first read and then reused, so every caller of this container gets
                // the same Serial instance. The other system types follow the same pattern, with
                // fixed TypeIDs between 49 and 70.
                if (serial == null)
                {
                    serial = new CData_JobType(this) { TypeName = "serial", TypeID = 49, IsSysType = true, Description = "串行节点" };
                }
                return serial;
            }
        }

        public CData_JobType Parallel
        {
            get
            {
                if (parallel == null)
                {
                    parallel = new CData_JobType(this) { TypeName = "parallel", TypeID = 50, IsSysType = true, Description = "并行节点" };
                }
                return parallel;
            }
        }

        public CData_JobType Begin
        {
            get
            {
                if (begin == null)
                {
                    begin = new CData_JobType(this) { TypeName = "begin", TypeID = 55, IsSysType = true, Description = "开始节点" };
                }
                return begin;
            }
        }

        public CData_JobType End
        {
            get
            {
                if (end == null)
                {
                    end = new CData_JobType(this) { TypeName = "end", TypeID = 56, IsSysType = true, Description = "结束节点" };
                }
                return end;
            }
        }

        public CData_JobType Flow
        {
            get
            {
                if (flow == null)
                {
                    flow = new CData_JobType(this) { TypeName = "flow", TypeID = 51, IsSysType = true, Description = "子流程节点" };
                }
                return flow;
            }
        }

        public CData_JobType Include
        {
            get
            {
                if (include == null)
                {
                    include = new CData_JobType(this) { TypeName = "include", TypeID = 53, IsSysType = true, Description = "模块节点" };
                }
                return include;
            }
        }

        public CData_JobType Monitcc
        {
            get
            {
                if (monitcc == null)
                {
                    monitcc = new CData_JobType(this) { TypeName = "monitcc", TypeID = 70, IsSysType = true, Description = "控制容器监控组件" };
                }
                return monitcc;
            }
        }

        public CData_JobType Recvevent
        {
            get
            {
                if (recvevent == null)
                {
                    // CDataContainer_EventInfo compares job TypeName strings against this type's
                    // name, so changing it changes which jobs count as receivers.
                    recvevent = new CData_JobType(this) { TypeName = "recvevent", TypeID = 61, IsSysType = true, Description = "自定义事件接收组件" };
                }
                return recvevent;
            }
        }

        public CData_JobType Sendevent
        {
            get
            {
                if (sendevent == null)
                {
                    // Senders are matched by this TypeName in CDataContainer_EventInfo, just as
                    // receivers are matched by recvevent.
                    sendevent = new CData_JobType(this) { TypeName = "sendevent", TypeID = 60, IsSysType = true, Description = "自定义事件发送组件" };
                }
                return sendevent;
            }
        }

        public CData_JobType Selfmsg
        {
            get
            {
                if (selfmsg == null)
                {
                    selfmsg = new CData_JobType(this) { TypeName = "selfmsg", TypeID = 52, IsSysType = true, Description = "自定义消息组件" };
                }
                return selfmsg;
            }
        }

        public CData_JobType Ftpget
        {
            get
            {
                if (ftpget == null)
                {
                    ftpget = new CData_JobType(this) { TypeName = "ftpget", TypeID = 62, IsSysType = true, Description = "ftp接收文件节点组件" };
                }
                return ftpget;
            }
        }
        
        public CData_JobType Ftpput
        {
            get
            {
                if (ftpput == null)
                {
                    ftpput = new CData_JobType(this) { TypeName = "ftpput", TypeID = 63, IsSysType = true, Description = "ftp发送文件节点组件" };
                }
                return ftpput;
            }
        }

        public CData_JobType Modivarv
        {
            get
            {
                if (modivarv == null)
                {
                    modivarv = new CData_JobType(this) { TypeName = "modivarv", TypeID = 59, IsSysType = true, Description = "修改变量组件" };
                }
                return modivarv;
            }
        }

        public CData_JobType Filewatch
        {
            get
            {
                if (filewatch == null)
                {
                    filewatch = new CData_JobType(this) { TypeName = "filewatch", TypeID = 58, IsSysType = true, Description = "判断文件达到组件" };
                }
                return filewatch;
            }
        }

        public CData_JobType Donejob
        {
            get
            {
                if (donejob == null)
                {
                    donejob = new CData_JobType(this) { TypeName = "donejob", TypeID = 54, IsSysType = true, Description = "判断作业完成组件" };
                }
                return donejob;
            }
        }

        public CData_JobType Nulljob
        {
            get
            {
                if (nulljob == null)
                {
                    nulljob = new CData_JobType(this) { TypeName = "nulljob", TypeID = 57, IsSysType = true, Description = "空节点" };
                }
                return nulljob;
            }
        }
        #endregion

        /// <summary>
        /// Adds all sixteen system types in display order; reading each property here is what first
        /// creates its instance.
        /// </summary>
        private void AddDefaultJobType()
        {
            this.mList.Add(Begin);
            this.mList.Add(End);

            mList.Add(Serial);
            mList.Add(Parallel);
            
            mList.Add(Flow);
            mList.Add(Include);
            mList.Add(Monitcc);

            mList.Add(Recvevent);
            mList.Add(Sendevent);
            mList.Add(Selfmsg);

            mList.Add(Ftpget);
            mList.Add(Ftpput);

            mList.Add(Modivarv);

            mList.Add(Filewatch);
            mList.Add(Donejob);
    
            mList.Add(Nulljob);
        }

        /// <summary>
        /// Returns the lowest positive ID not in use. With only the system types present, which
        /// hold 49 to 63 and 70, the first custom type gets 1. Once 1 to 48 are also taken, the
        /// next one gets 64.
        /// </summary>
        private int GenTypeID()
        {
            int iTypeID = 1;
            while (true)
            {
                int flag = 0;

                for (int i = 0; i < mList.Count; i++)
                {
                    if (mList[i].TypeID == iTypeID)
                    {
                        flag = 1;
                        break;
                    }
                }

                if(flag == 0)
                {
                    return iTypeID;
                }

                iTypeID = iTypeID + 1;
            }
        }

        public EOptionState OptionState
        {
            get
            {
                return mOptionState;
            }
        }

        public ZalteVex Parent
        {
            get
            {
                return mParent;
            }
        }

        public List<CData_JobType> List
        {
            get
            {
                return mList;
            }
        }

        //组件定义中的组件类型(去除串行节点与并行节点)
        public List<CData_JobType> NodeJobTypeList
        {
            get
            {
                // Returns a new list on each read; begin and end stay in it, and only serial and
                // parallel are left out.
                return mList.FindAll(c => (c.TypeName != "serial" && c.TypeName != "parallel"));
            }
        }

        //系统用到的组件定义(serial,parallel,begin,end是以TypeName区分)
        public List<CData_JobType> SysJobTypeList
        {
            get
            {
                // Every built-in type carries IsSysType = true; custom types appear only if their
                // own flag is set.
                return mList.FindAll(c => c.IsSysType == true);
            }
        }

        //返回组件意思串
        public string StrJobTypes
        {
            get
            {
                // Skips begin and end, then always appends serial and parallel. Example: the list
                // begin, end, serial, flow gives "serial,flow,serial,parallel".
                string strReturn = string.Empty;
                foreach (CData_JobType jobtype in mList)
                {
                    if (jobtype.TypeName == "end") continue;
                    if (jobtype.TypeName == "begin") continue;
                    strReturn += jobtype.TypeName + ",";
                }
                strReturn += "serial,parallel";
                return strReturn;
            }
        }

        /// <summary>
        /// GetByName and GetByID return the first match. If entries are added to List directly,
        /// bypassing Add's checks, a repeated name or ID hides the later entry.
        /// </summary>
        public CData_JobType GetByName(string typename)
        {
            return mList.FirstOrDefault(c => c.TypeName == typename);
        }

        public CData_JobType GetByID(int id)
        {
            return mList.FirstOrDefault(c => c.TypeID == id);
        }

        public void Add(CData_JobType jobtype)
        {
            // Names are checked first, so a duplicate name is refused even when its ID is free.
            if (GetByName(jobtype.TypeName) != null)
            {
                return;
            }

            // Parent is set before the ID check, so a type turned away for a taken ID still points
            // at this container.
            jobtype.Parent = this;

            if (jobtype.TypeID <= 0)
            {
                jobtype.TypeID = GenTypeID();
            }
            else
            {
                // A positive ID that collides, such as 49 already held by serial, makes Add return
                // without storing the type.
                if (GetByID(jobtype.TypeID) != null)
                {
                    return;
                }
            }

            mList.Add(jobtype);
        }

        /// <summary>
        /// Only a type whose name is present is passed to List.Remove; clearing jobType afterwards
        /// changes only the local parameter.
        /// </summary>
        public void Remove(CData_JobType jobType)
        {
            if (GetByName(jobType.TypeName) == null)
            {
                return;
            }

            mList.Remove(jobType);
            jobType = null;
        }

        public List<CData_JobType> Open()
        {
            // Empties the list, built-in types included. Their cached instances stay reachable
            // through the properties, but GetByName and GetByID no longer find them.
            mList.Clear();
            mOptionState = EOptionState.ostOpen;
            return mList;
        }

        /// <summary>
        /// Created along with the container, before the constructor body runs; both attribute
        /// methods below share this one instance.
        /// </summary>
        private CData_JobAttrEnable JobAttrCheck = new CData_JobAttrEnable();

        //监测属性可用性
        public bool CheckAttrEnable(ETCCType tcc, string typeName,string attrName)
        {
            // The enum value is passed as its name string, as produced by ToString.
            return JobAttrCheck.checkEnable(tcc.ToString(), typeName, attrName);
        }

        public void ResetAttrEnable(string typeName,string attrName,bool enable)
        {
            JobAttrCheck.resetEnable(typeName, attrName, enable);
        }

        public CDataContainer_JobType(ZalteVex parent)
        {
            mList = new List<CData_JobType>();
            mOptionState = EOptionState.ostOpen;
            mParent = parent;

            // Runs last, after the list exists, because AddDefaultJobType writes straight into
            // mList.
            AddDefaultJobType();
        }
    }
}
