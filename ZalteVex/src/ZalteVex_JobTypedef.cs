using System;

namespace ZalteVex
{
    #region 数据结构

    /// <summary>
    /// 编译状态
    /// </summary>
    internal enum CompileFlag
    {
        /// <summary>
        /// Modul takes the next value, 1.
        /// </summary>
        String=0,
        Modul,
    }
    #endregion

    #region 开关宏

    /// <summary>
    /// 编译信息类型    
    /// </summary>
    public enum EComileInfoType
    {

        /// <summary>
        /// 错误信息
        /// </summary>
        Error = 0,

        /// <summary>
        /// 警告信息
        /// </summary>
        Warnning = 1,

        /// <summary>
        /// 消息
        /// </summary>
        Message = 2
    }

    /// <summary>
    ///作业任务业务逻辑(用于UI界面控制)
    /// </summary>
    public enum EJobNodeAttr
    {
        /// <summary>
        /// 普通作业节点
        /// </summary>
        jnaJobNode = 0,

        /// <summary>
        /// 作业组节点
        /// </summary>
        jnaGroupNode = 1,

        /// <summary>
        /// 注释节点
        /// </summary>
        jnaComment = 2,

        /// <summary>
        /// xml流程图形信息
        /// </summary>
        jnaXmlDeclaration = 3,

        /// <summary>
        /// 子程序、子程序结束、循环组结束节点（血缘推导 SmartLineage 按此区分）
        /// </summary>
        子程序 = 4,
        子程序结束 = 5,
        循环组结束 = 6
    }
    #endregion
}
