/*
 * Lists the scheduling engine's state codes 0 to 6, each tagged with a Description text for
 * display.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace FensaNia
{
    /// <summary>
    /// 服务端调度引擎状态
    /// </summary>
    public enum BBussFlowState
    {
        [Description("未知")]
        M_BUSSFLOW_STATE_UNKNOWN=0,
        /// <summary>
        /// This value has the same description text as value 0, so display text alone cannot tell
        /// these two states apart.
        /// </summary>
        [Description("未知")]
        M_BUSSFLOW_STATE_OTHERE=1,
        [Description("等待")]
        M_BUSSFLOW_STATE_WAIT=2,
        [Description("正在运行")]
        M_BUSSFLOW_STATE_RUNNING=3,
        [Description("挂起")]
        M_BUSSFLOW_STATE_HANGUP=4,
        [Description("暂停")]
        M_BUSSFLOW_STATE_PAUSE=5,
        [Description("完成")]
        M_BUSSFLOW_STATE_FINISHED=6
    }

}
