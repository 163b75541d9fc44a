/*
 * Lays out a graph of nodes on a grid, where x is a column index and y a row coordinate stepped by
 * 2. Each CDrawNodeInfo carries in leangx a comma-terminated list of the ids it depends on.
 * ctl_AnlyNodeToColRow builds DrawDubList, a list of columns: a node goes into the first column
 * whose preceding column holds all of its dependencies, and nodes nothing consumes are carried
 * forward as line entries (vbz 0). ctl_CalcPos then assigns y block by block, centering each block
 * on the rows it depends on and shifting rows to avoid overlap. CalcPos feeds it module jobs and
 * writes Offset; CalcCtlNodePos feeds it control nodes and writes Pos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FensaNia;
using CIRResources;
namespace ZalteVex
{
    [Serializable]
    public class CIRMCalcPos
    {
        #region 属性变量
        /// <summary>
        /// Input nodes for one layout run, rebuilt by CalcPos or GenPosCalcNodeList; the first
        /// entry becomes column 0, and dbz 2 marks an entry as placed so later columns skip it.
        /// </summary>
        List<CDrawNodeInfo> CurrPosCalcNodeList = new List<CDrawNodeInfo>();
        /// <summary>
        /// Columns of the layout in order: column k holds the copies placed at x = k, top to
        /// bottom. Both entry points clear it first, and the copy-back methods empty it again.
        /// </summary>
        Dublist<Dublist<CDrawNodeInfo>> DrawDubList = new Dublist<Dublist<CDrawNodeInfo>>();
        #endregion
        public CIRMCalcPos()
        {
        }

        /// <summary>
        /// Seeds the vertical layout by fixing the column-0 row at y 0; returns 1 when there is no
        /// column or the first column is empty, which stops ctl_CalcPos.
        /// </summary>
        private int ctl_CalcPos_Init()
        {
            DubListNode<Dublist<CDrawNodeInfo>> pstColNode, pstRowNode;
            pstColNode = this.DrawDubList.head;
            if (pstColNode == null)
                return (1);
            DubListNode<CDrawNodeInfo> pstFirstRowNode = pstColNode.data.head;
            if (pstFirstRowNode == null)
                return (1);
            pstFirstRowNode.data.y = 0;

            return (0);

        }
        /// <summary>
        /// Shifts the given row and every row after it in the same column down by n; a null start
        /// row does nothing.
        /// </summary>
        private void ctl_MoveDown(DubListNode<CDrawNodeInfo> pDrawListNode, int n)
        {
            for (DubListNode<CDrawNodeInfo> pstRowNode = pDrawListNode; pstRowNode != null; pstRowNode = pstRowNode.next)
            {
                pstRowNode.data.y = pstRowNode.data.y + n;
            }
        }
        /// <summary>
        /// Moves rows of an earlier column so that each block in the later column is centered on
        /// the earlier rows it links to. A block is the run of consecutive rows, starting at
        /// pCurrColBeginNode, that share one leangx. The matching run in the earlier column goes
        /// from pPrevColBeginNode down to the row whose jobid is the last id in that leangx.
        /// </summary>
        private int ctl_MoveOneBlock(DubListNode<CDrawNodeInfo> pPrevColBeginNode, DubListNode<CDrawNodeInfo> pCurrColBeginNode)
        {
            DubListNode<CDrawNodeInfo> pstRowNode, pstStartRow, pstEndRow;
            CDrawNodeInfo pstnode1, pstnode2;
            String phstrdbz, strleangx, strdbz;
            int ndbz, i, nNode;
            int ncurrstart, ncurrend, ncurrdkd, nprevstart, nprevend, nprevdkd, nmove;


            pstnode1 = pCurrColBeginNode.data;
            strleangx = pstnode1.leangx;
            phstrdbz = strleangx;
            ndbz = PubBase.base_CountOfStr(phstrdbz, ",");
            // nNode is the last id in the block's leangx: "4,7," has two commas, so index 2 picks
            // 7.
            nNode = int.Parse(PubBase.base_GetValue(phstrdbz, ',', ndbz));
            pstEndRow = pCurrColBeginNode;
            for (pstRowNode = pCurrColBeginNode.next; pstRowNode != null; pstRowNode = pstRowNode.next)
            {
                pstnode1 = pstRowNode.data;
                strdbz = pstnode1.leangx;
                if (strdbz == phstrdbz)
                    pstEndRow = pstRowNode;
                else
                    break;
            }
            pstnode1 = pCurrColBeginNode.data;
            // Block height at two units per row: rows at y 10 and 12 give 4.
            ncurrend = pstEndRow.data.y - pstnode1.y + 2;

            ncurrstart = pstnode1.y;
            pstStartRow = pPrevColBeginNode;
            for (pstRowNode = pPrevColBeginNode.next; pstRowNode != null; pstRowNode = pstRowNode.next)
            {
                pstnode1 = pstRowNode.data;
                if (pstnode1.jobid == nNode)
                {
                    pstStartRow = pstRowNode;
                    break;
                }
            }
            pstnode1 = pPrevColBeginNode.data;
            // Same height measure for the earlier run. The search started at the row after
            // pPrevColBeginNode, so when that first row is itself nNode the run is one row with
            // height 2.
            nprevdkd = pstStartRow.data.y - pstnode1.y + 2;

            nprevstart = pstnode1.y;
            // Shift that puts both centers on one line. With the block at y 10 and 12 (height 4,
            // start 10) and the earlier run at y 0, 2, 4 (height 6, start 0), nmove = (4 - 6) / 2
            // + 10 - 0 = 9, which moves the run to 9, 11, 13, centered at 11 like the block.
            nmove = (ncurrend - nprevdkd) / 2 + ncurrstart - nprevstart;


            pstRowNode = pPrevColBeginNode;
            // Moves every row from pPrevColBeginNode through the row with jobid nNode; reaching
            // that row is the loop's only exit.
            for (; ; )
            {
                pstnode1 = pstRowNode.data;
                pstnode1.y = pstnode1.y + nmove;
                if (pstnode1.jobid == nNode)
                {
                    break;
                }



                pstRowNode = pstRowNode.next;

            }

            // Stops at the end of the later column; any earlier-column rows below the last run
            // stay where they are. Otherwise it recurses, pairing the row after the earlier run
            // with the row after the block.
            if (pstEndRow.next == null)
            {
                return 0;
            }

            this.ctl_MoveOneBlock(pstStartRow.next, pstEndRow.next);

            return (0);
        }
        /// <summary>
        /// Walks from the given column back toward column 0, re-centering each earlier column on
        /// its successor from the top. ctl_GenNewPos calls it after shifting rows, so that earlier
        /// columns follow the moved rows.
        /// </summary>
        private int ctl_MoveAllFromPrevCol(DubListNode<Dublist<CDrawNodeInfo>> pstColNode)
        {
            Dublist<CDrawNodeInfo> currcol, prevcol;

            DubListNode<Dublist<CDrawNodeInfo>> pPrevColNode;
            pPrevColNode = pstColNode.prev;
            if (pPrevColNode == null)
                return (0);

            currcol = pstColNode.data;
            prevcol = pPrevColNode.data;

            this.ctl_MoveOneBlock(prevcol.head, currcol.head);

            this.ctl_MoveAllFromPrevCol(pPrevColNode);
            return 0;
        }
        //计算当前节点y值
        private int ctl_GenNewPos(DubListNode<Dublist<CDrawNodeInfo>> pstPrecColNode, CNodeBlockInfo pCurrBlock, CNodeBlockInfo pGLBlock)
        {
            DubListNode<CDrawNodeInfo> pstRowNode;
            CDrawNodeInfo pstnode1;
            int ncurrstart, ncurrend, ncurrdkd, nprevstart, nprevend, nprevdkd, nmove, nrowmove;
            int nprev, nnext;
            nrowmove = 0;

            // ncurrstart and ncurrend first hold the y span of the linked rows (the GL block) in
            // the previous column, and ncurrdkd holds its height at two units per row.
            ncurrstart = pGLBlock.pBeginNode.data.y;
            ncurrend = pGLBlock.pEndNode.data.y;
            ncurrdkd = ncurrend - ncurrstart + 2;


            // Centers the current block on that span. GL rows at y 4 and 6 give height 4; a
            // three-row block has xdkd 6, so nmove is 1, and the block runs from 3 to 3 + 6 - 2 =
            // 7, i.e. rows 3, 5, 7 around the center 5.
            nmove = (pCurrBlock.xdkd - ncurrdkd) / 2;//block 高
            ncurrstart = ncurrstart - nmove;//block 开始坐标
            ncurrend = ncurrstart + pCurrBlock.xdkd - 2;//block 结束坐标

            // If the block would start at or above the last row of the preceding block in this
            // column (prevpos), it is pushed to start at prevpos + 2. The GL rows and everything
            // below them in the previous column move down by the same amount, so the two stay
            // centered. With prevpos 5 and start 3 the shift is 4, and the block covers 7 to 11.
            if (ncurrstart <= pCurrBlock.prevpos)
            {
                nprevdkd = pCurrBlock.prevpos - ncurrstart + 2;
                ncurrstart = ncurrstart + nprevdkd;
                ncurrend = ncurrend + nprevdkd;
                pGLBlock.nextpos = pGLBlock.nextpos + nprevdkd;
                ctl_MoveDown(pGLBlock.pBeginNode, nprevdkd);
                nrowmove = 1;

            }
            // If the block now reaches the row that follows the GL block in the previous column,
            // that row and all rows below it move down so that the next row lands at ncurrend + 2.
            if (pGLBlock.nextpos <= ncurrend)
            {
                nprevdkd = ncurrend - pGLBlock.nextpos + 2;
                this.ctl_MoveDown(pGLBlock.pEndNode.next, nprevdkd);
                pCurrBlock.nextpos = ncurrend + 2;
                nrowmove = 1;
            }
            else
            {
                pCurrBlock.nextpos = pGLBlock.nextpos;
            }
            DubListNode<CDrawNodeInfo> szBeginNode = pCurrBlock.pBeginNode;
            CDrawNodeInfo szEndNodeInfo = pCurrBlock.pEndNode.data;

            // Writes y in steps of 2 from the block's first row, stopping at the row whose jobid
            // equals the end row's.
            for (pstRowNode = szBeginNode; pstRowNode != null; pstRowNode = pstRowNode.next)
            {
                pstnode1 = pstRowNode.data;
                pstnode1.y = ncurrstart;
                ncurrstart = ncurrstart + 2;
                if (pstnode1.jobid == szEndNodeInfo.jobid)
                    break;
            }
            // Any shift in the previous column means the columns before it must be re-centered as
            // well.
            if (nrowmove == 1)
                this.ctl_MoveAllFromPrevCol(pstPrecColNode);
            return (0);
        }
        //计算当前节点与起点节点坐标位置
        private int ctl_GetCurrAndGl_Block(int lCurrNodePrevPos, DubListNode<Dublist<CDrawNodeInfo>> pCurrColNode, DubListNode<CDrawNodeInfo> pCurrNode, CNodeBlockInfo pCurrBlock, CNodeBlockInfo pGLBlock)
        {
            DubListNode<CDrawNodeInfo> pstRowNode;
            CDrawNodeInfo pstnode1 = null;
            string szLeanString, szList;
            String phstrdbz;
            int nrc, i, brc, nEndID;
            if (pCurrNode == null)
                return (1);
            szLeanString = pCurrNode.data.leangx;
            pstRowNode = pCurrColNode.data.head;
            brc = 0;
            pCurrBlock.xdkd = 0;
            // The current block is the first run of consecutive rows, counted from the column
            // head, whose leangx equals pCurrNode's; xdkd grows by 2 per row.
            for (; pstRowNode != null; pstRowNode = pstRowNode.next)
            {
                pstnode1 = pstRowNode.data;
                if (pstnode1.leangx == szLeanString && brc == 0)
                {
                    brc = 1;
                    pCurrBlock.pBeginNode = pstRowNode;
                    pCurrBlock.pEndNode = pstRowNode;
                    pCurrBlock.xdkd = pCurrBlock.xdkd + 2;
                }
                else if (pstnode1.leangx == szLeanString && brc == 1)
                {
                    pCurrBlock.pEndNode = pstRowNode;
                    pCurrBlock.xdkd = pCurrBlock.xdkd + 2;
                }
                else if (pstnode1.leangx != szLeanString && brc == 1)
                {
                    break;
                }
            }
            // prevpos is the lowest y already used above this block in the column, supplied by
            // ctl_Calc_NewCol (-100000 for a column's first block).
            pCurrBlock.prevpos = lCurrNodePrevPos;
            //pGLBlock
            Dublist<CDrawNodeInfo> gldublist = pCurrColNode.prev.data;
            // The GL block runs from the previous-column row whose jobid is the first id in leangx
            // down to the row with the last id; rows in between count toward xdkd even when they
            // are not listed. For "4,7," over rows 4, 5, 7, xdkd is 6. This relies on the listed
            // ids appearing in that column in the same order.
            nrc = PubBase.base_CountOfStr(szLeanString, ",");
            i = int.Parse(PubBase.base_GetValue(szLeanString, ',', 1));
            nEndID = int.Parse(PubBase.base_GetValue(szLeanString, ',', nrc));
            pstRowNode = gldublist.head;
            brc = 0;
            pGLBlock.xdkd = 0;
            for (; pstRowNode != null; pstRowNode = pstRowNode.next)
            {
                pstnode1 = pstRowNode.data;
                if (pstnode1.jobid == i)
                {
                    brc = 1;
                    pGLBlock.xdkd = pGLBlock.xdkd + 2;
                    pGLBlock.pBeginNode = pstRowNode;
                }
                else if (brc == 1)
                {
                    pGLBlock.xdkd = pGLBlock.xdkd + 2;
                }
                if (pstnode1.jobid == nEndID)
                {
                    pGLBlock.pEndNode = pstRowNode;
                    break;
                }
            }
            // The neighbouring y values bound the GL block; -100000 and 100000 stand for no row
            // above or below and act as open ends in ctl_GenNewPos's overlap tests.
            pstRowNode = pGLBlock.pBeginNode.prev;
            if (pstRowNode == null)
            {
                pGLBlock.prevpos = -100000;
            }
            else
            {
                pGLBlock.prevpos = pstRowNode.data.y;
            }
            pstRowNode = pGLBlock.pEndNode.next;
            if (pstRowNode == null)
            {
                pGLBlock.nextpos = 100000;
            }
            else
            {
                pGLBlock.nextpos = pstRowNode.data.y;
            }
            return (0);
        }
        /*
        ===================================================
        当前节点开始，寻找横向连续的节点(block)
        算出当前列的位置
        挪动下一列的节点(block)
        ===================================================
        */
        private int ctl_Calc_NewCol(int lCurrNodePrevPos, DubListNode<Dublist<CDrawNodeInfo>> pCurrColNode, DubListNode<CDrawNodeInfo> pBeginNode)
        {
            DubListNode<CDrawNodeInfo> pNextRowNode;
            CDrawNodeInfo pstnode1;
            CNodeBlockInfo pCurrBlock = new CNodeBlockInfo();
            CNodeBlockInfo pGLBlock = new CNodeBlockInfo();
            int y;

            if (pCurrColNode == null)
                return 0;

            // The block lookup must come first, because ctl_GenNewPos reads the spans and
            // neighbour positions it stores in the two CNodeBlockInfo objects.
            this.ctl_GetCurrAndGl_Block(lCurrNodePrevPos, pCurrColNode, pBeginNode, pCurrBlock, pGLBlock);
            this.ctl_GenNewPos(pCurrColNode.prev, pCurrBlock, pGLBlock);
            // The next block in this column must start below both this block and its GL block, so
            // the larger end y becomes that block's prevpos.
            if (pCurrBlock.pEndNode.data.y < pGLBlock.pEndNode.data.y)
                y = pGLBlock.pEndNode.data.y;
            else
                y = pCurrBlock.pEndNode.data.y;
            // Recurses block by block through the column, then into the next column with -100000;
            // the recursion depth grows with the total number of blocks.
            if (pCurrBlock.pEndNode.next != null)
            {
                this.ctl_Calc_NewCol(y, pCurrColNode, pCurrBlock.pEndNode.next);
            }
            else
            {
                if (pCurrColNode.next == null)
                {
                    return 0;
                }
                this.ctl_Calc_NewCol(-100000, pCurrColNode.next, pCurrColNode.next.data.head);
            }
            return 0;
        }
        /// <summary>
        /// Returns 1 when there is nothing to seed, and 0 for a single column, since column 0 needs
        /// only y 0; otherwise the layout starts at the head of column 1.
        /// </summary>
        private int ctl_CalcPos()
        {
            int nC, i;
            int lCurrNodePrevPos;
            DubListNode<CDrawNodeInfo> pstRowNode, pstPreRowNode;
            DubListNode<Dublist<CDrawNodeInfo>> pstColNode;
            CDrawNodeInfo pstnode1;
            if (this.ctl_CalcPos_Init() != 0)
                return (1);
            if (this.DrawDubList.head.next == null)
                return (0);
            return (this.ctl_Calc_NewCol(-100000, this.DrawDubList.head.next, this.DrawDubList.head.next.data.head));
        }
        /*
        如果所有线性依赖的节点放入了
        如果依赖的线路上只要有一个节点没放入，那么该节点都不能放入
        */
        //计算每个节点的列下标
        private int ctl_AnlyNodeToColRow(int colnum)
        {
            DubListNode<CDrawNodeInfo> pstRowNode1, pstRowNode2, pstRowNode3, pstRowNode4;
            CDrawNodeInfo pstnode, pstnode1;
            // Each new column is built against the last column of DrawDubList, which holds real
            // nodes plus line entries that carry earlier nodes forward.
            Dublist<CDrawNodeInfo> pstPosListCurNode = this.DrawDubList.tail.data;
            Dublist<CDrawNodeInfo> pdubNodeList = new Dublist<CDrawNodeInfo>();
            int nodeid1, nodeid2, nc, nc1, i, w, j, found;
            string szNodeid1, szNode2;

            foreach (CDrawNodeInfo szNode in this.CurrPosCalcNodeList)
            {
                if (szNode.dbz != 2)
                {
                    // nc is the number of ids in leangx, counted by commas since each id ends with
                    // one. An empty leangx gives nc 0, which equals i at 0, so such a node is
                    // ready at once.
                    nc = PubBase.base_CountOfStr(szNode.leangx, ",");
                    i = 0;
                    for (int id = 0; id <= nc - 1; id++)
                    {
                        nodeid1 = int.Parse(PubBase.base_GetValue(szNode.leangx, ',', (id + 1)));
                        pstRowNode1 = pstPosListCurNode.head;
                        for (; pstRowNode1 != null; pstRowNode1 = pstRowNode1.next)
                        {
                            nodeid2 = pstRowNode1.data.jobid;
                            if (nodeid1 == nodeid2)
                            {
                                i = i + 1;
                                break;
                            }
                        }
                    }
                    // Ready means every listed id was found among the jobid values of the last
                    // column. The node is then marked done in the input list, and a copy with vbz
                    // 1 and x colnum goes into the new column, in input-list order.
                    if (nc == i)
                    {
                        szNode.dbz = 2;
                        pstnode = szNode.copy();
                        pstnode.vbz = 1;
                        pstnode.x = colnum;
                        pdubNodeList.AddTail(pstnode);
                    }
                }
            }
            // When no node became ready, the recursion ends with 0 even if some input nodes are
            // still undone.
            if (pdubNodeList.count == 0)
            {
                pdubNodeList.Clear();
                return (0);
            }
            // Every last-column row that no new node lists (a zero from base_StrStrings counts as
            // listed) is carried forward as a line entry with vbz 0 and leangx set to its own id
            // alone, so nodes depending on it can still find it in later columns.
            pstRowNode1 = pstPosListCurNode.head;
            for (; pstRowNode1 != null; pstRowNode1 = pstRowNode1.next)
            {
                szNode2 = pstRowNode1.data.jobid.ToString();
                pstRowNode2 = pdubNodeList.head;
                w = 0;
                for (; pstRowNode2 != null; pstRowNode2 = pstRowNode2.next)
                {
                    if (PubBase.base_StrStrings(pstRowNode2.data.leangx, szNode2) == 0)
                    {
                        w = 1;
                        break;
                    }
                }
                if (w == 0)
                {
                    // A carried row that heads the last column goes to the top of the new column.
                    // Otherwise it goes right after the lowest new entry that lists the row above
                    // it, which keeps the row order of the last column.
                    pstRowNode3 = pstRowNode1.prev;
                    if (pstRowNode3 == null)
                    {
                        pstnode = pstRowNode1.data.copy();
                        pstnode.vbz = (0);
                        pstnode.leangx = pstnode.jobid.ToString() + ",";
                        pstnode.x = colnum;
                        pdubNodeList.AddHead(pstnode);
                    }
                    else
                    {
                        szNodeid1 = pstRowNode3.data.jobid.ToString();
                        pstRowNode2 = pdubNodeList.tail;
                        j = 0;
                        for (; pstRowNode2 != null; pstRowNode2 = pstRowNode2.prev)
                        {
                            if (PubBase.base_StrStrings(pstRowNode2.data.leangx, szNodeid1) == 0)
                            {
                                pstnode = pstRowNode1.data.copy();
                                pstnode.vbz = (0);
                                pstnode.leangx = pstnode.jobid.ToString() + ",";
                                pdubNodeList.InsertAfter(pstRowNode2, pstnode);
                                j = 1;
                                break;
                            }
                        }
                        // With no such entry the layout gives up with 1, and ctl_GetNodeDrawInfo
                        // passes that on.
                        if (j == 0)
                        {
                            return (1);
                        }
                    }
                }
            }
            // The column is appended before recursing, so the next call builds against it.
            this.DrawDubList.AddTail(pdubNodeList);
            return (this.ctl_AnlyNodeToColRow(colnum + 1));
        }
        private int ctl_GetNodeDrawInfo()
        {
            Dublist<CDrawNodeInfo> pdubNodeList = new Dublist<CDrawNodeInfo>();
            CDrawNodeInfo pstnode;
            // The first entry of CurrPosCalcNodeList alone forms column 0 and is marked done so
            // later columns skip it; the caller's list order therefore decides the root.
            pstnode = this.CurrPosCalcNodeList[0].copy();
            pstnode.vbz = (1);
            pstnode.x = 0;
            this.CurrPosCalcNodeList[0].dbz = (2);
            pdubNodeList.AddTail(pstnode);
            this.DrawDubList.AddTail(pdubNodeList);
            if (this.ctl_AnlyNodeToColRow(1) != 0)
                return (1);
            return (this.ctl_CalcPos());
        }

        /// <summary>
        /// Writes each real node's column and row to the module job with the same NodeID, then
        /// empties the columns. Line entries (vbz 0) are skipped, so each job receives the position
        /// of its one placed copy.
        /// </summary>
        private void CopyPosInfo(CData_Modul modul)
        {
            DubListNode<CDrawNodeInfo> pstRowNode;
            CDrawNodeInfo pstnode;
            Dublist<CDrawNodeInfo> pDrawDubList;
            DubListNode<Dublist<CDrawNodeInfo>> pstColNode = this.DrawDubList.head;
            CPoint pt = new CPoint();
            for (; pstColNode != null; pstColNode = pstColNode.next)
            {
                pDrawDubList = pstColNode.data;
                for (pstRowNode = pDrawDubList.head; pstRowNode != null; pstRowNode = pstRowNode.next)
                {
                    pstnode = pstRowNode.data;
                    if (pstnode.vbz != 0)//0-线 1-节点
                    {
                        CData_Job szJob = modul.DataContainer_Job.GetByID(pstnode.jobid);

                        pt.x = pstnode.x;
                        pt.y = pstnode.y;
                        szJob.Offset = pt;
                    }
                }
                pDrawDubList.Clear();
            }
            this.DrawDubList.Clear();
        }

        /// <summary>
        /// Entry point for a module: every job with NodeAttr jnaJobNode becomes an input node whose
        /// dependencies are its GXLean string, which CIRMCompileGX.CompileGX fills in.
        /// </summary>
        public void CalcPos(CData_Modul modul)
        {

            this.CurrPosCalcNodeList.Clear();
            this.DrawDubList.Clear();

            CDrawNodeInfo pstnode;
            foreach (CData_Job szJob in modul.DataContainer_Job.AllNodes())
            {
                if (szJob.NodeAttr == EJobNodeAttr.jnaJobNode)
                {
                    pstnode = new CDrawNodeInfo();
                    pstnode.jobid = szJob.NodeID;
                    pstnode.leangx = szJob.GXLean;
                    CurrPosCalcNodeList.Add(pstnode);
                }
            }
            // A module without job nodes leaves all offsets unchanged.
            if (CurrPosCalcNodeList.Count <= 0)
                return;

            this.ctl_GetNodeDrawInfo();
            this.CopyPosInfo(modul);
        }
        #region 控制节点处理
        /// <summary>
        /// Numbers the control nodes through MapNo. The first cntEM node gets 1; then each
        /// cntServer, in list order, is followed by the nodes whose LastCtlNode is that server and,
        /// after each of those, by the nodes whose LastCtlNode is that node. With one EM, server A
        /// whose agent a1 has child c1, and server B, the numbers are EM 1, A 2, a1 3, c1 4, B 5.
        /// Nodes reached by none of these paths keep their previous MapNo.
        /// </summary>
        private void GenCtlNodeNo(List<CData_CtlNode> mlist)
        {
            int nodeno = 1;
            for (int i = 0; i < mlist.Count; i++)
            {
                if (mlist[i].CtlNodeType == ECtlNodeType.cntEM)
                {
                    mlist[i].MapNo = nodeno++;
                    break;
                }
            }
            for (int i = 0; i < mlist.Count; i++)
            {
                if (mlist[i].CtlNodeType == ECtlNodeType.cntServer)
                {
                    mlist[i].MapNo = nodeno++;
                    for (int j = 0; j < mlist.Count; j++)
                    {
                        if (mlist[i] == mlist[j].LastCtlNode)
                        {
                            mlist[j].MapNo = nodeno++;
                            for (int k = 0; k < mlist.Count; k++)
                            {
                                if (mlist[j] == mlist[k].LastCtlNode)
                                {
                                    mlist[k].MapNo = nodeno++;
                                }
                            }
                        }
                    }
                }
            }


        }
        /// <summary>
        /// Builds the layout input from the MapNo values. The first cntEM node has no dependencies;
        /// servers, then master agents, then slave agents are added with leangx set to their
        /// LastCtlNode's MapNo. Because IsInCalcList only sees the nodes added so far, a node is
        /// left out when its parent is absent or is added only later.
        /// </summary>
        private void GenPosCalcNodeList(List<CData_CtlNode> mlist)
        {
            CDrawNodeInfo szNode;
            List<CDrawNodeInfo> mlist1;
            foreach (CData_CtlNode szNode2 in mlist)
            {
                if (szNode2.CtlNodeType == ECtlNodeType.cntEM)
                {
                    szNode = new CDrawNodeInfo();
                    szNode.jobid = szNode2.MapNo;
                    szNode.leangx = "";
                    this.CurrPosCalcNodeList.Add(szNode);
                    break;
                }
            }
            foreach (CData_CtlNode szNode2 in mlist)
            {
                if (szNode2.CtlNodeType == ECtlNodeType.cntServer)
                {
                    if ((szNode2.LastCtlNode != null))
                    {
                        if (IsInCalcList(szNode2.LastCtlNode))
                        {
                            szNode = new CDrawNodeInfo();
                            szNode.jobid = szNode2.MapNo;
                            szNode.leangx = szNode2.LastCtlNode.MapNo.ToString() + ",";
                            this.CurrPosCalcNodeList.Add(szNode);
                        }
                    }
                }
            }
            foreach (CData_CtlNode szNode3 in mlist)
            {
                if (szNode3.CtlNodeType == ECtlNodeType.cntMAgent)
                {
                    if ((szNode3.LastCtlNode != null))
                    {
                        if ((IsInCalcList(szNode3.LastCtlNode)))
                        {
                            szNode = new CDrawNodeInfo();
                            szNode.jobid = szNode3.MapNo;
                            szNode.leangx = (szNode3.LastCtlNode.MapNo.ToString() + ",");
                            this.CurrPosCalcNodeList.Add(szNode);
                        }
                    }
                }
            }
            foreach (CData_CtlNode szNode2 in mlist)
            {
                if (szNode2.CtlNodeType == ECtlNodeType.cntSAgent)
                {
                    if (szNode2.LastCtlNode != null)
                    {
                        if (this.IsInCalcList(szNode2.LastCtlNode))
                        {
                            szNode = new CDrawNodeInfo();
                            szNode.jobid = szNode2.MapNo;
                            szNode.leangx = szNode2.LastCtlNode.MapNo.ToString() + ",";
                            this.CurrPosCalcNodeList.Add(szNode);
                        }
                    }
                }
            }
            // Sorting by jobid puts the lowest MapNo first, and ctl_GetNodeDrawInfo uses that
            // entry as column 0; with a cntEM node present it is MapNo 1.
            mlist1 = (from s in this.CurrPosCalcNodeList
                      orderby s.jobid
                      select s).ToList<CDrawNodeInfo>();
            this.CurrPosCalcNodeList = mlist1;
            // A closing node with jobid mlist.Count + 1000 (1005 for five control nodes) lists
            // every node that is not the first dependency of any other node. With EM 1 and servers
            // 2 and 3 both depending on 1, its leangx becomes "2,3,".
            szNode = new CDrawNodeInfo();
            szNode.jobid = (mlist.Count + 1000);
            szNode.leangx = ("");
            for (int i = 0; i < this.CurrPosCalcNodeList.Count; i++)
            {
                bool found = (false);
                for (int j = 0; j < this.CurrPosCalcNodeList.Count; j++)
                {
                    if ((this.CurrPosCalcNodeList[j].leangx != "") &&
                        (int.Parse(PubBase.base_GetValue(this.CurrPosCalcNodeList[j].leangx, ',', 1)) ==
                        this.CurrPosCalcNodeList[i].jobid))
                    {
                        found = (true);
                        break;
                    }
                }
                if (!found)
                {
                    szNode.leangx = szNode.leangx + (this.CurrPosCalcNodeList[i].jobid.ToString() + ",");
                }
            }
            this.CurrPosCalcNodeList.Add(szNode);
        }
        /// <summary>
        /// Compares MapNo against jobid, reporting whether a node with that number is already in
        /// the input list.
        /// </summary>
        private bool IsInCalcList(CData_CtlNode node)
        {
            foreach (CDrawNodeInfo szNode in this.CurrPosCalcNodeList)
            {
                if (szNode.jobid == node.MapNo)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Copies each real node's position to every control node whose MapNo equals its jobid,
        /// then empties the columns.
        /// </summary>
        private void CopyPosFromCalcList(List<CData_CtlNode> mlist)
        {

            DubListNode<CDrawNodeInfo> pstRowNode;
            CDrawNodeInfo pstnode;
            Dublist<CDrawNodeInfo> pDrawDubList;
            DubListNode<Dublist<CDrawNodeInfo>> pstColNode = this.DrawDubList.head;
            CPoint pt = new CPoint();
            for (; pstColNode != null; pstColNode = pstColNode.next)
            {
                pDrawDubList = pstColNode.data;
                for (pstRowNode = pDrawDubList.head; pstRowNode != null; pstRowNode = pstRowNode.next)
                {
                    pstnode = pstRowNode.data;
                    if (pstnode.vbz != 0)//0-线 1-节点
                    {
                        for (int i = 0; i < mlist.Count; i++)
                        {
                            if (mlist[i].MapNo == pstnode.jobid)
                            {
                                pt.x = pstnode.x;
                                pt.y = pstnode.y;
                                mlist[i].Pos = pt;
                            }
                        }
                    }
                }
                pDrawDubList.Clear();
            }
            this.DrawDubList.Clear();
        }

        /// <summary>
        /// Entry point for control nodes: numbering must come first, because the input list and the
        /// copy-back both key on MapNo.
        /// </summary>
        public void CalcCtlNodePos(List<CData_CtlNode> mlist)
        {
            this.CurrPosCalcNodeList.Clear();
            this.DrawDubList.Clear();

            GenCtlNodeNo(mlist);
            GenPosCalcNodeList(mlist);
            if (CurrPosCalcNodeList.Count <= 0)
                return;

            this.ctl_GetNodeDrawInfo();
            this.CopyPosFromCalcList(mlist);

        }
        #endregion
    }
    /// <summary>
    /// One layout entry: either a real node or a line entry that carries a node forward into a
    /// later column; both keep the node's jobid.
    /// </summary>
    [Serializable]
    class CDrawNodeInfo
    {
        public int jobid;
        //节点，或节点子
        // vbz 0-线  1-节点
        public String leangx;
        public int x;
        public int y;
        public int dbz;	//节点是否done  0 -undone， 2-done
        public int vbz;
        /// <summary>
        /// Columns hold copies like this one, so later changes to x and y never touch the input
        /// list entries.
        /// </summary>
        public CDrawNodeInfo copy()
        {
            CDrawNodeInfo pstnode;
            pstnode = new CDrawNodeInfo();
            pstnode.jobid = this.jobid;
            pstnode.leangx = this.leangx;
            pstnode.x = this.x;
            pstnode.y = this.y;
            pstnode.dbz = this.dbz;
            pstnode.vbz = this.vbz;
            return (pstnode);
        }

    }
    /// <summary>
    /// Describes a run of rows for ctl_GenNewPos: its height and the y positions that bound it.
    /// </summary>
    [Serializable]
    class CNodeBlockInfo
    {
        /// <summary>
        /// Height at two units per row, so a three-row run has 6.
        /// </summary>
        public int xdkd;
        /// <summary>
        /// For a current block, the lowest y of the preceding block in its column; for a GL block,
        /// the y of the row just above it, or -100000 when there is none.
        /// </summary>
        public int prevpos;
        /// <summary>
        /// For a GL block, the y of the row just below it, or 100000 when there is none; for a
        /// current block, ctl_GenNewPos sets it to the first free y below.
        /// </summary>
        public int nextpos;
        public DubListNode<CDrawNodeInfo> pBeginNode;
        public DubListNode<CDrawNodeInfo> pEndNode;
    }
}
