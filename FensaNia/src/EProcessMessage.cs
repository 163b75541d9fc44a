/*
 * Process message kinds with implicit values 0 and 1, each with a display description.
 */
using System.ComponentModel;

namespace FensaNia
{
    public enum EProcessMessage
    {
        [Description("通过tccid,modulname,jobno定位模块视图")]OPEN_MODUL_VIEW,
        [Description("窗口最大化")] MAXIMIZE
    }
}
