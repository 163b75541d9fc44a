namespace Designer
{
    public class SystemReLoginCommand : DesignerCommand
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
