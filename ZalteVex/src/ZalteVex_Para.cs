using System.ComponentModel;

namespace ZalteVex
{
    #region 开关宏
    /// <summary>
    /// 变量范围
    /// </summary>
    public enum ParaScope
    {
        /// <summary>
        /// 公共变量
        /// </summary>
        [Description("公共变量")]
        GLOBAL = 0,
        /// <summary>
        /// 私有变量
        /// </summary>
        [Description("私有变量")]
        PRIVATE = 1,
        /// <summary>
        /// 工程变量
        /// </summary>
        [Description("工程变量")]
        PROJECT = 2      

    }
    /// <summary>
    /// 变量类型
    /// </summary>
    public enum ParaType
    {
        /// <summary>
        /// 普通变量
        /// </summary>
        [Description("普通变量")]
        comm = 0,
        /// <summary>
        /// 逻辑日期
        /// </summary>
        [Description("逻辑日期")]
        date = 1,

        /// <summary>
        /// 常量
        /// </summary>
        [Description("常    量")]
        cont = 2
    }
    #endregion
}
