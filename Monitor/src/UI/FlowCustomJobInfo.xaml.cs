/*
 * Shows one job's description, name, type, module and title in text boxes, and SetEmptyValue
 * blanks them all.
 */
namespace Monitor.UI
{
    using ZalteVex;

    public partial class FlowCustomJobInfo
    {

        /// <summary>
        /// 设置信息
        /// </summary>
        public CData_Job MJob
        {
            set
            {
                // A null job leaves the current text unchanged, so callers clear it first with
                // SetEmptyValue.
                if (value == null)
                {
                    return;
                }
                mCIRTextBoxDesc.Text = value.Desc;
                mCIRTextBoxJobName.Text = value.Name;
                mCIRTextBoxJobType.Text = value.TypeName;
                mCIRTextBoxModulName.Text = value.ModulName;
                mCIRTextBoxTitle.Text = value.MoniTitle.value;
            }
        }

        /// <summary>
        /// 设置空值
        /// </summary>
        public void SetEmptyValue()
        {
            mCIRTextBoxDesc.Text = string.Empty;
            mCIRTextBoxJobName.Text = string.Empty;
            // The job number box is only cleared here. The MJob setter never fills it.
            mCIRTextBoxJobNo.Text = string.Empty;
            mCIRTextBoxJobType.Text = string.Empty;
            mCIRTextBoxModulName.Text = string.Empty;
            mCIRTextBoxTitle.Text = string.Empty;
        }

        public FlowCustomJobInfo()
        {
            InitializeComponent();
        }
    }
}
