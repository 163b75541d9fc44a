/*
 * Hosts three variable editors for one flow as tabs placed at the bottom: platform constants,
 * project variables and private variables. The constructor builds all three editors from the same
 * flow before Layout arranges them, and Layout selects the private-variable tab. The change and
 * save flags this control exposes are passed to and from the private-variable editor only.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using FensaNia;
using ZalteVex;
using CIRUI;
using Designer;

namespace Designer
{
    public class UserControlEditVariable : UserControl
    {
        private CData_Flow mFlow;
        private UserControlFlowPrivateVariable mPrivateVariableForm;
        private UserControlCtlNodeVariable mPublicVariableForm;
        private UserControlAppVariable mUserControlAppVariable;

        /// <summary>
        /// Needs all three editor fields already set; the constructor calls it only after creating
        /// them. Tabs are added in the order constants, project variables, private variables, which
        /// fixes their indexes.
        /// </summary>
        private void Layout()
        {
            CIRTabControl tabControl = new CIRTabControl();
            tabControl.TabStripPlacement = Dock.Bottom;
            this.mPublicVariableForm.Margin = new Thickness(4, 4, 4, 0);
            CIRTabItem ti = new CIRTabItem();
            ti.Content = this.mPublicVariableForm;
            ti.Title = "平台常量";
            tabControl.Items.Add(ti);
            this.mUserControlAppVariable.Margin = new Thickness(4, 4, 4, 0);
            ti = new CIRTabItem();
            ti.Content = this.mUserControlAppVariable;
            ti.Title = "工程变量";
            tabControl.Items.Add(ti);
            this.mPrivateVariableForm.Margin = new Thickness(4, 4, 4, 0);
            ti = new CIRTabItem();
            ti.Content = this.mPrivateVariableForm;
            ti.Title = "私有变量";
            tabControl.Items.Add(ti);
            this.Content = tabControl;
            Background = new SolidColorBrush(PubBase.base_SOLROLINToolBarContainerColor());
            // Index 2 is the private-variable tab, the last one added, so it is the tab shown
            // first.
            tabControl.SelectedIndex = 2;
        }

        public UserControlFlowPrivateVariable FlowPrivateVariableEdit
        {
            get
            {
                return this.mPrivateVariableForm;
            }
        }

        /// <summary>
        /// Reflects only the private-variable editor; edits made in the other two tabs do not show
        /// up here.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                return this.mPrivateVariableForm.IsChanged;
            }
            set
            {
                this.mPrivateVariableForm.IsChanged = value;
            }
        }

        /// <summary>
        /// Write-only; the value goes to the private-variable editor alone.
        /// </summary>
        public bool IsSave
        {
            set
            {
                this.mPrivateVariableForm.IsSave = value;
            }
        }

        public UserControlEditVariable(CData_Flow flow)
        {
            mFlow = flow;
            this.mPrivateVariableForm = new UserControlFlowPrivateVariable(mFlow);
            this.mPublicVariableForm = new UserControlCtlNodeVariable(mFlow);
            this.mUserControlAppVariable = new UserControlAppVariable(mFlow);
            Layout();
        }
    }
}
