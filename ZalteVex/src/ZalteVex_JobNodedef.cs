/*
 * Numbers the run states, enable flags, attributes, run kinds, monitor states and allowed
 * operations of a job node, many with Description display text. EJobAttribute and EJobRunAttr take
 * implicit values counted from 0 in declaration order, so inserting or reordering their members
 * changes every later number. EJobRunState uses negative codes and positive hex codes from 0x001
 * to 0x02E. ZalteVexSequenceJobBatch reads that state when it picks a block colour.
 */
using System.ComponentModel;

namespace ZalteVex
{
    #region 开关宏

    #region 需要与CIR域服务端保持一致
    /// <summary>
    /// 运行状态
    /// </summary>
    public enum EJobRunState
    {
        /// <summary>
        /// Negative codes run from -1 to -10, then -90 and -100; no member has -6.
        /// </summary>
        jrsNetErr = -1,

        jrsNOCOMMFILE = -2,

        jrsNOPLUGIN = -3,

        jrsCTLNODEERR = -4,

        jrsMSGERR = -5,

        jrsSYSOERR = -7,

        jrsNOISSUE = -8,

        jrsROUTEERR = -9,

        jrsNONETINFO = -10,

        jrsREDO = -90,

        jrsOTHER = -100,


        /// <summary>
        /// Positive codes in decimal: INIT 1, WAITMANRUN 2, SYSBUSS 5, RUNNING 10, CYCLE 11, ERR
        /// 20, BRKERR 25, FAILED 29.
        /// </summary>
        jrsINIT = 0x001,

        jrsWAITMANRUN = 0x002,

        jrsSYSBUSS = 0x005,

        jrsRUNNING = 0x00A,
        jrsCYCLE = 0x00B,

        jrsERR = 0x014,

        jrsBRKERR = 0x019,

        jrsFAILED = 0x01d,

        /// <summary>
        /// 0x028 is 40; ZalteVexSequenceJobBatch colours only this exact state green, so FORCEOK,
        /// IGNOREERR and the other pass states show the failure colour.
        /// </summary>
        jrsSUCCESS = 0x028,

        /// <summary>
        /// Continuing after SUCCESS (40): OKPERIOD 41, IGNOREERR 42, DISABLE 43, FORCEOK 44,
        /// BRKCYCLE 45, IGNCONDITION 46.
        /// </summary>
        jrsOKPERIOD = 0x029,

        jrsIGNOREERR = 0x02A,

        jrsDISABLE = 0x02B,

        jrsFORCEOK = 0x02C,

        jrsBRKCYCLE = 0x02D,

        jrsIGNCONDITION = 0x02E
    }


    /// <summary>
    ///作业启用状态
    /// </summary>
    public enum EJobEnable
    {
        /// <summary>
        ///有效
        /// </summary>
        [Description("有效")]
        Enabled = 1,
        /// <summary>
        ///永久无效
        /// </summary>
        [Description("永久无效")]
        Disabled = 0,
        /// <summary>
        ///本轮无效
        /// </summary>
        [Description("本轮无效")]
        OnceDisable = 2
    }

