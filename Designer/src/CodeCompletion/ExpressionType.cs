namespace Designer.CodeCompletion
{
    /// <summary>
    /// 表达式类型
    /// </summary>
    public enum ExpressionType
    {
        /// <summary>
        /// 作业节点
        /// </summary>
        jobnode = 0,

        /// <summary>
        /// 属性
        /// </summary>
        property = 1,

        /// <summary>
        /// 关联节点
        /// </summary>
        relationnode = 2,

        /// <summary>
        /// 连接线
        /// </summary>
        relation = 3,

        /// <summary>
        /// 无
        /// </summary>
        none = 4,
    }
}
