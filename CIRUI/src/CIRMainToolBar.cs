namespace CIRUI
{
    /// <summary>
    /// 主窗口的工具栏，放在 CIRToolBarContainer 中
    /// </summary>
    public class CIRMainToolBar : CIRToolBar
    {
        public CIRMainToolBar()
        {
            Height = 28;
        }
    }
}
