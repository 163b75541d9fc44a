/*
 * Enumerations for control node enablement, node state and flow run mode, most with Description
 * display text.
 */
using System.ComponentModel;

namespace ZalteVex
{
    #region 开关宏

    /// <summary>
    /// 节点状态
    /// </summary>
    public enum ECtlNodeEnable
    {
        /// <summary>
        /// Y is 0, so an unset ECtlNodeEnable reads as Y.
        /// </summary>
        Y = 0,
        N = 1
    }
    /// <summary>
    /// 节点状态
    /// </summary>
    public enum ECtlNodeState
    {
        [Description("未初始化")]
        cnsNotInit = 0,
        [Description("未启用")]
        cnsDisable = 1,
        [Description("未启动")]
        cnsStop = 2,
        [Description("节点异常")]
        cnsCTLNErr = 3,
        [Description("网络异常")]
        cnsNetErr = 4,
        [Description("版本不兼容")]
        cnsCompver = 5,

        /// <summary>
        /// States 10 to 12 (starting, run, stopping) sit apart from the 0 to 5 range above.
        /// </summary>
        [Description("正在启动")]
        cnsStarting = 10,
        [Description("启动状态")]
        cnsRun = 11,
        [Description("正在停止")]
        cnsStopping = 12
    }


    /// <summary>
    /// 运行模式
    /// </summary>
    public enum EFlowRunMode
    {
        [Description("正常模式")]
        Normal = 0,
        [Description("自由模式")]
        Free = 1,
        [Description("虚拟模式")]
        Virual = 2
    }
    #endregion
}
