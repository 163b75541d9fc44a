/*
 * Keeps operation-log records in a private list, where Add skips a record already present by ==,
 * and List hands out a copy sorted by OperTime, newest first.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZalteVex
{
    public class CDataOperateLogContainer
    {
        private List<CDataOperateLog> mList;

        public List<CDataOperateLog> List
        {
            get
            {
                // Each read builds a new list, so edits to it leave mList unchanged.
                return (from c in mList
                        orderby c.OperTime descending
                        select c).ToList<CDataOperateLog>();
            }
        }

        public void Clear()
        {
            mList.Clear();
        }

        public void Add(CDataOperateLog msg)
        {
            if (mList.Exists((CDataOperateLog c) => c == msg))
                return;
            mList.Add(msg);
        }

        public CDataOperateLogContainer()
        {
            mList = new List<CDataOperateLog>();
        }
    }
}
