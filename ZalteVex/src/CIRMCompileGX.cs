/*
 * Computes, for every job node in a module's job tree, the comma-terminated list of NodeIDs that
 * run just before it, and stores it in GXLean, which CIRMCalcPos reads as dependencies. Composite
 * nodes are serial or parallel: in a serial parent a node depends on its previous sibling, and in
 * a parallel parent on whatever precedes the parent. A composite predecessor contributes its last
 * child when serial and all its children when parallel, recursing down to job nodes. In the tree
 * [A, parallel(B, C), D], B and C get A's id, D gets B's and C's ids, and A gets an empty string.
 */
using System;
using System.Collections.Generic;
using FensaNia;
using System.Windows;

namespace ZalteVex
{
    [Serializable]
    class CIRMCompileGX
    {
        CData_Modul mModul;
        String mLeanString;
        /// <summary>
        /// Takes the tail child of a serial composite; if that child is a composite that yields
        /// nothing, it falls back to the child's previous siblings. Returns 1 once any id was
        /// appended, otherwise 0.
        /// </summary>
        private int gx_GetFromSNode(CTreeListNode<CData_Job> jobtreenode)
        {
            CTreeListNode<CData_Job> szJobNode;
            szJobNode = mModul.DataContainer_Job.TailChildNode(jobtreenode);
            if (szJobNode == null)
                return (0);
            if (szJobNode.Data.NodeAttr == EJobNodeAttr.jnaJobNode)
            {
                mLeanString = mLeanString + szJobNode.Data.NodeID.ToString() + ",";
                return (1);
            }
            int rc;
            if (szJobNode.Data.RunAttr == EJobRunAttr.jraSerial)
            {
                rc = this.gx_GetFromSNode(szJobNode);
            }
            else
            {
                rc = this.gx_GetFromPNode(szJobNode);
            }
            if (rc == 0)
            {
                return (this.gx_GetFromPrev(szJobNode));
            }
            return (rc);
        }
        /// <summary>
        /// Appends ids from every child of a parallel composite and returns 1 if any child added
        /// something.
        /// </summary>
        private int gx_GetFromPNode(CTreeListNode<CData_Job> jobtreenode)
        {
            CTreeListNode<CData_Job> szJobNode;
            szJobNode = mModul.DataContainer_Job.FirstChildNode(jobtreenode);
            int szSvalue = 0;
            while (szJobNode != null)
            {
                int rc;
                if (szJobNode.Data.NodeAttr == EJobNodeAttr.jnaJobNode)
                {
                    mLeanString = mLeanString + szJobNode.Data.NodeID.ToString() + ",";
                    szSvalue = 1;
                }
                else
                {
                	 if (szJobNode.Data.RunAttr == EJobRunAttr.jraSerial)
                    {
                        rc = this.gx_GetFromSNode(szJobNode);
                    }
                    else
                    {
                        rc = this.gx_GetFromPNode(szJobNode);
                    }
                    if (rc > 0)
                        szSvalue = 1;
                }
                szJobNode = mModul.DataContainer_Job.NextNode(szJobNode);
            }
            return (szSvalue);
        }

        /// <summary>
        /// Looks at the previous sibling, skipping back over composites that contribute no id; 0
        /// means the sibling chain ran out.
        /// </summary>
        private int gx_GetFromPrev(CTreeListNode<CData_Job> jobtreenode)
        {
            CTreeListNode<CData_Job> szJobNode;
            szJobNode = mModul.DataContainer_Job.PrevNode(jobtreenode);
            if (szJobNode == null)
                return (0);
            if (szJobNode.Data.NodeAttr == EJobNodeAttr.jnaJobNode)
            {
                mLeanString = mLeanString + szJobNode.Data.NodeID.ToString() + ",";
                return (1);
            }
            int rc;
            if (szJobNode.Data.RunAttr == EJobRunAttr.jraSerial)
            {
                rc = this.gx_GetFromSNode(szJobNode);
            }
            else
            {
                rc = this.gx_GetFromPNode(szJobNode);
            }
            if (rc == 0)
            {
                return (this.gx_GetFromPrev(szJobNode));
            }
            return (rc);
        }
        /// <summary>
        /// In a serial parent, an empty previous-sibling search climbs to the parent; in a parallel
        /// parent the climb is immediate. Reaching the root leaves the string as it is.
        /// </summary>
        private void gx_GetNodeLeanInfo(CTreeListNode<CData_Job> jobtreenode)
        {
            CTreeListNode<CData_Job> szJobNode;
            szJobNode = mModul.DataContainer_Job.ParentNode(jobtreenode);
            if (szJobNode == null)
                return;
            if (szJobNode.Data.RunAttr == EJobRunAttr.jraSerial)
            {
                if (this.gx_GetFromPrev(jobtreenode) == 0)
                    this.gx_GetNodeLeanInfo(szJobNode);
            }
            else
            {
                this.gx_GetNodeLeanInfo(szJobNode);
            }
            return;
        }
        private void CompileAllNode(CTreeListNode<CData_Job> jobtreenode)
        {
            if (jobtreenode == null)
                return;
            if (jobtreenode.Data.NodeAttr == EJobNodeAttr.jnaJobNode)
            {
                // mLeanString is shared by the whole recursion, so it is reset before each job
                // node.
                this.mLeanString = "";
                this.gx_GetNodeLeanInfo(jobtreenode);
                jobtreenode.Data.GXLean = this.mLeanString;
                return;
            }
            List<CTreeListNode<CData_Job>> szJobNodes = mModul.DataContainer_Job.ChildNodes(jobtreenode);
            for (int i = 0; i < szJobNodes.Count; i++)
            {
                this.CompileAllNode(szJobNodes[i]);
            }
        }

        public void CompileGX(CData_Modul modul)
        {
            this.mModul = modul;
            var szJobTreeNode = mModul.DataContainer_Job.RootNode();
            this.CompileAllNode(szJobTreeNode);
        }
    }
}
