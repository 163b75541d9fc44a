namespace Designer
{
    /// <summary>
    /// 作业节点写属性接口
    /// </summary>
    public interface IJobSettings
    {
        /// <summary>
        /// 调度程序名称
        /// </summary>
        string ProgName { get; set; }
        /// <summary>
        /// 作业描述
        /// </summary>
        string JobDesc { get; set; }
        /// <summary>
        /// 调度程序类型
        /// </summary>
        int TypeName { get; set; }
        /// <summary>
        /// 代理主机信息
        /// </summary>
        SpellingAgentID AgentID { get; }
        /// <summary>
        /// 执行主机用户信息
        /// </summary>
        SpellingHostUser HostUser { get; }
        /// <summary>
        /// 节点名称
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// 作业执行参数
        /// </summary>
        SpellingPara Para { get; }
        /// <summary>
        /// 作业前置参数
        /// </summary>
        SpellingExpPara ExpPara { get; }
        /// <summary>
        /// 前置条件
        /// </summary>
        string Lean { get; }
        /// <summary>
        /// 后置条件
        /// </summary>
        string Ostr { get; }
        /// <summary>
        /// 参考周期
        /// </summary>
        SpellingPeriod Period { get; }
        /// <summary>
        /// 时间配置
        /// </summary>
        SpellingDateType DateType { get; }
        /// <summary>
        /// 尝试执行次数
        /// </summary>
        SpellingMaxNum MaxNum { get; }
        /// <summary>
        /// 重试间隔
        /// </summary>
        SpellingErrDelay ErrDelay { get; }
        /// <summary>
        /// 优先级
        /// </summary>
        SpellingPriority Priority { get; }
        /// <summary>
        /// 错误忽略
        /// </summary>
        SpellingIgnoreErr IgnoreErr { get; }
        /// <summary>
        /// 算法执行次数
        /// </summary>
        int CycleCount { get; }
        /// <summary>
        /// 算法间隔时间
        /// </summary>
        int CycleInterval { get; }
        /// <summary>
        /// 未完中断
        /// </summary>
        string CycleBreak { get; }
        /// <summary>
        /// 自动循环
        /// </summary>
        string AutoRun { get; }
        /// <summary>
        /// 是否拆分
        /// </summary>
        string IsSplit { get; }
        /// <summary>
        /// 拆分个数
        /// </summary>
        string SplitCount { get; }
        /// <summary>
        /// 作业超时（分钟）
        /// </summary>
        int Timeout { get; }
        /// <summary>
        /// 执行环境变量
        /// </summary>
        SpellingCondition Condition { get; }
        /// <summary>
        /// 定时计划
        /// </summary>
        SpellingTimingPlan TimingPlan { get; }
        /// <summary>
        /// 专用资源
        /// </summary>
        SpellingVirResource VirResource { get; }
        /// <summary>
        /// 监控项
        /// </summary>
        SpellingMoniTitle MoniTitle { get; }
    }
}
