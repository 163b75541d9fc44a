/*
 * A change-password form with three password boxes in a two-column grid and an OK button. OK
 * checks three things in order: the old password must equal the login password held in CIRGlobal,
 * the new one must not be empty, and both new entries must match. The first failing check shows an
 * alert, and Confirmed is raised only when all pass. The control does not change the password
 * itself; the Confirmed handler reads the new value from Password.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FensaNia;

namespace CIRUI
{
    /// <summary>
    /// 修改密码：输入原密码（须与登录密码相同）、新密码与确认；检查通过后发出 Confirmed，新密码为 Password
    /// </summary>
    public class UserControlAlterPassword : UserControl
    {
        private readonly PasswordBox mOld = new PasswordBox();
        private readonly PasswordBox mNew = new PasswordBox();
        private readonly PasswordBox mConfirm = new PasswordBox();

        public event EventHandler Confirmed;

        public UserControlAlterPassword()
        {
            Grid grid = new Grid() { Margin = new Thickness(16) };
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(180) });
            AddRow(grid, "原密码：", mOld);
            AddRow(grid, "新密码：", mNew);
            AddRow(grid, "确认新密码：", mConfirm);
            CIRButton ok = new CIRButton() { Content = "确定", Width = 80, IsDefault = true, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
            ok.Click += (s, e) => Confirm();
            AddRow(grid, null, ok);
            Content = grid;
        }

        /// <summary>
        /// 新密码
        /// </summary>
        public string Password
        {
            get { return mNew.Password; }
        }

        private static void AddRow(Grid grid, string label, FrameworkElement input)
        {
            // The row index is the count before adding, so rows appear in call order.
            int row = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new RowDefinition());
            // With a null label the row has only the input in column 1, as with the OK button.
            if (label != null)
            {
                TextBlock text = new TextBlock() { Text = label, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 4, 8, 4) };
                grid.Children.Add(text);
                Grid.SetRow(text, row);
            }
            // Keeps the input's left margin, adds 4 to its top margin, and sets right to 0 and
            // bottom to 4; for the OK button the top margin becomes 12 + 4 = 16.
            input.Margin = new Thickness(input.Margin.Left, input.Margin.Top + 4, 0, 4);
            grid.Children.Add(input);
            Grid.SetRow(input, row);
            Grid.SetColumn(input, 1);
        }

        private void Confirm()
        {
            // A null login password compares as empty, so in that case an empty old-password box
            // passes the check.
            if (mOld.Password != (CIRGlobal.LoginPassword ?? string.Empty))
                CIRMessageBox.ShowAlert("原密码不正确!");
            else if (string.IsNullOrEmpty(mNew.Password))
                CIRMessageBox.ShowAlert("新密码不能为空!");
            else if (mNew.Password != mConfirm.Password)
                CIRMessageBox.ShowAlert("两次输入的新密码不一致!");
            else if (Confirmed != null)
                Confirmed(this, EventArgs.Empty);
        }
    }
}
