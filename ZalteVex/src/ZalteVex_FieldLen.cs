/*
 * Holds maximum text lengths as int constants, grouped in one static class per entity: control
 * node, application, job type, job node, flow, parameter and modul. It also holds enums that
 * number flow fields and flow states. Nothing here checks a length; a caller compares its text
 * against the matching constant. Because these are const, their values are copied into each
 * calling assembly when it compiles, so changing one needs those callers rebuilt too.
 */
using System;
using System.ComponentModel;

namespace ZalteVex
{
    #region 代码 宏定义常量
    #region 与效能 字段一致，文本数据不超出约束长度

    #region 节点相关字段约束
    /// <summary>
    /// 节点相关字段约束
    /// </summary>
    [Serializable]
    public static class CIRCtlNodeFieldLen
    {
        /// <summary>
        /// 节点名称
        /// </summary>
        public const int M_FLEN_CTLNODE_Name = 30;
        /// <summary>
        /// 节点说明
        /// </summary>
        public const int M_FLEN_CTLNODE_Desc = 100;
        /// <summary>
        /// ip地址
        /// </summary>
        public const int M_FLEN_CTLNODE_IP = 20;

    }
    #endregion
    #region 应用相关字段约束
    /// <summary>
    /// 应用相关字段约束     
    /// </summary>
    [Serializable]
    public static class CIRAppFieldLen
    {
        /// <summary>
        /// Application node names are limited to 20, shorter than the 30 allowed by
        /// CIRCtlNodeFieldLen.M_FLEN_CTLNODE_Name.
        /// </summary>
        public const int M_FLEN_App_NodeName = 20;
        /// <summary>
        /// Matches the 100 used for every other description limit in this file: control node, job
        /// node, flow, parameter and modul.
        /// </summary>
        public const int M_FLEN_App_Desc = 100;
    }
    #endregion


    #region 作业类型字段约束
    /// <summary>
    /// 作业类型字段约束   
    /// </summary>
    [Serializable]
    public static class CIRJobTypeFieldLen
    {
        /// <summary>
        /// Same limit of 10 as CIRJobNodeFieldLen.M_FLEN_Node_TypeName, so a type name that fits
        /// here also fits that job node limit.
        /// </summary>
        public const int M_FLEN_JOBTYPE_TypeName = 10;
        public const int M_FLEN_JOBTYPE_PluginName = 200;
        public const int M_FLEN_JOBTYPE_StopPlugin = 200;
        /// <summary>
        /// A job type's default parameter text allows 300, while job nodes allow 1000 for
        /// M_FLEN_Node_Para and 500 for M_FLEN_Node_ExpPara. Node text longer than 300 therefore
        /// would not fit these job type limits.
        /// </summary>
        public const int M_FLEN_JOBTYPE_DefaultPara = 300;
        public const int M_FLEN_JOBTYPE_DefaultExpPara = 300;
        /// <summary>
        /// The four return-value limits (success, error, failed, warnning) are each 50.
        /// </summary>
        public const int M_FLEN_JOBTYPE_SuccessV = 50;
        public const int M_FLEN_JOBTYPE_ErrorV = 50;
        public const int M_FLEN_JOBTYPE_FailedV = 50;
        public const int M_FLEN_JOBTYPE_WarnningV = 50;
        public const int M_FLEN_JOBTYPE_Description = 300;

    }
    #endregion

    #region 作业节点字段约束
    /// <summary>
    /// 作业节点字段约束   
    /// </summary>
    [Serializable]
    public static class CIRJobNodeFieldLen
    {
        /// <summary>
        /// Job node names allow 60, twice the 30 for control node names and more than the 40 for
        /// flow names.
        /// </summary>
        public const int M_FLEN_Node_NodeName = 60;
        public const int M_FLEN_Node_JobDesc = 100;
        public const int M_FLEN_Node_BeginTime = 20;
        public const int M_FLEN_Node_EndTime = 20;
        public const int M_FLEN_Node_Ostr = 100;
        /// <summary>
        /// Lean and condition text share the 300 limit, while ostr at M_FLEN_Node_Ostr allows 100.
        /// </summary>
        public const int M_FLEN_Node_Lean = 300;
        public const int M_FLEN_Node_Period = 50;
        public const int M_FLEN_Node_TimingPlan = 50;
        public const int M_FLEN_Node_Condition = 300;
        public const int M_FLEN_Node_RunMsg = 100;
        public const int M_FLEN_Node_TypeName = 10;
        public const int M_FLEN_Node_ProgName = 200;
        /// <summary>
        /// At 1000, this is the largest limit in the file.
        /// </summary>
        public const int M_FLEN_Node_Para = 1000;
        public const int M_FLEN_Node_ExpPara = 500;
        public const int M_FLEN_Node_MoniTitle = 50;
        public const int M_FLEN_Node_AgentID = 50;
        public const int M_FLEN_Node_HostUser = 50;
        public const int M_FLEN_Node_IgnoreErr = 200;
        public const int M_FLEN_Node_PrevShell = 200;
        public const int M_FLEN_Node_NextShell = 200;
        public const int M_FLEN_Node_SplitCount = 50;
        public const int M_FLEN_Node_CycleBreak = 200;
        public const int M_FLEN_Node_BOOLEAN = 10;
        public const int M_FLEN_Node_RetValue = 100;

    }
    #endregion


