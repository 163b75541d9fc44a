/*
 * MDI window for the user's messages that hosts a Message view; both the overridden Refresh and
 * the internal Reload just call the view's Refresh.
 */
using CIRComm;
using FensaNia;
using Monitor.UI.MdiWindow.Mdi.Advanced.Message;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI
{
    public class UserControlMessage : MdiCommonWind
    {
        Message ucMessage = new Message();

        public UserControlMessage() : base("我的消息")
        {
            this.Content = ucMessage;
        }
        protected override void Refresh()
        {
            ucMessage.Refresh();
        }
        /// <summary>
        /// 外部用来实现将作业状态变化的情况实时反映到该界面上的功能
        /// </summary>
        internal void Reload()
        {
            ucMessage.Refresh();
        }
    }
}
