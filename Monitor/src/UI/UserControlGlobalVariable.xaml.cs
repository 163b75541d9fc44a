/*
 * Lists the parameters of a platform control node in a grid. On construction it shows those of the
 * first node whose type is cntServer, if there is one. The query button then shows those of the
 * node chosen in the combo box.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI
{
    /// <summary>
    /// UserControlGlobalVariable.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlGlobalVariable : UserControl
    {
        #region 初始化
        public UserControlGlobalVariable()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            var listTCS = Global.ZalteVex.DataContainer_CtlNode.List.FindAll((c) =>
            {
                return c.CtlNodeType == ZalteVex.ECtlNodeType.cntServer;
            });

            ZalteVex.CData_CtlNode tcs = listTCS.FirstOrDefault();

            if (tcs != null)
            {
                CheckGlobal(tcs);
            }
        }

        /// <summary>
        /// 查询全局变量
        /// </summary>
        /// <param name="ctlNode"></param>
        private void CheckGlobal(ZalteVex.CData_CtlNode ctlNode)
        {
            var temp = ctlNode.DataContainer_CtlNodePara.List;

            var items = from c in temp
                        select c;
            // ToList takes a snapshot, so items added to the node's container afterward appear
            // only after another query.
            this.dataGrid.ItemsSource = items.ToList();
        }
        #endregion

        #region 界面控件事件
        private void buttonQuery_Click(object sender, RoutedEventArgs e)
        {
            // Both no selection (-1) and index 0 are rejected, so the first combo entry can never
            // be queried.
            if (this.comboBoxNode.SelectedIndex <= 0)
            {
                FensaNia.CIRMessageBox.ShowInfo("请选择平台节点");
                return;
            }

            if (this.comboBoxNode.SelectedCIRItem != null)
                CheckGlobal(this.comboBoxNode.SelectedCIRItem as ZalteVex.CData_CtlNode);
        }
        #endregion

    }
}
