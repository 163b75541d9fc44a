/*
 * Keeps the in-memory list of flows that belong to one application, and is where flows are
 * created, named, looked up and removed. Creation goes through Create or CreateForNewFlowname into
 * the private Add, which checks the name, builds the flow with this container as parent, turns on
 * its change events and raises FlowCountChanged. Delete raises the same event with the Delete
 * kind. The create paths and the public Add all check that the name is unique in this list: by
 * throwing, by returning null, or by silently skipping. The public Add(CData_Flow) attaches an
 * existing flow without raising FlowCountChanged.
 */
namespace ZalteVex
{
    using FensaNia;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    [Serializable]
    public class CDataContainer_Flow
    {
        /// <summary>
        /// Flows are kept in insertion order, and the lookups return the first match, so order
        /// decides which flow wins if two share an ID.
        /// </summary>
        private List<CData_Flow> mList;
        /// <summary>
        /// The constructor sets this to open, and Open only seeds default flows while it is closed.
        /// </summary>
        private EOptionState mOptionState;
        /// <summary>
        /// May be null; then AppName is null and GenNewFlowName builds names with an empty prefix,
        /// e.g. "_Flow0".
        /// </summary>
        private CData_App mParent;

        #region 容器事件
        public event EventHandler FlowCountChanged;

        /// <summary>
        /// 流程数发生改变，引起TAB树发生改变事件
        /// </summary>
        /// <param name="type"></param>
        /// <param name="flow"></param>
        private void OnFlowCountChanged(EFlowChangeType type, CData_Flow flow)
        {
            // Handlers get the flow itself and whether it was added or deleted, so a listener can
            // update just that one entry.
            EventFlowCountChangedArgs eventargs = new EventFlowCountChangedArgs();
            eventargs.ChangeFlow = flow;
            eventargs.FlowChangeType = type;

            // With no subscribers, raising the event does nothing.
            if (this.FlowCountChanged != null)
            {
                this.FlowCountChanged(this, eventargs);
            }
        }

        #endregion
        #region 属性读取

        /// <summary>
        /// 返回容器打开关闭状态
        /// </summary>
        public EOptionState OptionState
        {
            get { return this.mOptionState; }
        }

        /// <summary>
        /// 返回父节点
        /// </summary>
        public CData_App Parent
        {
            get { return this.mParent; }
        }

        /// <summary>
        /// 应用名称
        /// </summary>
        public string AppName
        {
            get
            {
                if (this.mParent == null)
                {
                    return null;
                }

                return this.mParent.AppName;
            }
        }

        /// <summary>
        /// 下级列表
        /// </summary>
        public List<CData_Flow> List
        {
            get { return this.mList; }
        }
        #endregion

        #region 操作接口
        /// <summary>
        /// 通过ID查找流程数据对象
        /// </summary>
        public CData_Flow GetByID(int id)
        {
            // Returns null when no flow has the ID.
            return this.mList.FirstOrDefault(c => c.FlowID == id);
        }
        /// <summary>
        /// 按名称获取指定流程数据对象
        /// </summary>
        public CData_Flow GetByName(string name)
        {
            // Uses an exact, case-sensitive string comparison and returns null when the name is
            // absent.
            return this.mList.FirstOrDefault(c => c.FlowName == name);
        }

        /// <summary>
        /// 删除指定流程
        /// </summary>
        public void Delete(CData_Flow flow)
        {
            // The event is raised after removal but before Parent is cleared, so handlers can
            // still read the flow's Parent and AppName.
            this.mList.Remove(flow);
            OnFlowCountChanged(EFlowChangeType.Delete, flow);
            flow.Parent = null;
        }

        /// <summary>
        /// 创建一个流程,系统随机名称
        /// </summary>
        /// <param name="createuser">创建者</param>
        /// <param name="usergroups">用户组</param>
        public CData_Flow Create(string createuser, string usergroups, ETCCType flowType)
        {
            string flowname = GenNewFlowName(flowType);

            return this.Add(flowname, createuser, usergroups, flowType);
        }

        /// <summary>
        /// 指定流程名称创建流程
        /// </summary>
        public CData_Flow CreateForNewFlowname(string flowname, CData_User userinfo, ETCCType flowType)
        {
            // A duplicate name returns null here instead of reaching Add, which would throw.
            if (this.GetByName(flowname) != null)
            {
                return null;
            }
            if (userinfo != null)
            {
                return this.Add(flowname, userinfo.UserName, userinfo.ShowGroups, flowType);
            }
            else
            {
                // Without a user the flow is created as "admin", and the CData_Flow constructor
                // then also gives it the admin group and the full privilege string.
                return this.Add(flowname, "admin", "admin,", flowType);
            }
        }

