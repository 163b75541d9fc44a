/*
 * WPF controls that host a WinForms PropertyGrid through WindowsFormsHost to show a flow or a
 * project. Assigning SelectedObject wraps the data object in a settings class, and the grid
 * displays that wrapper's properties. PropertyTextBox is a read-only TextBox used as the pane
 * title.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using ZalteVex;

namespace Designer
{
    /// <summary>
    /// 属性表（WinForms 的 PropertyGrid，由 WindowsFormsHost 承载）
    /// </summary>
    public class CIRPropertyForm : System.Windows.Forms.PropertyGrid
    {
    }

    /// <summary>
    /// 属性窗口的标题：只读文本
    /// </summary>
    public class PropertyTextBox : TextBox
    {
        public PropertyTextBox()
        {
            IsReadOnly = true;
        }
    }

    /// <summary>
    /// 流程属性
    /// </summary>
    public class UserControlFlowProperty : UserControl
    {
        private CIRPropertyForm pg = new CIRPropertyForm();

        public CData_Flow SelectedObject
        {
            // The setter is write-only and creates a new FlowSettings wrapper on each assignment,
            // so the grid always shows the latest flow.
            set { pg.SelectedObject = new FlowSettings(value); }
        }

        public UserControlFlowProperty()
        {
            Content = new WindowsFormsHost() { Child = pg };
        }
    }

    /// <summary>
    /// 工程属性（设计器中只读，工程由 Admin 管理）
    /// </summary>
    public class UserControlAppProperty : UserControl
    {
        private CIRPropertyForm pg = new CIRPropertyForm();

        public CData_App SelectedObject
        {
            set { pg.SelectedObject = new AppSettings(value); }
        }

        public UserControlAppProperty()
        {
            Content = new WindowsFormsHost() { Child = pg };
        }

        /// <summary>
        /// Wraps a CData_Flow-like app record for display. Every property is read-only, and each
        /// Chinese property name becomes the label shown in the grid under the 基本属性 category.
        /// </summary>
        private class AppSettings
        {
            private readonly CData_App mApp;

            public AppSettings(CData_App app)
            {
                mApp = app;
            }

            [Category("基本属性"), ReadOnly(true)]
            public string 工程名称 { get { return mApp.AppName; } }

            [Category("基本属性"), ReadOnly(true)]
            public string 工程备注 { get { return mApp.AppBZ; } }

            /// <summary>
            /// A project without a control node shows an empty value instead of throwing.
            /// </summary>
            [Category("基本属性"), ReadOnly(true)]
            public string 控制节点 { get { return mApp.CtlNode == null ? null : mApp.CtlNode.Name; } }
        }
    }
}
