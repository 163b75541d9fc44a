/*
 * Shows a job flow's private variables in a read-only grid, chosen through an application combo
 * and a dependent flow combo. The constructor preselects the passed flow's application and flow by
 * name and loads the flow's variables. Later selections only update the stored flow until the
 * query button reloads the grid.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Monitor.UI
{
    /// <summary>
    /// UserControlPrivateVariable.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlPrivateVariable : UserControl
    {
        ZalteVex.CData_Flow mCDataFlow = null;

        public UserControlPrivateVariable(ZalteVex.CData_Flow _mCDataFlow)
        {
            InitializeComponent();
            this.mCDataFlow = _mCDataFlow;

            this.dataGrid.IsReadOnly = true;
            comboBoxAppBind();
            if (this.mCDataFlow != null)
            {
                this.comboBoxApp.SelectedCIRText = mCDataFlow.AppName;
            }

            // The flow combo is filled from whatever application the app combo now holds. That is
            // the passed flow's application when its name matched, and otherwise the combo stays
            // empty.
            comboBoxFlowBind(this.comboBoxApp.SelectedCIRItem as ZalteVex.CData_App);
            if(this.mCDataFlow != null)
            {
                this.comboBoxFlow.SelectedCIRText = mCDataFlow.FlowName;
            }
            dataGridDatBind(this.mCDataFlow);

            // A null application selection leaves the flow combo as it was, while a real one
            // rebinds it. The flow handler stores even a null selection, which the next query
            // turns into an empty grid.
            comboBoxApp.SelectionChanged          += (s, e) => { var param = (s as CIRUI.CIRComboBox).SelectedCIRItem as ZalteVex.CData_App ; if (param == null) return; this.comboBoxFlowBind(param); };
            comboBoxFlow.SelectionChanged         += (s, e) => { var param = (s as CIRUI.CIRComboBox).SelectedCIRItem as ZalteVex.CData_Flow; this.mCDataFlow = param; };
        }

        private void buttonQuery_Click(object sender, RoutedEventArgs e)
        {
            FensaNia.CIRApplication.SetWait(true,sender);
            dataGridDatBind(this.mCDataFlow);
            FensaNia.CIRApplication.SetWait(false, sender);
        }

        #region comboBox加载以及绑定
        private void comboBoxAppBind()
        {
            this.comboBoxApp.Items.Clear();
            this.comboBoxApp.DataBind(Global.ZalteVex.DataContainer_App.Open(), "AppName");
        }

        private void comboBoxFlowBind(ZalteVex.CData_App app)
        {
            this.comboBoxFlow.Items.Clear();
            if (app == null) return;
            this.comboBoxFlow.DataBind(app.DataContainer_Flow.List, "FlowName");
        }

        private void dataGridDatBind(ZalteVex.CData_Flow flow)
        {
            dataGrid.ItemsSource = null;

            if (flow == null) return;

            // Entries named msystime are left out of the grid. FindAll builds a separate filtered
            // list, so the flow's own parameter list is not changed.
            dataGrid.ItemsSource = flow.DataContainer_FlowPara.List.FindAll(t => t.ParaName != "msystime");
        }
        #endregion
    }
}
