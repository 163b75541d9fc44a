/*
 * Keeps the nodes and connecting lines of one layout in two lists created by the constructor.
 * Adding an object that is already held does nothing. Nodes and Lines return the live lists, so
 * callers can change them directly and bypass that check.
 */
using System.Collections.Generic;
using CIRResources;

namespace ZalteVex
{
    /// <summary>
    /// 节点容器.
    /// </summary>
    public class CDataCtlNodeTopContainer
    {
        private List<CDataCtlNodeLine> mLines;
        private List<CDataCtlNodeTop> mNodes;
        /// <summary>
        /// 连线集合.
        /// </summary>
        public List<CDataCtlNodeLine> Lines { get { return mLines; } }
        /// <summary>
        /// 节点集合.
        /// </summary>
        public List<CDataCtlNodeTop> Nodes { get { return mNodes; } }
        /// <summary>
        /// 节点数量.
        /// </summary>
        public int NodeCount { get { return mNodes.Count; } }
        /// <summary>
        /// 清空所有节点和连线.
        /// </summary>
        public void Clear()
        {
            // Clears in place, so a caller still holding the Nodes or Lines list also sees it
            // empty.
            mNodes.Clear();
            mLines.Clear();
        }
        /// <summary>
        /// 加入连线.
        /// </summary>
        /// <param name="line">线</param>
        public void AddLine(CDataCtlNodeLine line)
        {
            // Neither element class overrides ==, so this compares references: a separate line
            // object with the same endpoints is still added.
            if (mLines.Exists(c => c == line))
                return;
            mLines.Add(line);
        }
        /// <summary>
        /// 加入节点.
        /// </summary>
        /// <param name="node">节点</param>
        public void AddNode(CDataCtlNodeTop node)
        {
            if (mNodes.Exists(c => c == node))
                return;
            mNodes.Add(node);
        }

        public CDataCtlNodeTopContainer()
        {
            mNodes = new List<CDataCtlNodeTop>();
            mLines = new List<CDataCtlNodeLine>();
        }

    }
}
