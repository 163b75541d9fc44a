/*
 * A filter panel of message-type checkboxes with a master "all" box kept in step. Toggling the
 * master sets every checkbox in chkPanel, and toggling a single box recomputes the master as
 * checked, unchecked or indeterminate. Both paths then raise Submit, and listeners can read
 * Q_MsgTypes to get the selected types.
 */
using ZalteVex;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.Message
{
    /// <summary>
    /// Interaction logic for MessageFilter.xaml
    /// </summary>
    public partial class MessageFilter : UserControl
    {
        /// <summary>
        /// Backing list for Q_MsgTypes, which returns this same instance on every read.
        /// </summary>
        private List<EMsgType> msgTypes = new List<EMsgType>();

        public event EventHandler Submit;

        /// <summary>
        /// Cleared and refilled from the four checkboxes on each read, so a list obtained earlier
        /// changes on the next read. Checked types appear in the order Excp, Remind, Warnning,
        /// Alert.
        /// </summary>
        public List<EMsgType> Q_MsgTypes
        {
            get
            {
                msgTypes.Clear();
                if (this.chkExcption.IsChecked.Value)
                {
                    msgTypes.Add(EMsgType.Excp);
                }
                if (chkRemind.IsChecked.Value)
                {
                    msgTypes.Add(EMsgType.Remind);
                }
                if (this.chkWarnning.IsChecked.Value)
                {
                    msgTypes.Add(EMsgType.Warnning);
                }
                if (chkAlert.IsChecked.Value)
                {
                    msgTypes.Add(EMsgType.Alert);
                }
                return msgTypes;
            }
        }

        public MessageFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets every CIRCheckBox child of chkPanel to one state, skips other elements, then raises
        /// Submit once. Returns without raising anything while chkPanel is null.
        /// </summary>
        private void SetStateCheckBoxes(bool isChecked)
        {
            if (chkPanel == null)
            {
                return;
            }
            foreach (object obj in chkPanel.Children)
            {
                CIRUI.CIRCheckBox checkBox = obj as CIRUI.CIRCheckBox;
                if (checkBox != null)
                {
                    checkBox.IsChecked = isChecked;
                }
            }
            if (Submit != null)
            {
                Submit(this, new EventArgs());
            }
        }

        /// <summary>
        /// Compares the checked CIRCheckBox count with the total child count. With four children,
        /// four checked gives true, none gives false, and two gives null, the indeterminate state.
        /// </summary>
        private void SetCheckBoxAll()
        {
            if (chkPanel == null)
            {
                return;
            }
            int num = 0;
            foreach (object obj in chkPanel.Children)
            {
                CIRUI.CIRCheckBox checkBox = obj as CIRUI.CIRCheckBox;
                bool? isChecked;
                // A null IsChecked counts as not checked.
                if (checkBox != null && ((isChecked = checkBox.IsChecked).GetValueOrDefault() == true && isChecked != null))
                {
                    num++;
                }
            }
            if (num == chkPanel.Children.Count)
            {
                chkAll.IsChecked = true;
            }
            else if (num == 0)
            {
                chkAll.IsChecked = false;
            }
            else
            {
                chkAll.IsChecked = null;
            }
            if (Submit != null)
            {
                Submit(this, new EventArgs());
            }
        }

        private void chkAll_Checked(object sender, RoutedEventArgs e)
        {
            SetStateCheckBoxes(true);
        }

        private void chkAll_Unchecked(object sender, RoutedEventArgs e)
        {
            SetStateCheckBoxes(false);
        }

        private void chk_Checked(object sender, RoutedEventArgs e)
        {
            SetCheckBoxAll();
        }

        private void chk_Unchecked(object sender, RoutedEventArgs e)
        {
            SetCheckBoxAll();
        }
    }
}
