/*
 * Implements ICommand over a delegate. Execute casts the parameter to T and calls Action, and
 * CanExecute consults the optional predicate. CanExecuteChanged is forwarded to
 * CommandManager.RequerySuggested, so WPF re-queries on its own triggers. The non-generic class
 * fixes T to object.
 */
using System;
using System.Windows.Input;

namespace CIRUI
{
    /// <summary>
    /// 委托命令：执行 Action，可执行性由 CanExecute 判定（子类可重写）
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Predicate<T> mCanExecute;

        public Action<T> Action { get; set; }

        /// <summary>
        /// Leaves Action null until assigned; Execute then does nothing.
        /// </summary>
        public RelayCommand()
        {
        }

        public RelayCommand(Action<T> action, Predicate<T> canExecute = null)
        {
            Action = action;
            mCanExecute = canExecute;
        }

        public virtual bool CanExecute(object parameter)
        {
            // With no predicate, the command is always executable.
            return mCanExecute == null || mCanExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            if (Action != null)
                Action((T)parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }

    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action<object> action, Predicate<object> canExecute = null)
            : base(action, canExecute)
        {
        }
    }
}