    #region 流程字段约束
    /// <summary>
    /// 流程字段约束     
    /// </summary>
    [Serializable]
    public static class CIRFlowFieldLen
    {
        /// <summary>
        /// Flow names allow 40, between the 30 for control node and modul names and the 60 for job
        /// node names.
        /// </summary>
        public const int M_FLEN_FLOWINFO_Name = 40;
        public const int M_FLEN_FLOWINFO_Desc = 100;
    }
    #endregion

    #region 参数字段约束
    /// <summary>
    /// 参数字段约束   
    /// </summary>
    [Serializable]
    public static class CIRParaFieldLen
    {
        /// <summary>
        /// A parameter value may be four times as long as its name (200 against 50).
        /// </summary>
        public const int M_FLEN_PARA_Name = 50;
        public const int M_FLEN_PARA_Value = 200;
        public const int M_FLEN_PARA_Desc = 100;
    }
    #endregion
    #region 域字段常量定义
    /// <summary>
    /// 域字段常量定义    
    /// </summary>
    [Serializable]
    public static class CIRModulFieldLen
    {
        public const int M_FLEN_MODUL_Name = 30;
        public const int M_FLEN_MODUL_Desc = 100;
    }
    #endregion
    #endregion
    #endregion

    #region 开关宏

    /// <summary>
    /// 流程字段ID   
    /// </summary>
    public enum EFlowFieldID
    {

        /// <summary>
        /// 流程名称
        /// </summary>
        FlowName = 0,
        /// <summary>
        /// 流程日期类型
        /// </summary>
        DateType = 1,
        /// <summary>
        /// 流程描述
        /// </summary>
        Desc = 2,

        /// <summary>
        /// 入口域名
        /// </summary>
        StartModul = 3,

        /// <summary>
        /// 并发作业数
        /// </summary>
        MaxJob = 4,

        /// <summary>
        /// 保存的日志时间
        /// </summary>
        LogSaveDays = 5,

        /// <summary>
        /// 是否是子流程
        /// </summary>
        IsSubFlow = 6,

        /// <summary>
        /// 状态
        /// </summary>
        State = 7,

        /// <summary>
        /// 运行模式
        /// </summary>
        RunMode = 8,

        /// <summary>
        /// 运行批次(用队列)
        /// </summary>
        CtlBatch = 9,
        /// <summary>
        /// 创建者
        /// </summary>
        CreateUser = 10,

        /// <summary>
        /// 用户组
        /// </summary>
        UserGroups = 11,

        /// <summary>
        /// 可用用户
        /// </summary>
        Owners = 12,

        /// <summary>
        /// 创建时间
        /// </summary>
        CreateTime = 13,

        /// <summary>
        /// 权限
        /// </summary>
        Privilege = 14,

        /// <summary>
        /// Members are numbered explicitly from 0 to 15, so IsCheckout is the highest. A new field
        /// needs a value above 15 to keep the existing numbers unchanged.
        /// </summary>
        IsCheckout = 15 //是否签出

    }
    /// <summary>
    /// 流程状态常量定义
    /// </summary>
    public enum EFlowState
    {
        /// <summary>
        /// 正在运行
        /// </summary>
        [Description("正在运行")]
        fstInit = 0,

        /// <summary>
        /// 暂停状态
        /// </summary>
        [Description("暂停")]
        fstPause = 1,

        /// <summary>
        /// 正在运行
        /// </summary>
        [Description("正在运行")]
        fstRunning = 2,

        /// <summary>
        ///  开始节点开始运行
        /// </summary>
        [Description("正在运行")]
        fstBeginning = 3,

        /// <summary>
        /// 流程结束节点开始正在运动
        /// </summary>
        [Description("正在运行")]
        fstEndding = 4,

        /// <summary>
        /// 每10S判断是否需要启动业务
        /// </summary>
        [Description("正在运行")]
        fstIdle = 5,

        /// <summary>
        ///  手工退出状态
        /// </summary>
        [Description("已退出")]
        fstQuit = 6,

        /// <summary>
        /// 流程结束
        /// </summary>
        [Description("已结束")]
        fstEnd = 7,

        /// <summary>
        /// 流程异常退出中，正在清场
        /// </summary>
        [Description("正在运行")]
        fstQuitting = 8,

        /// <summary>
        /// 锁定流程
        /// </summary>
        [Description("锁定")]
        fstLock = 9
    }
    #endregion
}
