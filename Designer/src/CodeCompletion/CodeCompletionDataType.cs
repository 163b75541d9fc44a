namespace Designer.CodeCompletion
{
    /// <summary>
    /// 代码对象类型
    /// </summary>
    public enum CodeCompletionDataType
    {
        /// <summary>
        /// 作业节点
        /// </summary>
        JobNode = 0,

        /// <summary>
        /// 属性
        /// </summary>
        Property = 1
    }
}
