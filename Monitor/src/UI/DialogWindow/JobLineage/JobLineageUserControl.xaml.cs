/*
 * Handles link-button clicks by running CMDJobToGraphMoni with the link's Tag, then closing the
 * window that hosts this control.
 */
using ZalteVex;
using FensaNia;
using CIRResources.SImageManager;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI.DialogWindow.JobLineage
{
    /// <summary>
    /// JobLineageUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class JobLineageUserControl : UserControl
    {
        public JobLineageUserControl()
        {
            InitializeComponent();
           

        }
        private void UserControlLinkButton_Click(object sender, EventArgs e)
        {
            // Clicks from senders other than a UserControlLinkButton do nothing.
            var lnk = sender as CIRUI.UserControlLinkButton;
            if (lnk == null)
                return;
            Commands.CMDJobToGraphMoni.RunWithReport(lnk.Tag);
            // The control must be hosted in a Window, because GetWindow returns null otherwise.
            Window w = Window.GetWindow(this);
            w.Close();
        }
    }
}
