namespace ZalteVex
{
    #region 开关宏

    /// <summary>
    /// Default is 0, so default(EICONFlag) means the default icon.
    /// </summary>
    public enum EICONFlag
    {
        Default = 0,
        Define = 1
    }

    /// <summary>
    /// 流程变更类型
    /// </summary>
    public enum EFlowChangeType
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
    #endregion

    #region 数据结构


    #endregion
}
