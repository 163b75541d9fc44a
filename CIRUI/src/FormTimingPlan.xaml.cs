/*
 * Edits a timing plan in a dialog. The time base picker, its enable check box, the unit combo box
 * and the span text are folded into one string. That string is shown live in txtExpressionText and
 * handed back through the shared TimingPlanValueTran object. The constructor loads the current
 * string from that object into the controls, and every control change rebuilds the string for the
 * preview. Only the OK handler writes the rebuilt string back before closing, so after a cancel
 * the caller still sees the old value.
 */
using CIRResources;
using System.Windows;
using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// FormTimingPlan.xaml 的交互逻辑
    /// </summary>
    public partial class FormTimingPlan : Window
    {
        /// <summary>
        /// Shared with the caller; it is read once in the constructor and written only when the
        /// user confirms.
        /// </summary>
        private TimingPlanValueTran ValueTran;
        string TimingPlanValue
        {
            get
            {
                CIRComboBoxItem cboUnitSelectedItem = cboUnit.SelectedItem as CIRComboBoxItem;
                string txtTimeBaseText = string.Empty;
                // An unchecked box stores "*" instead of a time, so the setter can restore the
                // disabled state from the string alone.
                if (chkEnableTimeBase.IsChecked.Value)
                {
                    txtTimeBaseText = txtTimeBase.Expression;
                }
                else
                {
                    txtTimeBaseText = "*";
                }
                // The three fields are joined by two spaces, e.g. time base 083000, a unit whose
                // Tag is U and span 10 give "083000  U  10".
                return string.Format("{0}  {1}  {2}", txtTimeBaseText, cboUnitSelectedItem.Tag.ToString(), txtSpan.Text);
            }
            set
            {
                // Splitting on single spaces with empty entries removed undoes the getter's
                // double-space separator. Any count other than three fields falls to the default
                // branch.
                string[] arrText = value.Split(new string[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);
                if (arrText.Length == 3)
                {
                    if (arrText[0].Equals("*"))
                    {
                        txtTimeBase.IsReadOnly = true;
                        chkEnableTimeBase.IsChecked = false;
                        txtTimeBase.Expression = "";
                    }
                    else
                    {
                        txtTimeBase.IsReadOnly = false;
                        chkEnableTimeBase.IsChecked = true;
                        txtTimeBase.Expression = arrText[0];
                    }
                    // A unit tag not found among the items leaves the current selection as it is.
                    foreach (CIRComboBoxItem item in cboUnit.Items)
                    {
                        if (item.Tag.ToString() == arrText[1])
                        {
                            item.IsSelected = true;
                            break;
                        }
                    }
                    txtSpan.Text = arrText[2];
                }
                else
                {
                    // Malformed or empty input clears the time base and puts 10 in the span.
                    txtTimeBase.IsReadOnly = false;
                    txtTimeBase.Expression = "";
                    chkEnableTimeBase.IsEnabled = true;
                    txtSpan.Text = "10";
                }
            }
        }

        public bool IsReadOnly
        {
            set
            {
                txtTimeBase.IsReadOnly = value;
                chkEnableTimeBase.IsEnabled = !value;
                txtSpan.IsReadOnly = value;
                btnOK.IsEnabled = !value;
                cboUnit.IsEnabled = !value;
            }
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        private void Button_Click_1(object sender, System.Windows.RoutedEventArgs e)
        {
            ValueTran.TimingPlanValue = TimingPlanValue;
            this.Close();
        }

        public FormTimingPlan(TimingPlanValueTran valuetran)
        {
            this.ValueTran = valuetran;
            this.InitializeComponent();
            // Handlers are attached after InitializeComponent, which creates the controls, and
            // before the initial value is loaded, so loading it also fills the preview text.
            this.txtTimeBase.ValueChanged += txtTimeBase_ValueChanged;
            this.txtSpan.TextChanged += txtSpan_TextChanged;
            this.cboUnit.SelectionChanged += cboUnit_SelectionChanged;
            this.TimingPlanValue = ValueTran.TimingPlanValue;
        }

        private void chkEnableTimeBase_Click(object sender, RoutedEventArgs e)
        {
            CIRCheckBox chk = (CIRCheckBox)sender;
            if (chk == null)
            {
                return;
            }
            txtTimeBase.IsReadOnly = !chk.IsChecked.Value;
            txtExpressionText.Text = TimingPlanValue;
        }

        private void cboUnit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            txtExpressionText.Text = TimingPlanValue;
        }

        private void txtSpan_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtExpressionText.Text = TimingPlanValue;
        }

        private void txtTimeBase_ValueChanged(object sender, System.EventArgs e)
        {
            txtExpressionText.Text = TimingPlanValue;
        }
    }
}
