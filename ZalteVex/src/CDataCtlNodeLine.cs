using System.Linq;
using CIRResources;

namespace ZalteVex
{
    /// <summary>
    /// 节点连线.
    /// </summary>
    public class CDataCtlNodeLine
    {
        /// <summary>
        /// Only two points are stored, not node numbers, so which nodes a line joins is not
        /// recorded here.
        /// </summary>
        private CPoint from;
        private CPoint to;
        /// <summary>
        /// 起始坐标.
        /// </summary>
        public CPoint From { get { return from; } set { from = value; } }
        /// <summary>
        /// 结束坐标.
        /// </summary>
        public CPoint To { get { return to; } set { to = value; } }
        /// <summary>
        /// 用于CTL端更新ZTE显示.
        /// </summary>
        public int RN { get; set; }
    }
}
