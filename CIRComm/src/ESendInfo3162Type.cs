/*
 * Three stop modes, 0 to 2, each carrying its display text in a Description attribute.
 */
using System.ComponentModel;

namespace CIRComm
{
    public enum ESendInfo3162Type
    {
         [Description("尝试停止")]
        trying = 0,
        [Description("中断（含作业进程）")]
        force = 1,
        [Description("停止容器")]
        justtcc = 2
    }
}
