/*
 * Thin wrappers over the WPF MessageBox that fix caption, buttons and icon for each kind of
 * message.
 */
using System.Windows;

namespace FensaNia
{
    /// <summary>
    /// 系统统一消息框
    /// </summary>
    public static class CIRMessageBox
    {
        /// <summary>
        /// Shared by Show and both ShowInfo overloads; the alert, error, confirm and question boxes
        /// use their own captions.
        /// </summary>
        private const string Caption = "提示";

        public static MessageBoxResult Show(string message)
        {
            // Plain OK box without an icon.
            return MessageBox.Show(message, Caption);
        }

        public static MessageBoxResult ShowInfo(string message)
        {
            return MessageBox.Show(message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult ShowInfo(Window owner, string message)
        {
            // A null owner falls back to the ownerless overload instead of passing null to
            // MessageBox.
            if (owner == null)
            {
                return ShowInfo(message);
            }
            return MessageBox.Show(owner, message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult ShowAlert(string message)
        {
            return MessageBox.Show(message, "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static MessageBoxResult ShowError(string message)
        {
            return MessageBox.Show(message, "错误", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// 确认框，返回 Yes 或 No
        /// </summary>
        public static MessageBoxResult ShowConfirm(string message)
        {
            return MessageBox.Show(message, "确认", MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        /// <summary>
        /// 询问框，返回 Yes、No 或 Cancel
        /// </summary>
        public static MessageBoxResult ShowQuestion(string message)
        {
            return MessageBox.Show(message, "询问", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
        }
    }
}
