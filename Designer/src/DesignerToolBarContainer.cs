/*
 * Creates the four designer toolbars as fields and adds them to this container in a fixed
 * sequence: app switch, flow, editor, then view. The constructor places the container in grid row
 * 1, column 0, and the properties give other code access to three of the toolbars.
 */
using System.Windows.Controls;
using CIRUI;

namespace Designer
{
    public class DesignerToolBarContainer : CIRToolBarContainer
    {
        DesignerToolBar0 mCIRMainToolBar0 = new DesignerToolBar0();
        DesignerToolBar mCIRMainToolBar = new DesignerToolBar();
        DesignerToolBar1 mCIRMainToolBar1 = new DesignerToolBar1();
        DesignerToolBar2 mCIRMainToolBar2 = new DesignerToolBar2();
        public DesignerToolBar MCIRMainToolBar
        {
            get
            {
                return mCIRMainToolBar;
            }
        }
        public DesignerToolBar1 MCIRMainToolBar1
        {
            get
            {
                return mCIRMainToolBar1;
            }
        }
        public DesignerToolBar2 MCIRMainToolBar2
        {
            get
            {
                return mCIRMainToolBar2;
            }
        }
        private void InitBar()
        {
            AddChild(mCIRMainToolBar0);
            AddChild(mCIRMainToolBar);
            AddChild(mCIRMainToolBar1);
            AddChild(mCIRMainToolBar2);
        }
        public DesignerToolBarContainer()
            : base()
        {
            // These attached Grid properties only take effect when the parent panel is a Grid.
            this.SetValue(Grid.RowProperty, 1);
            this.SetValue(Grid.ColumnProperty, 0);
            InitBar();
        }
    }
}