    /// <summary>
    /// 作业属性开关宏定义常量
    /// </summary>
    public enum EJobAttribute
    {
        /// <summary>
        /// Implicit values start here at 0 and count up, so monititle is 32 and IsEnable, the last,
        /// is 42.
        /// </summary>
        [Description("节点名称")]
        name,
        [Description("程序名称")]
        progname,
        [Description("参数")]
        para,
        [Description("环境参数")]
        exppara,
        [Description("节点描述")]
        jobdesc,
        [Description("自动运行")]
        autorun,
        [Description("前置shell")]
        prevshell,
        [Description("后置shell")]
        nextshell,
        [Description("代理服务器ID")]
        agentid,
        [Description("主机(远程)用户")]
        hostuser,
        [Description("计划判断日期变量")]
        datetype,
        [Description("执行计划")]
        period,
        [Description("定时间隔")]
        timingplan,
        [Description("依赖信息")]
        lean,
        [Description("互斥信息")]
        ostr,
        [Description("作业错误重试延时")]
        errdelay,
        [Description("是否忽略错误")]
        ignoreerr,
        [Description("作业错误重试最大次数")]
        maxnum,
        [Description("循环次数")]
        cycle,
        [Description("循环次数，兼容cycle")]
        cyclecount,
        [Description("循环间隔")]
        cycleinterval,
        [Description("循环退出条件")]
        cyclebreak,
        [Description("是否分片")]
        issplit,
        [Description("分片数")]
        splitcount,
        [Description("优先级")]
        priority,
        [Description("作业超时（秒）")]
        timeout,
        [Description("虚拟资源消耗值")]
        virresource,
        [Description("自定义策略")]
        condition,
        [Description("运行成功返回信息")]
        successv,
        [Description("运行警告(忽略)返回信息")]
        warnningv,
        [Description("运行错误返回信息")]
        errorv,
        [Description("运行失败返回信息")]
        failedv,
        [Description("标签监控")]
        monititle,
        /// <summary>
        /// From TypeName (33) on, members carry no Description attribute, so looking one up for
        /// them finds none.
        /// </summary>
        TypeName,
        RunAttr,
        NodeAttr,
        RunState,
        LastRunState,
        RunMsg,
        CtlBatch,
        RunAgent,
        IsPause,
        IsEnable
    }

    /// <summary>
    ///作业运行属性开关宏定义常量
    /// </summary>
    public enum EJobRunAttr
    {
        /// <summary>
        /// By declaration order, jraJobNode is 0, jraSerial 1 and jraParallel 2.
        /// </summary>
        jraJobNode,
        jraSerial,
        jraParallel
    }
    #endregion
    #endregion

    /// <summary>
    /// 流程监控作业状态
    /// </summary>
    public enum EMoniJobStateType
    {
        [Description("未运行")]
        Norun = 0,

        [Description("等  待")]
        Waiting = 1,

        [Description("待确认")]
        WaitingUser = 2,

        [Description("正执行")]
        Running = 3,

        [Description("错  误")]
        Error = 4,

        [Description("失  败")]
        Fail = 5,

        [Description("成  功")]
        Success = 6,

        [Description("计划周期外")]
        OutOfPeriodOk = 7,

        [Description("警  告")]
        IgnoreErr = 8,

        [Description("无效作业")]
        DisTaskOk = 9,

        [Description("条件忽略通过")]
        ConditionOk = 10,

        [Description("循环中断通过")]
        CycleBreakOk = 11,

        [Description("强制通过")]
        ForceOk = 12,

        /// <summary>
        /// AllState (13) and Other (14) are ordinary members, so a loop over every value of this
        /// enum yields them along with the job states.
        /// </summary>
        [Description("所有状态")]
        AllState = 13,

        [Description("其它")]
        Other = 14
    }

    /// <summary>
    /// 作业可进行的操作
    /// </summary>
    public enum EJobPrivilege
    {
        /// <summary>
        /// FORCEOK is 0, so a default EJobPrivilege value means FORCEOK.
        /// </summary>
        [Description("强制通过")]
        FORCEOK = 0,
        [Description("锁定")]
        LOCK = 1,
        [Description("解除锁定")]
        FREE = 2,
        [Description("禁用")]
        DSBJOB = 3,
        [Description("启用")]
        ENBJOB = 4,
        [Description("禁用日期计划")]
        DSBJP = 5,
        [Description("启用日期计划")]
        ENBJP = 6,
        [Description("执行")]
        RUNJOB = 7,
        [Description("中断")]
        STOPJOB = 8,
        [Description("中断循环")]
        BREAKCYCLE = 9
    }

    /// <summary>
    /// 互斥信息使用标志
    /// </summary>
    public enum EOstrUserFlag
    {
        /// <summary>
        /// notuse is 0, so an unset EOstrUserFlag reads as notuse.
        /// </summary>
        notuse = 0,
        useed = 1
    }
}
