/*
 * Four monitor dialog kinds, valued 0 to 3 in declaration order.
 */
namespace Monitor
{
    /// <summary>
    /// 监控对话框类型
    /// </summary>
    public enum MoniWindowType
    {
        Total,
        JobRelation,
        Label,
        Status,
    }
}
