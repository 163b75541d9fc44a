/*
 * MDI window titled for user operation records, whose content is a newly created OperateLog view.
 */
using CIRComm;
using FensaNia;
using Monitor.UI.MdiWindow.Mdi.Advanced.OperateLog;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI
{
    public class UserControlOperateLog : MdiCommonWind
    {

        public UserControlOperateLog()
            : base("用户操作记录")
        {
            this.Content = new OperateLog();
        }
    }
}
