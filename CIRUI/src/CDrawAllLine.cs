/*
 * Renders flow-chart connectors into one frozen DrawingImage shown by this Image on a Canvas. The
 * job-list constructor has CIRAllLine, CIRAllLeanLine and CIRAllArrow compute their geometry from
 * the positioned jobs and style, keeps the resulting GeometryGroups in fields, and
 * GenImageForAllLine paints them with shades derived from a gray base. DrawHVLine and DrawLeanLine
 * rebuild one group from the stored jobs and style and render again, so both fields must still be
 * set. The control-node constructor builds elbow lines between nodes and their parents and uses
 * none of the job fields.
 */
using FensaNia;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CIRUI
{
    /// <summary>
    /// 画所有线条
    /// </summary>
    public class CDrawAllLine : Image,IDisposable
    {
        /// <summary>
        /// 工作列表
        /// </summary>
        List<CIRDrawJobNew> mDrawJobList;
        CIRDrawFlowStyle mFlowStyle;

        /// <summary>
        /// Arrow shapes from CIRAllArrow, split into the halves above and below each connector's Y.
        /// </summary>
        GeometryGroup mGeometryGroupBottom;
        GeometryGroup mGeometryGroupTop;
        GeometryGroup mGeometryGroupLean;
        GeometryGroup mAllLine ;

        /// <summary>
        /// 生成箭头和线条，并加载到IMAGE里
        /// </summary>
        void GenImageForAllLine()
        {
            // Three shades are derived from the gray base; the third is derived from the second
            // rather than from the base.
            Color mLineMainColor1 = PubBase.base_ChangeColor(mLineMainColor, -0.6);

            Color mLineMainColor2 = PubBase.base_ChangeColor(mLineMainColor, 0.5);

            Color mLineMainColor3 = PubBase.base_ChangeColor(mLineMainColor2, 0.9);

            SolidColorBrush mLineBrush = new SolidColorBrush(mLineMainColor1);

            SolidColorBrush yellowFetnetExdBrush = new SolidColorBrush(mLineMainColor2);

            SolidColorBrush mLeanLineBrush = new SolidColorBrush(mLineMainColor3); ;

            // Children paint in insertion order, so the arrow top halves cover the straight lines
            // and the lean lines are painted last over everything.
            DrawingGroup PixelColorDrawingGroup = new DrawingGroup();

            GeometryDrawing dr = new GeometryDrawing();

            dr = new GeometryDrawing();
            dr.Geometry = mAllLine;
            dr.Brush = mLineBrush;
            dr.Pen = new Pen(mLineBrush, 1.0);
            PixelColorDrawingGroup.Children.Add(dr);

            dr = new GeometryDrawing();
            dr.Geometry = mGeometryGroupTop;
            // Top halves get the second shade while bottom halves share the line brush, so each
            // tail and arrowhead shows two tones split along the line.
            dr.Brush = yellowFetnetExdBrush;
            dr.Pen = new Pen(yellowFetnetExdBrush, 1.0);
            PixelColorDrawingGroup.Children.Add(dr);

            dr = new GeometryDrawing();
            dr.Geometry = mGeometryGroupBottom;
            dr.Brush = mLineBrush;
            dr.Pen = new Pen(mLineBrush, 1.0);
            PixelColorDrawingGroup.Children.Add(dr);

            dr = new GeometryDrawing();
            dr.Geometry = mGeometryGroupLean;
            dr.Brush = mLeanLineBrush;
            dr.Pen = new Pen(mLeanLineBrush, 1.0);
            PixelColorDrawingGroup.Children.Add(dr);

            DrawingImage PixelColorImage = new DrawingImage(PixelColorDrawingGroup);

            // A frozen image cannot be changed, which is why each redraw builds a fresh drawing
            // and image instead of editing the old ones.
            PixelColorImage.Freeze();

            Source = PixelColorImage;

            Stretch = Stretch.None;//图片原始大小
            // With the default style, Top = 140 + 3 = 143 and Left = 100 + 36/2 + 2 = 120; the
            // image is positioned through these attached Canvas properties.
            SetValue(Canvas.TopProperty, (double)(mFlowStyle.LayOut.Top + 3));
            SetValue(Canvas.LeftProperty, (double)(mFlowStyle.LayOut.Left + mFlowStyle.JobStyle.JobSize.Width / 2 + 2));
        }

        /// <summary>
        /// 线条主颜色
        /// </summary>
        Color mLineMainColor = Colors.Gray;

        /// <summary>
        /// Each helper computes its geometry in its own constructor, so all groups are ready before
        /// the first render.
        /// </summary>
        public CDrawAllLine(List<CIRDrawJobNew> alljob, CIRDrawFlowStyle flowstyle)
        {
            mDrawJobList = alljob;
            mFlowStyle = flowstyle;

            CIRAllLine mTmpAllLine = new CIRAllLine(mDrawJobList,mFlowStyle);
            mAllLine = mTmpAllLine.AllLine;

            CIRAllLeanLine arrowleanline = new CIRAllLeanLine(mDrawJobList, mFlowStyle);
            mGeometryGroupLean = arrowleanline.LeanLine;

            CIRAllArrow arrowline = new CIRAllArrow(mDrawJobList, mFlowStyle);
            mGeometryGroupBottom = arrowline.Bottom;
            mGeometryGroupTop = arrowline.Top;

            GenImageForAllLine();
        }

        /// <summary>
        /// 控制节点关系图：每个节点与其上级节点（LastCtlNode）之间画折线，坐标取节点在画布上的位置（DrawPos）
        /// </summary>
        public CDrawAllLine(List<ZalteVex.CData_CtlNode> nodes, int nodeWidth, int nodeHeight)
        {
            GeometryGroup lines = new GeometryGroup();
            // EM节点不画（见 UserControlNodeRelation.DrawAllCtlNode），它的位置与连线都不计入
            nodes = nodes.FindAll(n => n.CtlNodeType != ZalteVex.ECtlNodeType.cntEM);
            // With no drawable nodes the image holds an empty geometry group.
            if (nodes.Count > 0)
            {
                // 以画出的最左、最上节点的下边中点为图片原点，与调用方放置图片的位置一致
                double left = double.MaxValue, top = double.MaxValue;
                // nodeWidth/2 is integer division: with nodeWidth 35 and x 50, left = 50 + 17 - 2
                // = 65.
                foreach (ZalteVex.CData_CtlNode node in nodes)
                {
                    left = Math.Min(left, node.DrawPos.x + nodeWidth / 2 - 2);
                    top = Math.Min(top, node.DrawPos.y + nodeHeight);
                }
                // A zero-length segment adds only a point, stretching the drawing's bounds out to
                // (left, top) even where no connector reaches it.
                lines.Children.Add(new LineGeometry(new Point(left, top), new Point(left, top)));
                foreach (ZalteVex.CData_CtlNode node in nodes)
                {
                    // Roots, and nodes whose parent was filtered out or is not in the list, get no
                    // line.
                    if (node.LastCtlNode == null || !nodes.Contains(node.LastCtlNode)) continue;
                    Point from = new Point(node.LastCtlNode.DrawPos.x + nodeWidth / 2, node.LastCtlNode.DrawPos.y + nodeHeight);
                    Point to = new Point(node.DrawPos.x + nodeWidth / 2, node.DrawPos.y);
                    // Each link goes down, across, down: a parent bottom at y 100 and a child top
                    // at y 160 bend at y 130.
                    double middle = (from.Y + to.Y) / 2;
                    lines.Children.Add(new LineGeometry(from, new Point(from.X, middle)));
                    lines.Children.Add(new LineGeometry(new Point(from.X, middle), new Point(to.X, middle)));
                    lines.Children.Add(new LineGeometry(new Point(to.X, middle), to));
                }
            }
            // Same darkest shade as the flow lines; no Canvas position is set here, so the caller
            // places the image.
            SolidColorBrush brush = new SolidColorBrush(PubBase.base_ChangeColor(mLineMainColor, -0.6));
            DrawingImage image = new DrawingImage(new GeometryDrawing(brush, new Pen(brush, 1.0), lines));
            image.Freeze();
            Source = image;
            Stretch = Stretch.None;
        }

        /// <summary>
        /// 画直线
        /// </summary>
        public void DrawHVLine()
        {
            CIRAllLine mTmpAllLine = new CIRAllLine(mDrawJobList, mFlowStyle);
            mAllLine = mTmpAllLine.AllLine;
            GenImageForAllLine();
        }

        /// <summary>
        /// 画追赶关系线
        /// </summary>
        public void DrawLeanLine()
        {
            CIRAllLeanLine arrowleanline = new CIRAllLeanLine(mDrawJobList, mFlowStyle);
            mGeometryGroupLean = arrowleanline.LeanLine;
            GenImageForAllLine();
        }

        /// <summary>
        /// 画箭头
        /// </summary>
        void DrawArrow()
        {
            // Replaces the arrow groups without re-rendering; the change shows only at the next
            // GenImageForAllLine.
            CIRAllArrow arrowline = new CIRAllArrow(mDrawJobList, mFlowStyle);
            mGeometryGroupBottom = arrowline.Bottom;
            mGeometryGroupTop = arrowline.Top;
        }

        public void Dispose()
        {
            // After this, DrawHVLine and DrawLeanLine have no jobs or style to work from.
            mDrawJobList = null;
            mFlowStyle = null;

            mGeometryGroupBottom = null;
            mGeometryGroupTop = null;
            mGeometryGroupLean = null;
        }
    }
}