        /// <summary>
        /// 在容器缓存里添加新流程
        /// </summary>
        private CData_Flow Add(string flowname, string createuser, string usergroups, ETCCType flowType)
        {
            // Checks run in this order: empty name, then duplicate, then length over 40 as
            // measured by GetLength. Each failure throws CIRException and leaves the list
            // unchanged.
            if (PubBase.base_StrLen(flowname) <= 0)
            {
                throw new CIRException("应用工程下容器名称不能为空", EExcptionType.etyDataIsNull);
            }

            if (this.GetByName(flowname) != null)
            {
                throw new CIRException("容器名称" + flowname + "重复", EExcptionType.etyDataReDefine);
            }

            if (flowname.GetLength() > 40)
            {
                throw new CIRException("容器名称长度不能超过40字节", EExcptionType.etyFlowInfoErr);
            }

            CData_Flow flow = new CData_Flow(this, flowname, createuser, usergroups, flowType);
            // Change events are turned on only after construction, so the constructor's own
            // property sets raise nothing.
            flow.IsFlowChangeEventActive = true;
            this.mList.Add(flow);
            // Raised after the flow is in the list, so handlers already see it in List.
            OnFlowCountChanged(EFlowChangeType.Add, flow);
            return flow;
        }

        /// <summary>
        /// 产生应用系统下的流程不重复名称
        /// </summary>
        /// <param name="flowType"></param>
        private string GenNewFlowName(ETCCType flowType)
        {
            string flowname = "";
            // Tries suffixes 0, 1, 2, … and returns the first unused name; e.g. app "A" with flows
            // "A_Flow0" and "A_Flow1" yields "A_Flow2". Timers use "_Timer", so timers and flows
            // are numbered independently.
            for (int i = 0; ; i++)
            {
                int flag = 0;
                if (flowType == ETCCType.Timer)
                {
                    flowname = this.AppName + "_Timer" + i;
                }
                else
                {
                    flowname = this.AppName + "_Flow" + i;
                }
                for (int j = 0; j < this.mList.Count; j++)
                {
                    if (flowname == this.mList[j].FlowName)
                    {
                        flag = 1;
                        break;
                    }
                }
                if (flag == 0)
                {
                    break;
                }
            }
            return flowname;
        }



        /// <summary>
        /// Builds a free name from a prefix chosen by tt (0 "SubFlow", 1 "Flow", anything else
        /// "Timer") and a number that starts at the current flow count. For example, with 3 flows
        /// and "Flow3" taken, the result is "Flow4". Unlike GenNewFlowName it leaves out the
        /// application name and counts flows of all types.
        /// </summary>
        public string GetNewName(int tt)
        {
            string flowname = string.Empty;

            if (tt == 0)
            {
                flowname = "SubFlow";
            }
            else if (1 == tt)
            {
                flowname = "Flow";
            }
            else
            {
                flowname = "Timer";
            }

            int count = this.mList.Count;

            string name = string.Format("{0}{1}", flowname, count);
            while (true)
            {
                if (this.mList.FindIndex(c => c.FlowName.Equals(name)) == -1)
                {
                    break;
                }
                count++;
                name = string.Format("{0}{1}", flowname, count);
            }

            return name;
        }

        /// <summary>
        /// Attaches an already built flow. Empty or duplicate names are ignored without error, and
        /// Parent is set to this container. Unlike the private Add, no FlowCountChanged is raised.
        /// </summary>
        public void Add(CData_Flow flow)
        {
            if (string.IsNullOrEmpty(flow.FlowName))
            {
                return;
            }

            if (this.GetByName(flow.FlowName) != null)
            {
                return;
            }

            flow.Parent = this;
            flow.IsFlowChangeEventActive = true;
            this.mList.Add(flow);
        }

        /// <summary>
        /// 初始化应用工程下默认存在的上下文相关信息，之后设置状态为open
        /// </summary>
        /// <returns>返回子节点对象列表</returns>
        public List<CData_Flow> Open()
        {
            // Only while the container is closed: seeds two fixed flows for two specific
            // application names, then marks the container open, so later calls just return the
            // list. The seeded flows keep change events off and raise no FlowCountChanged.
            if (this.mOptionState == EOptionState.ostClose)
            {
                CData_Flow cla;
                if (this.mParent.AppName == "OCRM")
                {
                    cla = new CData_Flow(this, "ocrmflow1", "admin", "admin,", ETCCType.Flow);
                    this.mList.Add(cla);
                    cla = new CData_Flow(this, "ocrmflow2", "admin", "admin,", ETCCType.Flow);
                    this.mList.Add(cla);
                }
                else if (this.mParent.AppName == "ECIF")
                {
                    cla = new CData_Flow(this, "ecifflow1", "admin", "admin,", ETCCType.Flow);
                    this.mList.Add(cla);
                    cla = new CData_Flow(this, "ecifflow2", "admin", "admin,", ETCCType.Flow);
                    this.mList.Add(cla);
                }
                this.mOptionState = EOptionState.ostOpen;
            }
            return this.mList;
        }


        #endregion

        #region 构造函数
        /// <summary>
        /// The container starts open, so Open seeds nothing unless the state is closed at the time
        /// it is called.
        /// </summary>
        public CDataContainer_Flow(CData_App parent)
        {
            this.mParent = parent;
            this.mList = new List<CData_Flow>();
            this.mOptionState = EOptionState.ostOpen;
        }
        #endregion
    }
}
