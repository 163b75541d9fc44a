/*
 * Quits the designer by closing the main form from Run.
 */
namespace Designer
{
    /// <summary>
    /// 退出设计器
    /// </summary>
    public class DesignerQuitCommand : DesignerCommand
    {
        public override void Run()
        {
            Global.MainForm.Close();
        }
    }
}
