namespace CIRResources
{
    /// <summary>
    /// 作业状态
    /// </summary>
    public enum EJobImageState
    {
        #region 附加状态

        /// <summary>
        /// 锁
        /// </summary>
        attr_lock,

        /// <summary>
        /// 不可用
        /// </summary>
        attr_disable,

        /// <summary>
        /// 计量循环
        /// </summary>
        attr_cycle,

        /// <summary>
        /// 再次拉起
        /// </summary>
        attr_split,

        /// <summary>
        /// 满足条件自动处理
        /// </summary>
        attr_autorun,

        #endregion

        #region 基本状态

        /// <summary>
        /// 锁
        /// </summary>
        Lock,

        /// <summary>
        /// 不可用
        /// </summary>
        Disable,

        /// <summary>
        /// 起始
        /// </summary>
        Init,

        /// <summary>
        /// 运行
        /// </summary>
        Running,

        /// <summary>
        /// 应用级错误
        /// </summary>
        Error,

        /// <summary>
        /// 失败
        /// </summary>
        Failed,

        /// <summary>
        /// 暂停
        /// </summary>
        Pause,

        /// <summary>
        /// 成功
        /// </summary>
        Success,

        /// <summary>
        /// 警告
        /// </summary>
        Warnning,

        /// <summary>
        /// 条件满足
        /// </summary>
        ConditionOk,

        /// <summary>
        /// 条件不满足
        /// </summary>
        OutOfPeriod,

        /// <summary>
        /// 强制执行完成
        /// </summary>
        ForceOk,

        /// <summary>
        /// 任务级成功
        /// </summary>
        DisTaskOk,

        /// <summary>
        /// 计量循环完成
        /// </summary>
        CycleBreakOk,

        /// <summary>
        /// 排队中
        /// </summary>
        Waiting,

        /// <summary>
        /// 等待用户确认
        /// </summary>
        WaitingUser,

        #endregion

        /// <summary>
        /// Stays last; with 5 attribute entries and 16 basic states its value is 21, usable as a
        /// count or array length.
        /// </summary>
        endvalue
    }
}
