using CIRUI;

namespace Monitor.UI
{
    /// <summary>
    /// 监控端按钮
    /// </summary>
    public class MonitorButton : CIRButton
    {
    }
}
