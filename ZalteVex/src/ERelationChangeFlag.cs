namespace ZalteVex
{
    #region 开关宏

    /// <summary>
    /// 变更类型     
    /// </summary>
    public enum ERelationChangeFlag
    {
        /// <summary>
        /// 增加
        /// </summary>
        Add = 0,

        /// <summary>
        /// 删除
        /// </summary>
        Delete = 1,

        /// <summary>
        /// 修改
        /// </summary>
        Move = 2
    }
    #endregion
}
