namespace Monitor.UI
{
    /// <summary>
    /// 窗口类型
    /// </summary>
    public enum EMoniWindowsType
    {
        /// <summary>
        /// Window types; MoniTitle has no descriptive comment of its own.
        /// </summary>
        MoniApp, //系统窗口
        MoniFlow,   //流程窗口
        MoniModul,//模块窗口
        MoniTitle,
        MoniJob, //作业窗口
        MoniGraph, //图形窗口
    }
}
