/*
 * Holds schedule records in insertion order and ignores a second Add of the same object. List
 * returns the live list, so changes made through it bypass that check.
 */
using System.Collections.Generic;
using CIRResources;

namespace ZalteVex
{
    /// <summary>
    /// 面板数据容器.
    /// </summary>
    public class CDataScheduleContainer
    {
        private List<CDataSchedule> mList;

        public List<CDataSchedule> List
        {
            get { return mList; }
        }

        /// <summary>
        /// 清空所有数据.
        /// </summary>
        public void Clear()
        {
            mList.Clear();
        }

        /// <summary>
        /// 加入一条面板数据.
        /// </summary>
        /// <param name="item">面板数据</param>
        public void Add(CDataSchedule item)
        {
            // Compares references, so two records parsed from the same text are separate objects
            // and both are added.
            if (mList.Exists(c => c == item))
                return;
            mList.Add(item);
        }

        public CDataScheduleContainer()
        {
            mList = new List<CDataSchedule>();
        }
    }
}
