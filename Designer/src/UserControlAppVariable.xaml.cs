/*
 * WPF control that shows the application's parameter variables for a given flow in its variable
 * grid and selects the first row.
 */
using ZalteVex;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Designer
{
    public partial class UserControlAppVariable : UserControl
    {
        private CData_Flow mDataFlow;

        public UserControlAppVariable(CData_Flow flow)
        {
            // Must run first so mVariableGrid exists before it is used below.
            this.InitializeComponent();
            this.mDataFlow = flow;
            // Any exception from the parent chain or the grid setup is caught and ignored, so the
            // control is still created.
            try
            {
                this.mVariableGrid.DataContainer_Para = flow.Parent.Parent.DataContainer_AppPara;
                this.mVariableGrid.VarialbeTableGrid.SelectedIndex = 0;
            }
            catch (Exception)
            {
            }
        }
    }
}
