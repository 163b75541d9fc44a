namespace Designer
{
    public class DesignerReloginCommand : DesignerCommand
    {
        public override void Run()
        {
        }
    }
}
