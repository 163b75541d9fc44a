/*
 * Computes the geometry of a job flow chart from jobs whose JobPos is the centre of a box JobSize
 * wide. CIRAllLine follows each job's GXLean list of predecessor node IDs, emitting a horizontal
 * segment or a horizontal-vertical-horizontal route per link, then drops duplicate horizontals and
 * merges nested verticals. CIRAllArrow adds a tail bar at each job's right edge and an arrowhead
 * at its left edge, each split into upper and lower halves, and CIRAllLeanLine joins jobs named in
 * each Lean list with straight lines. All work happens in the constructors, and CDrawAllLine reads
 * the resulting GeometryGroups.
 */
using ZalteVex;
using FensaNia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace CIRUI
{
    /// <summary>
    /// A mutable segment; the component setters write straight into the Point fields, so a
    /// CIROneLine already stored in a list can be edited in place, which rm_v_line relies on.
    /// </summary>
    public class CIROneLine
    {
        Point mfrom;

        Point mto;

        public Point From
        {
            get { return mfrom; }
            set { mfrom = value; }
        }

        public Point To
        {
            get { return mto; }
            set { mto = value; }
        }

        public double From_X
        {
            get { return mfrom.X; }
            set { mfrom.X = value; }
        }

        public double From_Y
        {
            get { return mfrom.Y; }
            set { mfrom.Y = value; }
        }

        public double To_Y
        {
            get { return mto.Y; }
            set { mto.Y = value; }
        }

        public double To_X
        {
            get { return mto.X; }
            set { mto.X = value; }
        }

        public CIROneLine(Point from, Point to)
        {
            From = from;
            mto = to;
        }
    }

    /// <summary>
    /// 流程线条画图
    /// </summary>
    public class CIRAllLine
    {
        List<CIROneLine> m_hLines = new List<CIROneLine>();
        List<CIROneLine> m_vLines = new List<CIROneLine>();

        List<CIRDrawJobNew> mDrawJobList;

        /// <summary>
        /// 获取所有直线，横线竖线
        /// </summary>
        public GeometryGroup AllLine
        {
            get
            {
                // Builds a new group from the current lists on every read, one open unfilled
                // figure per segment, horizontals first.
                GeometryGroup gp = new GeometryGroup();
                foreach (var item in m_hLines)
                {
                    StreamGeometry ml = new StreamGeometry();
                    using (StreamGeometryContext mlc = ml.Open())
                    {
                        mlc.BeginFigure(item.From, false, false);

                        mlc.LineTo(item.To, true, false);
                    }
                    ml.FillRule = FillRule.EvenOdd;
                    gp.Children.Add(ml);
                }

                foreach (var item in m_vLines)
                {
                    StreamGeometry ml = new StreamGeometry();
                    using (StreamGeometryContext mlc = ml.Open())
                    {
                        mlc.BeginFigure(item.From, false, false);

                        mlc.LineTo(item.To, true, false);
                    }
                    ml.FillRule = FillRule.EvenOdd;
                    gp.Children.Add(ml);
                }

                return gp;
            }
        }

        public List<CIROneLine> H_Lines
        {
            get { return m_hLines; }
        }

        public List<CIROneLine> V_Lines
        {
            get { return m_vLines; }
        }

        CIRDrawFlowStyle mFlowStyle;

        public CIRAllLine(List<CIRDrawJobNew> alljob, CIRDrawFlowStyle flowstyle)
        {
            mDrawJobList = alljob;
            mFlowStyle = flowstyle;
            // Order matters: both dedupe passes work on the segments calc_line has just produced.
            calc_line();
            rm_h_line();
            rm_v_line();
        }

        /// <summary>
        /// 计算连线
        /// </summary>
        void calc_line()
        {
            for (int i = 0; i < mDrawJobList.Count; i++)
            {
                CIRDrawJobNew toj = mDrawJobList[i];

                // Reads as many fields as GXLean has commas, fetching field k with base_GetValue
                // for k from 1 to that count; int.Parse throws on a field that is not a whole
                // number.
                int itoleancount = PubBase.base_CountOfStr(toj.Job.GXLean, ",");
                int j, k;
                for (k = 1; k <= itoleancount; k++)
                {
                    long fromjobid = int.Parse(PubBase.base_GetValue(toj.Job.GXLean, ',', k));

                    // Linear search for the first job with that NodeID; an ID that matches no job
                    // produces no line.
                    for (j = 0; j < mDrawJobList.Count; j++)
                    {
                        if (mDrawJobList[j].Job.NodeID == fromjobid)
                        {
                            CIRDrawJobNew fromj = mDrawJobList[j];

                            Point fromjobhPos = new Point();//取得工作XY
                            Point tojobhPos = new Point();//取得工作XY

                            // The segment runs from 2 px right of the predecessor's right edge to
                            // 1 px left of the target's left edge: width 36, from X 200 and to X
                            // 300 give 220 and 281. The casts truncate, so later exact equality
                            // tests on these values are reliable.
                            fromjobhPos.X = (int)(fromj.JobPos.X + mFlowStyle.JobStyle.JobSize.Width / 2) + 2;
                            fromjobhPos.Y = (int)(fromj.JobPos.Y);

                            tojobhPos.X = (int)(toj.JobPos.X - mFlowStyle.JobStyle.JobSize.Width / 2) - 1;
                            tojobhPos.Y = (int)(toj.JobPos.Y);

                            //横线终点启示点
                            Point centerPointF = new Point();
                            centerPointF.Y = tojobhPos.Y;
                            // The bend X depends only on the target, so every predecessor of one
                            // job uses the same X for its vertical: 300 − (60 + 36)/2 = 252.
                            centerPointF.X = (int)(toj.JobPos.X - (mFlowStyle.JobHoriaontalSpace + mFlowStyle.JobStyle.JobSize.Width) / 2);

                            //横线起始启示点
                            Point centerPointE = new Point();
                            centerPointE.Y = fromjobhPos.Y;
                            centerPointE.X = centerPointF.X;

                            //横线
                            if (fromjobhPos.Y == tojobhPos.Y)
                            {
                                m_hLines.Add(new CIROneLine(fromjobhPos, tojobhPos));
                            }
                            else
                            {
                                m_hLines.Add(new CIROneLine(fromjobhPos, centerPointE));

                                //竖线
                                m_vLines.Add(new CIROneLine(centerPointE, centerPointF));

                                m_hLines.Add(new CIROneLine(centerPointF, tojobhPos));
                            }

                            break;
                        }
                    }
                }


            }
        }

        /// <summary>
        /// 去掉重复的横线获取所有直线，横线竖线
        /// </summary>
        void rm_h_line()
        {
            // Keeps the first of any horizontals with equal From.Y, From.X and To.X; To.Y need not
            // be compared because every horizontal from calc_line has From.Y equal to To.Y.
            List<CIROneLine> nhl = new List<CIROneLine>();

            for (int i = 0; i < m_hLines.Count; i++)
            {
                int j = 0;
                for (j = 0; j < nhl.Count; j++)
                {
                    if (m_hLines[i].From.Y == nhl[j].From.Y)
                    {
                        if (m_hLines[i].From.X == nhl[j].From.X)
                        {
                            if (m_hLines[i].To.X == nhl[j].To.X)
                            {
                                break;
                            }
                        }
                    }
                }

                // The inner loop reached the end without breaking, so no kept line matched.
                if (j == nhl.Count)
                {
                    nhl.Add(m_hLines[i]);
                }
            }

            m_hLines =  nhl;
        }

        /// <summary>
        ///  去掉重复的竖向直线
        /// </summary>
        void rm_v_line()
        {
            // Merges vertical segments that share an X, comparing each by its low and high Y
            // whatever its direction. A segment inside a kept one is dropped, and an exact repeat
            // counts as inside. A segment covering kept ones stretches the first of them to its
            // own endpoints and marks the others for removal. A partial overlap keeps both.
            List<CIROneLine> tmp = new List<CIROneLine>();

            double cf_y, cf_e, ct_y, ct_e;

            for (int i = 0; i < m_vLines.Count; i++)
            {
                int find_flg = 0;
                int add_flg = 0;

                if (m_vLines[i].From.Y < m_vLines[i].To.Y)
                {
                    cf_y = m_vLines[i].From.Y;
                    ct_y = m_vLines[i].To.Y;
                }
                else
                {
                    ct_y = m_vLines[i].From.Y;
                    cf_y = m_vLines[i].To.Y;
                }

                for (int j = 0; j < tmp.Count; j++)
                {
                    if (m_vLines[i].From.X == tmp[j].From.X)
                    {
                        if (tmp[j].From.Y < tmp[j].To.Y)
                        {
                            cf_e = tmp[j].From.Y;
                            ct_e = tmp[j].To.Y;
                        }
                        else
                        {
                            ct_e = tmp[j].From.Y;
                            cf_e = tmp[j].To.Y;
                        }

                        if (cf_y >= cf_e && ct_y <= ct_e)
                        {
                            find_flg = 1;
                            break;
                        }

                        if (cf_y <= cf_e && ct_y >= ct_e)
                        {
                            //for j > i,j个里已经有一个加到数组tmp里，此时在加i,如果j=i,则不重复处理里
                            if (add_flg == 0)
                            {
                                // Example at X 252: kept 100..200 and new 80..220 turn the kept
                                // line into 80..220, taking the new line's direction.
                                tmp[j].From_Y = m_vLines[i].From_Y;
                                tmp[j].To_Y = m_vLines[i].To_Y;
                                add_flg = 1;
                            }
                            else
                            {
                                // X 0 marks a covered duplicate; the final filter drops it, and
                                // would also drop any real segment at X 0 or less.
                                tmp[j].From_X = 0;
                            }

                            // No break here, so later kept segments that the new one also covers
                            // get marked too.
                            find_flg = 1;
                        }
                    }
                }

                if (find_flg == 0)
                {
                    tmp.Add(m_vLines[i]);
                }
            }

            m_vLines = tmp.FindAll((c) =>
                        {
                            return c.From_X > 0;
                        }).ToList();
        }
    }

    /// <summary>
    /// 实现箭头的方法
    /// </summary>
    public class CIRAllArrow
    {
        /// <summary>
        /// Every tail and head is split along the connector's Y so CDrawAllLine can paint the
        /// halves in different shades.
        /// </summary>
        GeometryGroup mTop = new GeometryGroup();
        GeometryGroup mBottom = new GeometryGroup();

        /// <summary>
        /// 获取所有箭头的上半部分
        /// </summary>
        public GeometryGroup Top
        {
            get
            {
                return mTop;
            }
        }

        /// <summary>
        /// 获取所有箭头的下半部分
        /// </summary>
        public GeometryGroup Bottom
        {
            get
            {
                return mBottom;
            }
        }

        List<CIRDrawJobNew> mJobList;

        CIRDrawFlowStyle mFlowStyle;

        public CIRAllArrow(List<CIRDrawJobNew> alljob, CIRDrawFlowStyle flowstyle)
        {
            mJobList = alljob;
            mFlowStyle = flowstyle;
            _GenTailHead();
        }

        /// <summary>
        /// Builds one figure through the points in order; values must hold at least one point, and
        /// only the flags decide closing and filling.
        /// </summary>
        StreamGeometry BuildRegularPolygon(Point[] values, bool isClosed, bool isfilled)
        {
            StreamGeometry streamGeometry = new StreamGeometry();
            using (StreamGeometryContext context = streamGeometry.Open())
            {
                context.BeginFigure(values[0], isfilled, isClosed);
                for (int i = 1; i < values.Length; i++)
                {
                    context.LineTo(values[i], true, false);
                }
            }

            streamGeometry.FillRule = FillRule.EvenOdd;

            return streamGeometry;
        }

        /// <summary>
        /// 画箭头头
        /// </summary>
        void GenLineHead(Point mLineToPos)
        {
            // Each half is a right triangle with its tip at the line end, 8 deep and 4 high: at
            // (281, 150) the top half is (273, 146), (281, 150), (273, 150), pointing toward +X.
            int mHeadH = 4;
            int mHeadD = 8;

            StreamGeometry tmp;
            Point[] p = new[] 
                    {
                            new Point(mLineToPos.X - mHeadD, mLineToPos.Y - mHeadH),
                            mLineToPos,
                            new Point(mLineToPos.X - mHeadD, mLineToPos.Y)
                    };

            // Brushes.Black is never null, so the half is always filled.
            tmp = BuildRegularPolygon(p, true, Brushes.Black != null);
            mTop.Children.Add(tmp);

            Point[] pm = new[] 
                    {
                            new Point(mLineToPos.X - mHeadD, mLineToPos.Y),
                            mLineToPos,
                            new Point(mLineToPos.X - mHeadD, mLineToPos.Y+ mHeadH)
                    };

            tmp = BuildRegularPolygon(pm, true, Brushes.Black != null);
            mBottom.Children.Add(tmp);
        }

        /// <summary>
        /// 画箭头尾
        /// </summary>
        void GenLineTail(Point mLineFromPos)
        {
            // Each half is an 11 by 2 rectangle starting at the point and running right: at (220,
            // 150) the top half spans y 148 to 150 and x 220 to 231.
            StreamGeometry tmp1;
            int prr = 2;
            int mErrD = 11;

            Point[] p = new[] 
                    {
                            new Point(mLineFromPos.X, mLineFromPos.Y - prr),
                            new Point(mLineFromPos.X + mErrD, mLineFromPos.Y - prr),
                            new Point(mLineFromPos.X + mErrD, mLineFromPos.Y),
                            new Point(mLineFromPos.X, mLineFromPos.Y)
                    };

            tmp1 = BuildRegularPolygon(p, true, Brushes.Black != null);
            mTop.Children.Add(tmp1);

            Point[] pm = new[] 
                    {
                            new Point(mLineFromPos.X, mLineFromPos.Y),
                            new Point(mLineFromPos.X + mErrD, mLineFromPos.Y),
                            new Point(mLineFromPos.X + mErrD, mLineFromPos.Y + prr),
                            new Point(mLineFromPos.X, mLineFromPos.Y + prr)
                    };

            tmp1 = BuildRegularPolygon(pm, true, Brushes.Black != null);
            mBottom.Children.Add(tmp1);
        }

        void _GenTailHead()
        {
            // Despite their names, tojobhPos is the job's right edge, where outgoing lines start
            // and the tail goes, and fromjobhPos is its left edge, where incoming lines end and
            // the head goes; both use the same +2 and −1 offsets as calc_line, so the marks sit on
            // the line ends.
            Point tojobhPos = new Point();
            Point fromjobhPos = new Point();

            foreach (CIRDrawJobNew j in mJobList)
            {
                //箭头起始坐标
                tojobhPos.X = (int)(j.JobPos.X + mFlowStyle.JobStyle.JobSize.Width / 2) + 2;
                tojobhPos.Y = (int)(j.JobPos.Y);

                //箭头终止坐标
                fromjobhPos.X = (int)(j.JobPos.X - mFlowStyle.JobStyle.JobSize.Width / 2) - 1;
                fromjobhPos.Y = (int)(j.JobPos.Y);

                // TypeName is compared case-sensitively; begin jobs get only a tail and end jobs
                // only a head. Marks are added for every job whether or not a line reaches it.
                if (j.Job.TypeName == "begin")
                {
                    GenLineTail(tojobhPos);
                }
                else if (j.Job.TypeName == "end")
                {
                    GenLineHead(fromjobhPos);
                }
                else
                {
                    GenLineTail(tojobhPos);
                    GenLineHead(fromjobhPos);
                }
            }
        }
    }

    /// <summary>
    /// 追赶关系线
    /// </summary>
    public class CIRAllLeanLine
    {
        GeometryGroup mLeanLine = new GeometryGroup();

        /// <summary>
        /// 获取所有追赶关系线
        /// </summary>
        public GeometryGroup LeanLine
        {
            get
            {
                return mLeanLine;
            }
        }

        List<CIRDrawJobNew> mJobList;

        CIRDrawFlowStyle mFlowStyle;

        public CIRAllLeanLine(List<CIRDrawJobNew> alljob, CIRDrawFlowStyle flowstyle)
        {
            mJobList = alljob;
            mFlowStyle = flowstyle;
            _GenLeanLine();
        }

        /// <summary>
        /// 画单条连接线
        /// </summary>
        void Onelinesg(Point fromjobpos, Point tojobpos)
        {
            Point fromjobhPos = new Point();//取得工作XY
            Point tojobhPos = new Point();//取得工作XY
            
            int arrowskip =12 ;
            fromjobhPos.X = (int)(fromjobpos.X + mFlowStyle.JobStyle.JobSize.Width / 2) + 2 + arrowskip;
            fromjobhPos.Y = (int)(fromjobpos.Y);

            int arrowskip1 = 9;
            tojobhPos.X = (int)(tojobpos.X - mFlowStyle.JobStyle.JobSize.Width / 2) - 1 - arrowskip1;
            tojobhPos.Y = (int)(tojobpos.Y);

            StreamGeometry ml = new StreamGeometry();
            using (StreamGeometryContext mlc = ml.Open())
            {
                mlc.BeginFigure(fromjobhPos, false, false);

                mlc.LineTo(tojobhPos, true, false);
            }
            ml.FillRule = FillRule.EvenOdd;
            mLeanLine.Children.Add(ml);
        }

        void _GenLeanLine()
        {
            string tmppath;
            CIRDrawJobNew drawj, tmpj;
            for (int i = 0; i < mJobList.Count; i++)
            {
                drawj = mJobList[i];

                // Appending a comma makes the comma count equal the number of names; a null Lean
                // concatenates to a lone comma.
                tmppath = drawj.Job.Lean + ",";

                int itoangcount = PubBase.base_CountOfStr(tmppath, ",");

                for (int k = 1; k <= itoangcount; k++)
                {
                    string tmpname = PubBase.base_GetValue(tmppath, ',', k);

                    // Empty fields are skipped, so doubled or trailing commas add nothing.
                    if (!string.IsNullOrEmpty(tmpname))
                    {
                        for (int j = 0; j < mJobList.Count; j++)
                        {
                            // Matches by Name, not NodeID; the first job with that name wins, and
                            // a job naming itself is ignored.
                            if (mJobList[j].Job.Name == tmpname && mJobList[j].Job.Name != mJobList[i].Job.Name)//在同一批次的所有工作里寻找此工作
                            {
                                tmpj = mJobList[j];
                                Onelinesg(tmpj.JobPos, drawj.JobPos);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
