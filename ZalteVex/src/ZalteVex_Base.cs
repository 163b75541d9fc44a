/*
 * Declares the shared enums for control node type, attribute value flag and business point type.
 * It also declares plain serializable structs for attribute values, points, parameters, control
 * nodes and applications. The structs are mutable value types with public fields, so a copy taken
 * from a list or property is independent, and changing it leaves the source untouched.
 */
using System;
using System.ComponentModel;

namespace ZalteVex
{
    #region 代码 宏定义常量
    #region 与效能 字段一致，文本数据不超出约束长度

    /// <summary>
    /// 节点类型
    /// </summary>
    public enum ECtlNodeType
    {
        /// <summary>
        /// cntNotDefine is 0, which is what the type field of a default Stru_CtlNodedd holds.
        /// </summary>
        [Description("未定义")]
        cntNotDefine = 0,
        [Description("EM")]
        cntEM = 1,
        [Description("调度服务")]
        cntServer = 2,
        [Description("主代理")]
        cntMAgent = 3,
        [Description("从代理")]
        cntSAgent = 4
    }

    /// <summary>
    /// 属性值标志：默认、继承、自有
    /// </summary>
    public enum EValueFlag
    {
        /// <summary>
        /// vfDefault is 0, so a default CAttrValue&lt;T&gt; reads as vfDefault with a default
        /// value.
        /// </summary>
        vfDefault = 0,
        vfInherit = 1,
        vfSelf = 2
    }
    #endregion


    #endregion

    #region 数据结构

    /// <summary>
    /// 属性值 ,继承与自有
    /// </summary>
    [Serializable]
    public struct CAttrValue<T>
    {
        /// <summary>
        /// 数值
        /// </summary>
        public T value;
        /// <summary>
        /// 标志，继承与自有
        /// </summary>
        public EValueFlag vflag;
    }

    /// <summary>
    /// 坐标点定义
    /// </summary>
    [Serializable]
    public struct CPoint
    {
        /// <summary>
        /// x:横坐标
        /// </summary>
        public Int32 x;
        /// <summary>
        /// y:纵坐标
        /// </summary>
        public Int32 y;
    }


    [Serializable]
    public struct StructPara
    {
        public string ParaName;
        public string ParaValue;
        /// <summary>
        /// 变量类型:普通 | 日期
        /// </summary>
        public ParaType ParaType;
        /// <summary>
        /// 流程中变量范围:公共 | 私有
        /// </summary>
        public ParaScope ParaScope;
        /// <summary>
        /// 是否加密
        /// </summary>
        public bool IsEncryption;
        /// <summary>
        /// 说明
        /// </summary>
        public string Desc;
    }

    /// <summary>
    /// 节点定义
    /// </summary>
    [Serializable]
    public struct Stru_CtlNodedd
    {
        public Int32 ctlnid;
        public string name;
        public string ip;
        public Int32 port;
        /// <summary>
        /// Unlike stru_App.svrname, which is a string, this svrname is an Int32.
        /// </summary>
        public Int32 svrname;
        public ECtlNodeType type;
        public ECtlNodeState state;
        public string lastnode;
    }
    [Serializable]
    public struct stru_App
    {
        public Int32 appid;
        public string svrname;
        public string appname;
        public string appbz;
    }
    #endregion

    /// <summary>
    /// Values are 5, 6 and 7; no member is 0, so a default EBussPointType matches none of them.
    /// </summary>
    public enum EBussPointType 
    {
        [Description("开始节点")]
        M_Anly_BEFlag_Begin = 0x0005,
        [Description("结束节点")]
        M_Anly_BEFlag_End = 0x0006,
        [Description("自定义节点")]
        CUS = 0x0007,
    }
}
