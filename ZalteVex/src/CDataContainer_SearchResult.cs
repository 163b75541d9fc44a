/*
 * Collects search results, each tying a message and a line number to a CData_Modul. ListAdd is
 * raised after each addition and ListClear after clearing, so listeners can mirror the list. The
 * three-argument Add builds a result and passes it to the single-item Add, so both paths raise
 * ListAdd.
 */
using System;
using System.Collections.Generic;
using FensaNia;

namespace ZalteVex
{
    [Serializable]
    public class CDataContainer_SearchResult
    {
        private List<ZalteVex_SearchResult> mList;

        private void OnListClear(CDataContainer_SearchResult Container, EventArgs e)
        {
            if (ListClear != null)
            {
                // The container itself is passed as the sender.
                ListClear(Container, e);
            }
        }

        private void OnListAdd(ZalteVex_SearchResult ErrInfo, EventArgs e)
        {
            if (ListAdd != null)
            {
                // The added result, not the container, is passed as the sender to ListAdd
                // handlers.
                ListAdd(ErrInfo, e);
            }
        }

        public List<ZalteVex_SearchResult> List
        {
            get
            {
                return mList;
            }
        }


        /// <summary>
        /// 清空数据列表
        /// </summary>
        /// <param name="ErrInfo">数据列表容器</param>
        /// <param name="e">事件参数</param>
        public event EventHandler ListClear;

        /// <summary>
        /// 添加数据事件
        /// </summary>
        /// <param name="ErrInfo">Job错误信息</param>
        /// <param name="e">事件参数</param>
        public event EventHandler ListAdd;

        #region 容器操作服务
        /// <summary>
        /// 清空数据列表
        /// </summary>
        public void Clear()
        {
            // The list is emptied before the event fires, so handlers see an empty List.
            this.mList.Clear();
            this.OnListClear(this, EventArgs.Empty);
        }

        /// <summary>
        /// 向数据容器中添加数据
        /// </summary>
        /// <param name="block">数据节点</param>
        public void Add(ZalteVex_SearchResult info)
        {
            // There is no null or duplicate check here: the item is appended and then announced.
            this.mList.Add(info);
            this.OnListAdd(info, EventArgs.Empty);
        }

        public void Add(CData_Modul modul, int line, string msg)
        {
            ZalteVex_SearchResult info = new ZalteVex_SearchResult(modul, line, msg);
            this.Add(info);
        }
        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        public CDataContainer_SearchResult()
        {
            mList = new List<ZalteVex_SearchResult>();
        }
    }
}
