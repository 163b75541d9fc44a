/*
 * Collects flat time window rows and builds them into trees of business flows for a timeline view.
 * Callers add rows with AddStruct and then call Build. Build widens the window to whole hours
 * around every known start and end, computes six axis labels, makes one root for each row whose
 * flow name equals its business name, and attaches under each node, recursively, every row whose
 * Lastflow is that node's flow. Roots is rebuilt on each Build, but the rows stay until Clear.
 */
using System;
using System.Collections.Generic;
using FensaNia;

namespace ZalteVex
{
    /// <summary>
    /// 业务时间窗对象
    /// </summary>
    public class ZalteVexTimeWindow
    {
        /// <summary>
        /// 图形时间窗开始日期
        /// </summary>
        private DateTime win_begin;

        /// <summary>
        /// 图形时间窗结束日期
        /// </summary>
        private DateTime win_end;

        /// <summary>
        /// 跟节点Tcc,也就是业务，是指当前时间窗集合中的所有业务
        /// </summary>
        private List<ZalteVexTimeWindowTreeItem> roots = new List<ZalteVexTimeWindowTreeItem>();

        /// <summary>
        /// 临时列表，用于保存Sql查询出来的内容，并构建树
        /// </summary>
        private List<ZalteVexTimeWindowStruct> tmplist = new List<ZalteVexTimeWindowStruct>();

        /// <summary>
        /// 流程时间坐标值
        /// </summary>
        public string TG_1 { get; private set; }
        public string TG_2 { get; private set; }
        public string TG_3 { get; private set; }
        public string TG_4 { get; private set; }
        public string TG_5 { get; private set; }
        public string TG_6 { get; private set; }
        
        /**************************************************************/
        #region Property      图形时间窗属性

        /// <summary>
        /// 业务根节点（询问业务）集合
        /// </summary>
        public List<ZalteVexTimeWindowTreeItem> Roots
        {
            get { return roots; }
        }

        /// <summary>
        /// 图形时间窗开始日期
        /// </summary>
        public DateTime Win_begin
        {
            get { return win_begin; }
        }

        /// <summary>
        /// 图形时间窗结束日期
        /// </summary>
        public DateTime Win_end
        {
            get { return win_end; }
        }
        
        /// <summary>
        /// 业务（询问）数量
        /// </summary>
        public int BussCount
        {
            get { return roots.Count; }
        }

        /// <summary>
        /// TccCount counts the collected rows, not tree nodes, so it does not depend on whether
        /// Build has run.
        /// </summary>
        public int TccCount
        {
            get { return tmplist.Count; }
        }

        /// <summary>
        /// False before the first Build, when both fields hold DateTime.MinValue. Also false after
        /// a Build over rows that carry no times, where the begin stays near DateTime.MaxValue and
        /// the end near DateTime.MinValue.
        /// </summary>
        public bool IsDrawWindow
        {
            get
            {
                return win_begin < win_end;
            }
        }

        private ZalteVexTimeWindowTreeItem mSelectedBuss;
        /// <summary>
        /// 当前选择的业务
        /// </summary>
        public ZalteVexTimeWindowTreeItem SelectedBuss
        {
            get { return mSelectedBuss; }
            set { mSelectedBuss = value; }
        }
        #endregion

        /***************************************************************/
        #region Public Function------------ 图形时间窗对象公共函数 ------------

        public void AddStruct(ZalteVexTimeWindowStruct _struct)
        {
            // Duplicates are found by reference: the same row object is kept once, but equal rows
            // in separate objects are both kept.
            if (!tmplist.Exists(c => c == _struct))
            {
                tmplist.Add(_struct);
            }
        }

        public void Build()
        {
            // Roots is cleared first so that repeated Build calls do not stack copies of the
            // trees. calcTimeWin must run before calcTimeGrid, which reads the bounds it sets.
            Roots.Clear();
            calcTimeWin();
            calcTimeGrid();

            // 找出业务节点(询问)
            List<ZalteVexTimeWindowStruct> buss = tmplist.FindAll(c => { return c.Flowname == c.Bussname; });

            // 为每个业务节点查找调用关系，进行递归绑定
            foreach (ZalteVexTimeWindowStruct ds in buss)
            {
                // Each root copies the business name, start time and description from its row.
                // Child nodes later copy only the name and start time, so their Bussdesc falls
                // back to the name.
                var node = new ZalteVexTimeWindowTreeItem(null, ds);
                node.Bussname = ds.Bussname;
                node.Bussbegintime = ds.Bussbegintime;
                node.Bussdesc = ds.Bussdesc;
                Roots.Add(node);
                // createSubItem attaches the descendants through the child constructor, which adds
                // each new node to its parent's Children.
                createSubItem(node);
            }
        }

