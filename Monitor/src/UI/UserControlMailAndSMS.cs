/*
 * MDI window for SMS and mail send records, titled through the base constructor. It stacks a
 * MailAndSMSFilter above a MailAndSMSGrid in a vertical StackPanel wrapped in a UserControl and
 * subscribes to the filter's Submit event.
 */
using CIRComm;
using FensaNia;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI
{
    public class UserControlMailAndSMS : MdiCommonWind
    {
        private MailAndSMSFilter filter = new MailAndSMSFilter();
        private MailAndSMSGrid datagrid = new MailAndSMSGrid();

        public UserControlMailAndSMS() : base("短信/邮件发送记录")
        {
            StackPanel mainPanel = new StackPanel();
            mainPanel.Orientation = Orientation.Vertical;
            mainPanel.Children.Add(filter);
            mainPanel.Children.Add(datagrid);
            this.Content = new UserControl() { Content = mainPanel };
            filter.Submit += filter_Submit;
        }

        void filter_Submit(object sender, EventArgs e)
        {
        }

    }
}
