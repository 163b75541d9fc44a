/*
 * Collects job log entries, skipping an object that is already held, and hands them out newest
 * first, sorting lazily on the first read of List.
 */
using System.Collections.Generic;
using System.Linq;
using CIRResources;

namespace ZalteVex
{
    /// <summary>
    /// 作业日志 容器.
    /// </summary>
    public class CDataJobLogContainer
    {
        private bool issorted;
        private List<CDataJobLog> mList;

        public List<CDataJobLog> List
        {
            get 
            {
                // Only Clear resets issorted and Add leaves it set, so entries added after the
                // first read are appended behind the sorted ones. Because the sort assigns a new
                // list, a reference taken before the sort is no longer the stored list.
                if (!issorted)
                {
                    issorted = true;
                    mList = mList.OrderByDescending(c => c.EndTime).ToList(); 
                }
                return mList; 
            }
        }

        public void Clear()
        {
            issorted = false;
            mList.Clear();
        }

        public void Add(CDataJobLog msg)
        {
            if (mList.Exists(c => c == msg))
                return;
            mList.Add(msg);
        }

        public CDataJobLogContainer()
        {
            mList = new List<CDataJobLog>();
        }
    }
}
