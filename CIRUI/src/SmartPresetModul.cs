/*
 * Holds one modul offered as a preset choice, together with a list of job nodes, a selection flag
 * and a display text that ends in 【推荐】 when IsSuitable is set.
 */
using System.Collections.Generic;
using ZalteVex;
using FensaNia;

namespace CIRUI
{
    public class SmartPresetModul
    {
        /// <summary>
        /// Modul.xml
        /// </summary>
        public CData_Modul Modul { get; set; }

        /// <summary>
        /// 与当前工序匹配的Job集合
        /// </summary>
        public List<CTreeListNode<CData_Job>> JobNodes { get; set; }
         
        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get
            {
                if (this.IsSuitable)
                {
                    // Description reads FlowName and ModulName, so Modul must be assigned before
                    // it is read; the suffix is added only when IsSuitable is true.
                    return string.Format("{0} \\ {1}【推荐】", this.Modul.FlowName, this.Modul.ModulName);
                }
                else
                {
                    return string.Format("{0} \\ {1}", this.Modul.FlowName, this.Modul.ModulName);

                }
            }
        }

        /// <summary>
        /// 是否是相匹配的数据
        /// </summary>
        public bool IsSuitable { get; internal set; }

        public SmartPresetModul()
        {
            // JobNodes starts as an empty list rather than null so callers can add to it directly;
            // Modul stays null until assigned.
            this.JobNodes = new List<CTreeListNode<CData_Job>>();
            this.IsSelected = false;
        }
    }
}
