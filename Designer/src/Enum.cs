namespace Designer
{
    /// <summary>
    /// 停靠面板内容类型
    /// </summary>
    public enum AvalonDockContentType : int
    {
        /// <summary>
        /// 资源树
        /// </summary>
        DockableContentResourceTree = 0,
        /// <summary>
        /// 错误提示框
        /// </summary>
        DockableContentErrMsg = 1,
        /// <summary>
        /// 工具箱
        /// </summary>
        DockableContentNodeBox = 2,
        /// <summary>
        /// 属性编辑框
        /// </summary>
        DockableContentProperty = 3,
        /// <summary>
        /// 编辑变量框
        /// </summary>
        DocumentContentEditVariable = 4,
        /// <summary>
        /// 流程设计框
        /// </summary>
        DocumentContentModulDesigner = 5,
        /// <summary>
        /// 搜索框
        /// </summary>
        DockableContentSearchResult = 6,
        /// <summary>
        /// 流程编译信息框
        /// </summary>
        DockableContentFlowCompileInfo = 7


    }

    /// <summary>
    /// 处理范围
    /// </summary>
    public enum DealRange : int
    {
        /// <summary>
        /// 当前文档
        /// </summary>
        currdocument = 0,
        /// <summary>
        /// 当前流程
        /// </summary>
        currflow = 1,
        /// <summary>
        /// 当前应用
        /// </summary>
        currapp = 2,
        /// <summary>
        /// 所有打开的文档
        /// </summary>
        allopendocument = 3,
        /// <summary>
        /// 当前签出的文档
        /// </summary>
        currcheckoutdocument = 4,
        /// <summary>
        /// 当前签出的流程
        /// </summary>
        currcheckoutflow = 5,

        /// <summary>
        /// All checked-out flows. The enum is declared with an int base and every member carries an
        /// explicit number, so each value stays fixed even if members are reordered; keep numbers
        /// unique and add new scopes after the highest one.
        /// </summary>
        allcheckoutflow = 6,
        /// <summary>
        /// All checked-out open documents. The values run from 0 to 7 without gaps, so any code
        /// that iterates over them or checks a range depends on that sequence.
        /// </summary>
        allcheckoutopendocument = 7
    }
}
