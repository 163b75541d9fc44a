/*
 * Shows a variable grid bound to the parameter container reached through the given flow's
 * grandparent control node, with the first row selected.
 */
using ZalteVex;

namespace Designer
{
    /// <summary>
    /// UserControlCtlNodeVariable.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlCtlNodeVariable : System.Windows.Controls.UserControl
    {
        CData_Flow mDataFlow = null;

        public UserControlCtlNodeVariable(CData_Flow flow)
        {
            InitializeComponent();
            mDataFlow = flow;

            try
            {
                // Any failure in this chain or in the selection is caught and ends construction
                // quietly, leaving the grid unbound or unselected.
                mVariableGrid.DataContainer_Para = flow.Parent.Parent.CtlNode.DataContainer_CtlNodePara;
                mVariableGrid.VarialbeTableGrid.SelectedIndex = 0;
            }
            catch (System.Exception)
            {
                return;
            }
        }
    }
}
