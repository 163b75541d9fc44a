namespace Designer
{
    public class SystemLoginoffCommand : DesignerCommand
    {
        #region override
        /// <summary>
        /// Has no action.
        /// </summary>
        public override void Run()
        {
        }
        #endregion
    }
}
