namespace CIRResources
{
    /// <summary>
    /// 节点类型
    /// </summary>
    public enum EJobNodeImageType
    {
        /// <summary>
        /// 串行
        /// </summary>
        Serial,

        /// <summary>
        /// 并行
        /// </summary>
        Parallel,

        /// <summary>
        /// 开始
        /// </summary>
        Begin,

        /// <summary>
        /// 结束
        /// </summary>
        End,

        /// <summary>
        /// 作业
        /// </summary>
        Job,

        /// <summary>
        /// 包含
        /// </summary>
        Include,

        /// <summary>
        /// 子流程
        /// </summary>
        Flow,

        /// <summary>
        /// 守时
        /// </summary>
        Timer,

        /// <summary>
        /// 空作业节点
        /// </summary>
        NullJob,

        /// <summary>
        /// 引用
        /// </summary>
        Pointer,

        /// <summary>
        /// 自处理消息
        /// </summary>
        SelfMsg,

        /// <summary>
        /// 监听文件
        /// </summary>
        FileWatch,

        /// <summary>
        /// 判断状态
        /// </summary>
        DoneJob,

        /// <summary>
        /// 设置变量
        /// </summary>
        ModiVarV,

        /// <summary>
        /// 事件发布
        /// </summary>
        SendEvent,

        /// <summary>
        /// 监听事件
        /// </summary>
        RecvEvent,

        /// <summary>
        /// FTP Get
        /// </summary>
        FTPGet,

        /// <summary>
        /// FTP Put
        /// </summary>
        FTPPut,

        /// <summary>
        /// TCC Monitor
        /// </summary>
        MoniTCC,

        /// <summary>
        /// 分布式文件系统 Get
        /// </summary>
        FTMSGet,

        /// <summary>
        /// 分布式文件系统 Put
        /// </summary>
        FTMSPut,

        /// <summary>
        /// 无效节点
        /// </summary>
        disable,

        /// <summary>
        /// Stays last; with 22 node types before it its value is 22, usable as a count or array
        /// bound.
        /// </summary>
        endvalue
    }
}
