namespace CIRUI
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using FensaNia;


    /// <summary>
    /// The template may provide a Grid named ToolTipGird; when present, it shows the full text as
    /// its tooltip.
    /// </summary>
    [TemplatePart(Name = "ToolTipGird", Type = typeof(Grid)), TemplatePart(Name = "PART_Border", Type = typeof(Border))]
    public class CIRTextBox : TextBox
    {
        /// <summary>
        ///     Input Mode DependencyProperty
        /// </summary>
        public static readonly DependencyProperty InputModeProperty = DependencyProperty.Register("InputMode", typeof(EInputMode), typeof(CIRTextBox));

        /// <summary>
        ///     Is Required DependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsRequiredProperty = DependencyProperty.Register("IsRequired", typeof(bool), typeof(CIRTextBox));

        /// <summary>
        ///     Is Valid Input DependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsValidInputProperty = DependencyProperty.Register("IsValidInput", typeof(bool), typeof(CIRTextBox));

        /// <summary>
        ///     Last input
        /// </summary>
        private string lastInput = string.Empty;

        /// <summary>
        ///     Tool tip grid control
        /// </summary>
        private Grid gridToolTip;

        /// <summary>
        /// Initializes a new instance of the CIRTextBox class
        /// </summary>
        public CIRTextBox()
        {
            // Defaults are optional and valid. Validity is recomputed from ErrorMessage on every
            // read of IsValidInput.
            this.IsRequired = false;
            this.IsValidInput = true;

            // FindResource throws if the style key cannot be resolved from this control at
            // construction time.
            this.Style = this.FindResource("stylesCIRTextBox") as Style;

            this.TextChanged += new TextChangedEventHandler(CIRTextBox_TextChanged);
            this.GotFocus += new RoutedEventHandler(CIRTextBox_GotFocus);
            this.LostFocus += new RoutedEventHandler(CIRTextBox_LostFocus);
        }

        /// <summary>
        /// Gets or sets input mode
        /// </summary>
        public EInputMode InputMode
        {
            get
            {
                return (EInputMode)GetValue(InputModeProperty);
            }

            set
            {
                SetValue(InputModeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it's a required field
        /// </summary>
        public bool IsRequired
        {
            get
            {
                return (bool)GetValue(IsRequiredProperty);
            }

            set
            {
                SetValue(IsRequiredProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it's a valid input
        /// </summary>
        public bool IsValidInput
        {
            get
            {
                // Each read recomputes and stores validity, so the stored value always matches the
                // current text and state.
                this.IsValidInput = string.IsNullOrEmpty(this.ErrorMessage);
                return (bool)GetValue(IsValidInputProperty);
            }

            set
            {
                SetValue(IsValidInputProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets OnSubmit Event
        /// </summary>
        public event RoutedEventHandler OnSubmit;

        /// <summary>
        /// Gets or sets Text Property
        /// </summary>
        public new string Text
        {
            get
            {
                return base.Text;
            }

            set
            {
                base.Text = value;
                // Looked up on each set because the template part is null until a template is
                // applied; OnApplyTemplate repeats the set once it is.
                this.gridToolTip = this.GetTemplateChild("ToolTipGird") as Grid;

                if (this.gridToolTip != null)
                {
                    if (!string.IsNullOrEmpty(base.Text))
                    {
                        this.gridToolTip.ToolTip = this.Text;
                    }
                    else
                    {
                        this.gridToolTip.ToolTip = null;
                    }
                }
            }
        }

        /// <summary>
        ///     Gets Error Message
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                // Read-only or disabled boxes report no error, so they always count as valid.
                if (this.IsReadOnly || !this.IsEnabled)
                {
                    return string.Empty;
                }

                // The text is trimmed, so a value of only spaces fails the required check.
                if (this.IsRequired && string.IsNullOrEmpty(this.Text.Trim()))
                {
                    this.SetNotify();
                    return "该项为必填项";
                }

                // The enum's numeric value selects the rule. On failure, the enum's description is
                // the message, with a generic one as fallback.
                if (!PubBase.base_ValidateUserInput(this.Text, (int)this.InputMode))
                {
                    var error = ((Enum)this.InputMode).GetDescription();

                    if (string.IsNullOrEmpty(error))
                    {
                        error = "输入有误";
                    }

                    this.SetNotify();

                    return error;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// On Template Applied Override
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Reapplies the current text so the tooltip is set once the template part exists.
            this.Text = base.Text;
        }

        /// <summary>
        /// OnTextChanged Event
        /// </summary>
        /// <param name="sender"> Event Sender </param>
        /// <param name="e"> Event Argument </param>
        private void CIRTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Routes every edit through the Text setter so the tooltip follows the text.
            this.Text = base.Text;
        }

        /// <summary>
        /// Submit input and validate it
        /// </summary>
        /// <param name="sender"> Event Sender </param>
        /// <param name="e"> Event Argument </param>
        public void Submit(object sender, RoutedEventArgs e)
        {
            if (!this.IsReadOnly)
            {
                this.ValidInput();
            }
        }

        /// <summary>
        /// OnGotFocus Event
        /// </summary>
        /// <param name="sender"> Event Sender </param>
        /// <param name="e"> Event Argument </param>
        private void CIRTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // The text at focus time is the value restored if the edit proves invalid.
            this.lastInput = this.Text;
        }

        /// <summary>
        /// OnLostFocus Event
        /// </summary>
        /// <param name="sender"> Event Sender </param>
        /// <param name="e"> Event Argument </param>
        private void CIRTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the box validates it.
            this.Submit(sender, e);
        }

        /// <summary>
        ///  ValidInput 
        /// </summary>
        private void ValidInput()
        {
            // Invalid input reverts to the last accepted text, and valid input becomes the new
            // fallback. Reverting sets Text, which raises TextChanged again.
            if (!this.IsValidInput)
            {
                this.Text = this.lastInput;
            }
            else
            {
                this.lastInput = this.Text;
            }
        }

        /// <summary>
        ///  Display ToolTips With Error Message
        /// </summary>
        private void SetNotify()
        {
        }
    }
}
