/*
 * Provides a time-of-day editor made of hour, minute and second text boxes, whose combined value
 * is exchanged as a six-character HHmmss string through Expression. Focus handlers record the last
 * focused box in textbox_index. The up and down buttons, or the arrow keys while focus is inside
 * the control, step that box with wraparound. ValueChanged is raised when any box loses focus and
 * after each step, so a host can rebuild its own value from Expression.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CIRUI
{
    /// <summary>
    /// TimePicker.xaml 的交互逻辑
    /// </summary>
    public partial class TimePicker : UserControl
    {
        /// <summary>
        /// 1, 2 and 3 stand for hour, minute and second; at 0 no box has been chosen yet and
        /// stepping does nothing.
        /// </summary>
        private int textbox_index = 0;//当前选中的Textbox

        public event EventHandler ValueChanged;//值编辑事件，在输入框失去焦点或数值被调整时触发

        /// <summary>
        /// Write-only switch that locks the three boxes and disables both step buttons together.
        /// </summary>
        public bool IsReadOnly
        {
            set
            {
                textbox_hour.IsReadOnly = value;
                textbox_minute.IsReadOnly = value;
                textbox_second.IsReadOnly = value;
                button_up.IsEnabled = !value;
                button_down.IsEnabled = !value;
            }
        }

        public string Expression
        {
            get
            {
                // Each part is padded to two digits, so hour 8, minute 30 and second 5 give
                // "083005"; a part longer than two characters is kept whole.
                return string.Format("{0}{1}{2}", textbox_hour.Text.PadLeft(2, '0'), textbox_minute.Text.PadLeft(2, '0'), textbox_second.Text.PadLeft(2, '0'));
            }
            set
            {
                // Exactly six characters are cut into three pairs, e.g. "235900" gives 23, 59 and
                // 00, and the digits are not checked here. Any other length, including empty,
                // loads the current time instead.
                if (value.Length == 6)
                {
                    textbox_hour.Text = value.Substring(0, 2);
                    textbox_minute.Text = value.Substring(2, 2);
                    textbox_second.Text = value.Substring(4, 2);
                }
                else
                {
                    initParameters();
                }
            }
        }

        public TimePicker()
        {
            InitializeComponent();

            textbox_hour.GotFocus += new RoutedEventHandler(textbox_hour_GotFocus);
            textbox_minute.GotFocus += new RoutedEventHandler(textbox_minute_GotFocus);
            textbox_second.GotFocus += new RoutedEventHandler(textbox_second_GotFocus);
            textbox_hour.LostFocus += new RoutedEventHandler(textbox_LostFocus);
            textbox_minute.LostFocus += new RoutedEventHandler(textbox_LostFocus);
            textbox_second.LostFocus += new RoutedEventHandler(textbox_LostFocus);
            // The window is only reachable once the control is in the visual tree. Removing the
            // handler before adding it keeps a repeated Loaded event from subscribing twice.
            Loaded += (s, args) =>
            {
                Window window = Window.GetWindow(this);
                if (window != null)
                {
                    window.KeyDown -= TimePicker_KeyDown;
                    window.KeyDown += TimePicker_KeyDown;

                }
            };
        }


        private void textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is CIRTextBox)
            {
                // Raised on leaving any of the three boxes, whether or not its text changed.
                if (ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }



        /// <summary>
        /// The three focus handlers set textbox_index, so the step buttons know which box was used
        /// last.
        /// </summary>
        private void textbox_second_GotFocus(object sender, RoutedEventArgs e)
        {
            textbox_index = 3;
        }

        private void textbox_minute_GotFocus(object sender, RoutedEventArgs e)
        {
            textbox_index = 2;
        }

        private void textbox_hour_GotFocus(object sender, RoutedEventArgs e)
        {
            textbox_index = 1;
        }

        /// <summary>
        /// Up and Down are passed to the button handlers with null arguments, which those handlers
        /// never read. The handler is on the window, so only the picker that holds the focus steps.
        /// </summary>
        private void TimePicker_KeyDown(object sender, KeyEventArgs e)
        {
            if (!this.IsKeyboardFocusWithin)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                button_up_Click(null, null);
            }
            else if (e.Key == Key.Down)
            {
                button_down_Click(null, null);
            }
        }

        /// <summary>
        /// Does nothing while textbox_index is 0 or any value other than 1 to 3; button_down_Click
        /// mirrors it with a decrease.
        /// </summary>
        private void button_up_Click(object sender, RoutedEventArgs e)
        {
            if (textbox_index == 1)
            {
                SetCIRTextBoxValue(textbox_hour, true);
            }
            else if (textbox_index == 2)
            {
                SetCIRTextBoxValue(textbox_minute, true);
            }
            else if (textbox_index == 3)
            {
                SetCIRTextBoxValue(textbox_second, true);
            }
        }

        private void button_down_Click(object sender, RoutedEventArgs e)
        {
            if (textbox_index == 1)
            {
                SetCIRTextBoxValue(textbox_hour, false);
            }
            else if (textbox_index == 2)
            {
                SetCIRTextBoxValue(textbox_minute, false);
            }
            else if (textbox_index == 3)
            {
                SetCIRTextBoxValue(textbox_second, false);
            }
        }

        /// <summary>
        /// Nothing happens unless the field text parses as an integer. The field is identified by its Name: hours wrap
        /// 23↔0 and the others wrap 59↔0.
        /// </summary>
        private void SetCIRTextBoxValue(CIRTextBox txtbox, bool isadd)
        {
            int value;
            if (!int.TryParse(txtbox.Text, out value))
            {
                return;
            }
            // Only the exact boundary values wrap; a number outside the range, such as 75 minutes,
            // just moves by one.
            if (txtbox.Name == "textbox_hour")
            {
                if (isadd)
                {
                    if (value == 23)
                    {
                        value = 0;
                    }
                    else
                    {
                        value = value + 1;
                    }
                }
                else
                {
                    if (value == 0)
                    {
                        value = 23;
                    }
                    else
                    {
                        value = value - 1;
                    }
                }
            }
            else
            {
                if (isadd)
                {
                    if (value == 59)
                    {
                        value = 0;
                    }
                    else
                    {
                        value = value + 1;
                    }
                }
                else
                {
                    if (value == 0)
                    {
                        value = 59;
                    }
                    else
                    {
                        value = value - 1;
                    }
                }
            }
            // The new number is written without padding, e.g. "04" stepped up becomes "5";
            // Expression pads it back to "05".
            txtbox.Text = value.ToString();
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }


        private void initParameters()
        {
            // HH:mm:ss already gives two-digit parts, e.g. 14:07:09 splits into 14, 07 and 09.
            string value = DateTime.Now.ToString("HH:mm:ss");
            textbox_hour.Text = value.Split(':')[0].PadLeft(2, '0');
            textbox_minute.Text = value.Split(':')[1].PadLeft(2, '0');
            textbox_second.Text = value.Split(':')[2].PadLeft(2, '0');
            // Selecting the minute box lets the buttons and arrow keys step minutes before any box
            // has been focused.
            textbox_index = 2;
        }
    }
}
