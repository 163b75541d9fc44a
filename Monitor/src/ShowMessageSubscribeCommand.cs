/*
 * Opens the personal message subscription dialog modally. Unlike most view commands it does not
 * wait for flow compilation, but it still needs the advanced license.
 */
using Monitor.UI.DialogWindow.MessageSubscribe;
using FensaNia;

namespace Monitor
{
    public class ShowMessageSubscribeCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
                UserControlMessageSubscribe tmpUserControlMessageSubscribe = new UserControlMessageSubscribe("订阅个人消息");
                tmpUserControlMessageSubscribe.ShowDialog();
        }

        public override bool CanExecute(object parameter)
        {
            return CIRGlobal.License.IsAdvance == ECtlBool.True;
        }
    }
}
