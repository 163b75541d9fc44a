using System;

namespace CIRUI
{
    /// <summary>
    /// CIR命令接口
    /// </summary>
    public interface ICIRCommand
    {
        /// <summary>
        /// Whatever object the command acts on; setting it is expected to raise OwnerChanged.
        /// </summary>
        object Owner { get; set; }
        /// <summary>
        /// 执行命令
        /// </summary>
        void Run();
        /// <summary>
        /// 执行命令
        /// </summary>
        void Run(object param);
        /// <summary>
        /// 是否可以执行命令
        /// </summary>
        bool CanExecute { get;  }
        /// <summary>
        /// 拥有者改变事件
        /// </summary>
        event EventHandler OwnerChanged;
    }
}
