/*
 * Compiles a module tree to code through the shared ZalteVex compiler, taking the module as the
 * work parameter.
 */
using ZalteVex;
using FensaNia;
using CIRComm;

namespace Designer
{
    /// <summary>
    /// 编译主模块树到代码命令
    /// </summary>
    public class CompileModulTreeToCodeCommand : DesignerCommand
    {
        #region 构造方法

        public CompileModulTreeToCodeCommand()
        {
            this.WaitText = "正在编译模块...";
        }

        #endregion 构造方法

        protected override void DoReportWork(object param)
        {
            // A parameter that is not a CData_Modul, including null, is ignored without any
            // message.
            CData_Modul mCData_Modul = param as CData_Modul;
            if (mCData_Modul != null)
            {
                Global.ZalteVex.CIRCompile.CompileModulTreeToCode(mCData_Modul);
            }
        }
    }
}
