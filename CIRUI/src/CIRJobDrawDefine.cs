/*
 * Plain settings objects for drawing the job flow chart, gathered in CIRDrawFlowStyle: where the
 * chart starts and its direction, the size of each job box and whether names are shown, and the
 * spacing between jobs. The line and arrow code treats JobPos as a box centre and uses these
 * values to find box edges and bend points.
 */
using System.Windows;

namespace CIRUI
{
    public class FlowDrawLayOut
    {
        double mTop;

        /// <summary>
        /// 最上坐标
        /// </summary>
        public double Top
        {
            get { return mTop; }
            set { mTop = value; }
        }

        double mLeft;

        /// <summary>
        /// 最左坐标
        /// </summary>
        public double Left
        {
            get { return mLeft; }
            set { mLeft = value; }
        }

        EFlowWay mFlowWay;

        /// <summary>
        /// 走向
        /// </summary>
        public EFlowWay FlowWay
        {
            get { return mFlowWay; }
            set { mFlowWay = value; }
        }

        public FlowDrawLayOut()
        {
            mLeft = 100;
            mTop = 140;
            mFlowWay = EFlowWay.Horiaontal;
        }

        public FlowDrawLayOut(double top, double left, EFlowWay flowway)
        {
            mLeft = left;
            mTop = top;
            mFlowWay = flowway;
        }

    }

    /// <summary>
    /// 流程画图样式
    /// </summary>
    public class FlowJobStyle
    {
        Size mJobSize;

        /// <summary>
        /// The line code takes half of Width on each side of JobPos.X as the box edges: a box 36
        /// wide puts them 18 either side.
        /// </summary>
        public Size JobSize
        {
            get { return mJobSize; }
            set { mJobSize = value; }
        }

        private bool mIsShowName;

        public bool IsShowName
        {
            get { return mIsShowName; }
            set { mIsShowName = value; }
        }

        public FlowJobStyle()
        {
            mJobSize = new Size(36, 30);
            mIsShowName = true;
        }
    }

    public class FlowLineStyle
    {
        public FlowLineStyle()
        {

        }
    }

    /// <summary>
    /// 流程图样式类
    /// </summary>
    public class CIRDrawFlowStyle
    {
        /// <summary>
        /// CDrawAllLine offsets its image from LayOut.Top and LayOut.Left.
        /// </summary>
        FlowDrawLayOut mLayOut;

        public FlowDrawLayOut LayOut
        {
            get { return mLayOut; }
            set { mLayOut = value; }
        }

        FlowJobStyle mJobStyle;

        public FlowJobStyle JobStyle
        {
            get { return mJobStyle; }
            set { mJobStyle = value; }
        }

        FlowLineStyle mLineStyle;

        public FlowLineStyle LineStyle
        {
            get { return mLineStyle; }
            set { mLineStyle = value; }
        }

        double mJobHoriaontalSpace;

        /// <summary>
        /// CIRAllLine puts the vertical connector at the target's X minus (this + job width)/2,
        /// which is (60 + 36)/2 = 48 with the defaults.
        /// </summary>
        public double JobHoriaontalSpace
        {
            get { return mJobHoriaontalSpace; }
            set { mJobHoriaontalSpace = value; }
        }

        double mJobVerticalSpace;

        public double JobVerticalSpace
        {
            get { return mJobVerticalSpace; }
            set { mJobVerticalSpace = value; }
        }

        /// <summary>
        /// Every sub-style is created here, so none is null unless a setter replaces it with null.
        /// </summary>
        public CIRDrawFlowStyle()
        {
            mJobVerticalSpace = 40;
            mJobHoriaontalSpace = 60;

            mLayOut = new FlowDrawLayOut();
            mJobStyle = new FlowJobStyle();
            mLineStyle = new FlowLineStyle();
        }
    }
}
