/*
 * Logoff and re-login commands whose RunWithReport overrides only call the CommandBase version, so
 * each behaves exactly as CommandBase does and adds nothing of its own.
 */
using Monitor.UI;
using CIRUI;
using ZalteVex;
using CIRComm;
using FensaNia;

namespace Monitor.Control
{
    /// <summary>
    /// 注销
    /// </summary>
    public class SystemLoginoffCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            base.RunWithReport(param);
        }
    }

    /// <summary>
    /// 重新登陆
    /// </summary>
    public class SystemReLoginCommand : CommandBase
    {
        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="param"></param>
        public override void RunWithReport(object param)
        {
            base.RunWithReport(param);
        }
    }
}
