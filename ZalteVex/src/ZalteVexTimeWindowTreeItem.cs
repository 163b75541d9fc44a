/*
 * Wraps one time window row as a node of a flow tree and exposes display text for it. The
 * constructor records the parent, sets the depth from it, links the node into the parent's
 * children and builds its time bar, so nodes must be created parent first. The UI_ properties turn
 * the row into strings: whether it is the entry flow, its name and caller, progress with the
 * remaining time, a tooltip that compares expected and real times, and a status description.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FensaNia;

namespace ZalteVex
{
    /// <summary>
    /// 时间窗树项
    /// </summary>
    public class ZalteVexTimeWindowTreeItem
    {
        private string bussname;
        private string bussdesc;
        private DateTime? bussbegintime;

        private ZalteVexTimeWindowTreeItem parent;
        private List<ZalteVexTimeWindowTreeItem> children;

        private ZalteVexTimeWindowStruct data;

        /// <summary>
        /// Starts at -1, but the constructor always sets it: 0 for a root, or one more than the
        /// parent's depth.
        /// </summary>
        private int depth = -1;

        public ZalteVexTimeWindowStruct Data
        {
            get { return data; }
        }

        /// <summary>
        /// Falls back to Bussname when no description is set. The builder never gives child nodes a
        /// description, so they show the business name.
        /// </summary>
        public string Bussdesc
        {
            get
            {
                if (!string.IsNullOrEmpty(bussdesc))
                {
                    return bussdesc;
                }
                return bussname;
            }
            set { bussdesc = value; }
        }

        public string Bussname
        {
            get { return bussname; }
            set { bussname = value; }
        }

        public DateTime? Bussbegintime
        {
            set { bussbegintime = value; }
        }

        public List<ZalteVexTimeWindowTreeItem> Children
        {
            get { return children; }
        }

        public int Depth
        { get { return depth; } }

        /// <summary>
        /// 显示是否是主流程
        /// </summary>
        public string UI_IsMainFlow
        {
            get
            {
                // A node with no parent counts as the main flow and shows "是"; every other node
                // shows "否".
                if (this.parent == null)
                    return "是";
                return "否";
            }
        }

        /// <summary>
        /// 显示为：流程名 （入口流程/被调流程）
        /// </summary>
        public string UI_Name
        {
            get
            {
                // A root shows its business description and a child shows its flow name, each
                // followed by the label for an entry flow or a called flow.
                return string.Format("{0}（{1}）", Depth == 0 ? Bussdesc : Data.Flowname,
                    Depth == 0 ? "入口流程" : "被调流程");
            }
        }

        /// <summary>
        /// 上级流程名称
        /// </summary>
        public string UI_ParentName
        {
            get
            {
                if (parent != null)
                    return parent.data.Flowname;
                return "";
            }
        }

        /// <summary>
        /// 备注：（处理进度）
        /// </summary>
        public string UI_Proccess
        {
            get
            {
                // A running flow without both bars shows a zero percent and a hung-up flow shows
                // nothing; a running flow with both bars shows its computed progress below.
                if (this.data.EBussState == BBussFlowState.M_BUSSFLOW_STATE_RUNNING && !(this.data.IsDrawExpectBar && this.data.IsDrawRealBar))
                {
                    return "0.00%";
                }
                else if (this.data.EBussState == BBussFlowState.M_BUSSFLOW_STATE_HANGUP)
                {
                    return string.Empty;
                }

                // When both bars are drawn, Ygcusttime is positive, so the divisor is nonzero.
                // Example: 1800 of 3600 seconds gives 50.00%, with the remaining 1800 seconds
                // formatted by PubBase.base_GetStrDateTime. Once the elapsed time reaches or
                // passes the expected time, the remaining part is left out.
                if (this.data.IsDrawExpectBar && this.data.IsDrawRealBar)
                {
                    string result = string.Empty;
                    string remain = string.Empty;
                    double progress = (Convert.ToDouble(Data.Currcusttime) / Convert.ToDouble(Data.Ygcusttime));
                    result = progress.ToString("p2");

                    int last = Data.Ygcusttime - Data.Currcusttime;
                    if (last > 0)
                    {
                        remain = string.Format("  预计{0}后结束", PubBase.base_GetStrDateTime(last));
                    }

                    return string.Format("进度：{0}{1}", result, remain);
                }

                // Flows that are neither running nor hung up, and lack one of the bars, show
                // nothing.
                return string.Empty;
            }
        }

        public string UI_ToolTipDesc
        {
            get
            {
                if (Data.IsDrawExpectBar && Data.IsDrawRealBar)
                {
                    StringBuilder result = new StringBuilder();
                    result.AppendFormat("预估：{0:HH:mm:ss} - {1:HH:mm:ss}", Data.Ygbegintime.Value, Data.Ygendtime.Value);
                    result.AppendLine();
                    result.AppendFormat("实际：{0:HH:mm:ss} - {1:HH:mm:ss}", Data.Begintime.Value, Data.Endtime.Value);
                    // last is the elapsed minus the expected seconds. A positive value appends how
                    // much longer the run took, a negative value how much shorter (its sign is
                    // flipped before formatting), and zero says the two match.
                    int last = Data.Currcusttime - Data.Ygcusttime;
                    if (last > 0)
                    {
                        result.AppendLine();
                        result.AppendFormat("比预估耗时多：{0}", PubBase.base_GetStrDateTime(last));
                    }
                    else if (last < 0)
                    {
                        result.AppendLine();
                        result.AppendFormat("比预估耗时少：{0}", PubBase.base_GetStrDateTime(-last));
                    }
                    else
                    {
                        result.AppendLine();
                        result.AppendFormat("和预估耗时相同");
                    }

                    return result.ToString();
                }

                // Returns null, not an empty string, when either bar is missing.
                return null;
            }
        }

        /// <summary>
        /// 时间条
        /// </summary>
        public ZalteVexTimeBarViewModel TimeBar { get; private set; }

        public string Status
        {
            get { 
                // The text comes from the parsed EBussState, so an unparsable Bussflowstate throws
                // here too.
                return Extensions.GetDescription(Data.EBussState);
            }
        }

    
        public ZalteVexTimeWindowTreeItem(ZalteVexTimeWindowTreeItem _parent, ZalteVexTimeWindowStruct _data)
        {
            data = _data;
            parent = _parent;
            children = new List<ZalteVexTimeWindowTreeItem>();
            if (_parent != null)
            {
                depth = _parent.Depth + 1;
                // The node adds itself to the parent's Children here, so callers must not add it
                // again or it would appear twice.
                _parent.Children.Add(this);
            }
            else
            {
                depth = 0;
            }

            // The time bar is computed once, from the row's values at construction, and does not
            // follow later changes to the row's times.
            TimeBar = new ZalteVexTimeBarViewModel(data);
        }
    }
}
