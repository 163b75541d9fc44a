/*
 * Hosts a MessageSubscribe control as the whole content of a CIRWindowBase dialog whose title the
 * caller passes in.
 */
using ZalteVex;
using FensaNia;
using CIRUI;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI.DialogWindow.MessageSubscribe
{
    public class UserControlMessageSubscribe : CIRWindowBase
    {
        public UserControlMessageSubscribe(string title)
            : base(title)
        {
            this.Content = new MessageSubscribe();
        }
    }
}
