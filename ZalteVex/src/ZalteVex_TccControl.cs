using System.ComponentModel;

namespace ZalteVex
{
    #region 权限操作指令类型

    /// <summary>
    /// 流程权限   
    /// </summary>
    public enum ETccPrivilege
    {

        /// <summary>
        /// 流程启动
        /// </summary>
        [Description("启动")]
        STARTTCC = 0,

        /// <summary>
        /// 流程退出
        /// </summary>
        [Description("退出")]
        STOPTCC = 1,

        /// <summary>
        /// 流程强行终止
        /// </summary>
        [Description("强行终止")]
        KILLTCC = 2,

        /// <summary>
        /// 流程暂停
        /// </summary>
        [Description("暂停")]
        PAUSE = 3,

        /// <summary>
        /// 流程取消暂停
        /// </summary>
        [Description("取消暂停")]
        UNPAUSE = 4,

        /// <summary>
        /// 装载流程
        /// </summary>
        [Description("重载")]
        LOAD = 5,

        /// <summary>
        ///重置流程
        /// </summary>
        [Description("重置")]
        RESET = 6
    }
    #endregion

    /// <summary>
    /// 流程类别     
    /// </summary>
    public enum ETCCType
    {
        /// <summary>
        /// 未定义
        /// </summary>
        [Description("未定义")]
        Undefined = -1,

        /// <summary>
        /// 流程
        /// </summary>
        [Description("流程")]
        Flow = 0,

        /// <summary>
        /// 定时器
        /// </summary>
        [Description("定时器")]
        Timer = 1
    }
}
