/*
 * Records compile messages as FlowCompileInfo entries in the public mInfoList, and raises
 * AddCompileInfo with the same values for each message added. Clear empties the list without
 * raising any event.
 */
using System;
using System.Collections.Generic;
using CIRResources;

namespace ZalteVex
{
    [Serializable]
    public class CData_CompileInfo
    {
        #region 事件
        /// <summary>
        /// 增加编译信息
        /// </summary>
        public event EventHandler AddCompileInfo;

        public void Clear()
        {
            mInfoList.Clear();
        }

        /// <summary>
        /// 增加编译信息
        /// </summary>
        /// <param name="flowname">流程名</param>
        /// <param name="info">信息</param>
        /// <param name="delay">延时</param>
        public void Add(string flowname, string info, int delay = 0)
        {
            // Two separate objects carry the same flow name, message and delay: one is stored in
            // the list, the other goes to event handlers.
            EventAddCompileInfoArgs mEvent = new EventAddCompileInfoArgs();
            FlowCompileInfo mInfo = new FlowCompileInfo();
            mEvent.flowname = flowname;
            mEvent.delay = delay;
            mEvent.msg = info;
            mInfo.delay = delay;
            mInfo.flowname = flowname;
            mInfo.msg = info;
            mInfoList.Add(mInfo);
            // The entry is stored before handlers run, so they can already find it in mInfoList.
            if (this.AddCompileInfo != null)
            {
                this.AddCompileInfo(this, mEvent);
            }
        }

        /// <summary>
        /// 增加编译信息
        /// </summary>
        /// <param name="info">信息</param>
        /// <param name="delay">延时</param>
        public void Add(string info, int delay)
        {
            // Messages that are not tied to a flow are stored with an empty flow name.
            this.Add(string.Empty, info, delay);
        }

        #endregion
        public List<FlowCompileInfo> mInfoList = new List<FlowCompileInfo>();
    }

}