        public void Clear()
        {
            Roots.Clear();
            tmplist.Clear();
        }

        #endregion
        /***************************************************************/
        #region Private Function------------ 图形时间窗对象私有函数 ------------

        /// <summary>
        /// 计算时间窗左右时间
        /// </summary>
        private void calcTimeWin()
        {
            // Starting at the extremes lets the first time seen replace them. Real and expected
            // times both count, and Endtime may be derived from the start plus the elapsed
            // seconds.
            win_begin = DateTime.MaxValue;
            win_end = DateTime.MinValue;
            foreach (ZalteVexTimeWindowStruct data in tmplist)
            {
                if (data.Begintime.HasValue)
                {
                    if (data.Begintime.Value < win_begin)
                    {
                        win_begin = data.Begintime.Value;
                    }
                }
                if (data.Ygbegintime.HasValue)
                {
                    if (data.Ygbegintime.Value < win_begin)
                    {
                        win_begin = data.Ygbegintime.Value;
                    }
                }
                if (data.Endtime.HasValue)
                {
                    if (win_end < data.Endtime.Value)
                    {
                        win_end = data.Endtime.Value;
                    }
                }
                if (data.Ygendtime.HasValue)
                {
                    if (win_end < data.Ygendtime.Value)
                    {
                        win_end = data.Ygendtime.Value;
                    }
                }

            }
            // Rounds the begin down to the hour and the end up to the next hour: rows spanning
            // 09:40 to 13:05 give a window of 09:00 to 14:00. An end that is already exactly on
            // the hour still gains a full hour, so 13:00 becomes 14:00.
            this.win_begin = this.win_begin.AddMinutes(-this.win_begin.Minute).AddSeconds(-this.win_begin.Second).AddMilliseconds(-win_begin.Millisecond);
            this.win_end = this.win_end.AddHours(+1).AddMinutes(-this.win_end.Minute).AddSeconds(-this.win_end.Second).AddMilliseconds(-win_end.Millisecond);

        }

        /// <summary>
        /// 计算坐标
        /// </summary>
        private void calcTimeGrid()
        {
            // The window is cut into six equal parts, and each label marks the end of one part. A
            // 09:00–15:00 window gives parts of 60 minutes and labels at 10:00, 11:00 and so on up
            // to 15:00, each prefixed with month and day.
            TimeSpan ts = win_end - win_begin;
            double every = ts.TotalMinutes / 6;
            var fmt = "MM/dd HH:mm";
            
            TG_1 = win_begin.AddMinutes(every).ToString(fmt);
            TG_2 = win_begin.AddMinutes(every * 2).ToString(fmt);
            TG_3 = win_begin.AddMinutes(every * 3).ToString(fmt);
            TG_4 = win_begin.AddMinutes(every * 4).ToString(fmt);
            TG_5 = win_begin.AddMinutes(every * 5).ToString(fmt);
            TG_6 = win_end.ToString(fmt);

        }

        /// <summary>
        /// 创建子树
        /// </summary>
        /// <param name="parent"></param>
        private void createSubItem(ZalteVexTimeWindowTreeItem parent)
        {
            // 判断 当前节点是否有下级调用
            var childs = tmplist.FindAll(c => c.Lastflow == parent.Data.Flowname);

            // Children are the rows whose Lastflow equals the parent's flow name, searched across
            // all rows regardless of business, so a flow called from several places appears under
            // each caller. Flow links must not lead back to an ancestor, because each level
            // searches all rows again.
            foreach (var data in childs)
            {
                // The constructor sets the depth and adds the node to parent.Children, so no
                // separate Add is needed here.
                var node = new ZalteVexTimeWindowTreeItem(parent, data);
                node.Bussname = data.Bussname;
                node.Bussbegintime = data.Bussbegintime;
                createSubItem(node);
            }
        }

        #endregion
    }
}
