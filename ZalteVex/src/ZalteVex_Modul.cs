namespace ZalteVex
{
    #region 开关宏

    /// <summary>
    /// 域变更类型
    /// </summary>
    public enum EModulChangeType
    {

        /// <summary>
        /// 增加
        /// </summary>
        Add = 0,

        /// <summary>
        /// 删除
        /// </summary>
        Delete = 1
    }
    /// <summary>
    /// 域
    /// </summary> 
    public enum EModulFieldID
    {
        /// <summary>
        /// 域名
        /// </summary>
        ModulName = 0,

        /// <summary>
        /// 定义
        /// </summary>
        XMLString = 1,

        /// <summary>
        /// 描述
        /// </summary>
        Desc = 2,
        /// <summary>
        /// 总数
        /// </summary>
        Total = 3
    }
    #endregion
}
