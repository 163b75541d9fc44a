/*
 * Declares TotalNaviEventHandler, a handler receiving a sender and a MoniJobStateArgs.
 */
namespace Monitor.UI
{
    public delegate void TotalNaviEventHandler(object sender, MoniJobStateArgs e);
}
