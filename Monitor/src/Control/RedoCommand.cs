/*
 * RunWithReport is overridden with an empty body; it does nothing.
 */
namespace Monitor.Control
{
    class RedoCommand:CommandBase
    {
        public override void RunWithReport(object param)
        {
          
        }
    }
}
