/*
 * Filter control for mail and SMS send records. It binds the user box to the Name values of all
 * flows, and on submit it copies the date text and the selected user into the public Q_ fields
 * before raising Submit.
 */
using ZalteVex;
using CIRResources;
using CIRUI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI
{
    /// <summary>
    /// MailAndSMSFilter.xaml 的交互逻辑
    /// </summary>
    public partial class MailAndSMSFilter : UserControl
    {
        public event EventHandler Submit;//查询事件
        public string Q_OperDate = string.Empty;
        public string Q_OperUser = string.Empty;

        private void userComboBoxBind()
        {
            var ds = Global.ZalteVex.GetAllCData_Flow().ToList();
            cboUserName.DataBindWithAll(ds, "Name");
        }

        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // The fields are refreshed only when a handler is subscribed; otherwise they keep
            // their previous values.
            if (Submit != null)
            {
                Q_OperDate = txtDate.Text;
                Q_OperUser = cboUserName.SelectedValue.ToString();
                Submit(this, null);
            }
        }

        public MailAndSMSFilter()
        {
            InitializeComponent();
            userComboBoxBind();
            btnSubmit.Click += new RoutedEventHandler(btnSubmit_Click);
        }

    }
}
