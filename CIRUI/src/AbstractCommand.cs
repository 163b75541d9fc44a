/*
 * Base command for menu items. Run and Run(object) each forward to a matching protected
 * DoReportWork hook, so callers go through Run while subclasses put the work in the hook. Setting
 * Owner stores the value and then raises OwnerChanged. CIRMenuItem assigns itself as owner when
 * given a command, and reads CanExecute to decide whether the item is enabled.
 */
using System;

namespace CIRUI
{
    // 这个控件主要是用来与菜单命令、快捷键绑定对于左右相应的操作的
    // 但是这个类还添加了一个事件在命令的拥有着发生改变后触发
    public  abstract class AbstractCommand : ICIRCommand
    {
        #region 变量域

            /// <summary>
            /// Holds whatever was last assigned to Owner; it stays null until the first assignment.
            /// </summary>
            private object owner = null;

        #endregion
        /// <summary>
        /// 获取一个值判定该命令是否可以进行执行
        /// </summary>
        public virtual bool CanExecute
        {
            // Returns the field, which starts true and is never changed in this class, so only an
            // override can report false.
            get { return this.canExecute; }
        }
        /// <summary>
        /// 当拥有者发生改变事件触发
        /// </summary>
        public event EventHandler OwnerChanged;

        /// <summary>
        /// 获取或设置该命令的拥有者
        /// </summary>
        public virtual object Owner
        {
            get { return owner; }
            set
            {
                // The event is raised on every assignment, even when the same owner is assigned
                // again.
                owner = value;
                this.OnOwnerChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// 指定所绑定元素类型请求执行的方法
        /// </summary>
        public virtual void Run()
        {
            DoReportWork();
        }
        /// <summary>
        /// 处理业务逻辑的虚函数
        /// </summary>
        protected virtual void DoReportWork()
        {
        }
        /// <summary>
        /// 指定所绑定元素类型请求执行的方法
        /// </summary>
        /// <param name="param"></param>
        public virtual void Run(object param)
        {
            // The parameter is passed through unchanged; the base hook ignores it, so without an
            // override Run(param) does nothing.
            DoReportWork(param);
        }
        /// <summary>
        /// 处理业务逻辑的虚函数
        /// </summary>
        /// <param name="param"></param>
        protected virtual void DoReportWork(object param)
        {
        }

        #region 变量

        private bool canExecute = true;

        #endregion

        #region 事件

        /// <summary>
        /// 触发 OwnerChanged 事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnOwnerChanged(EventArgs e)
        {
            if (this.OwnerChanged != null)
            {
                this.OwnerChanged(this, e);
            }
        }

        #endregion
    }
}
