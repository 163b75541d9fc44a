using System.ComponentModel;


namespace ZalteVex
{
    #region SMS手机短信
    /// <summary>
    /// 手机短信事件类型
    /// </summary>
    public enum ESMSEvent
    {
        /// <summary>
        /// 作业失败事件
        /// </summary>
        [Description("作业失败事件")]
        M_EVENT_JOBFAILURE = 0,

        /// <summary>
        /// 警告作业事件
        /// </summary>
        [Description("警告作业事件")]
        M_EVENT_JOBWARNNING = 1,

        /// <summary>
        /// 长时运行事件
        /// </summary>
        [Description("长时运行事件")]
        M_EVENT_LONGRUN = 2,

        /// <summary>
        /// 用户自定义短信事件
        /// </summary>
        [Description("用户自定义事件")]
        M_EVENT_USERCOMMMSG = 3
    }
    #endregion
}
