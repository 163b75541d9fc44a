/*
 * Exports module XML to an Excel workbook, either every module of a selected container or a single
 * selected module. In both cases the default file name is the container name plus .xlsx. After a
 * successful export, the user can choose to open the target folder in Explorer.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;
using FensaNia;
using ZalteVex;
using System.Diagnostics;

namespace Designer
{
    /// <summary>
    /// 输出Excel命令
    /// </summary>
    public class OutputExcelCommand : DesignerCommand
    {
        #region 构造方法

        public OutputExcelCommand()
        {
            this.WaitText = "正在导出...";
        }

        #endregion 构造方法

        #region 执行

        protected override void RunWithReport()
        {
            base.RunWithReport();
            Dictionary<string, string> listXML = new Dictionary<string, string>();
            ExcelHelper excel = new ExcelHelper();
            SaveFileDialog saveFile = new SaveFileDialog();

            saveFile.Filter = "Excel文档 (*.xlsx)|*.xlsx";
            saveFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            var activeData = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;
            bool isOutput = false;
            if (activeData is CData_Flow)
            {
                CData_Flow mCData_Flow = activeData as CData_Flow;
                saveFile.FileName = mCData_Flow.FlowName + ".xlsx";

                foreach (var modul in mCData_Flow.DataContainer_Modul.List)
                {
                    // Dictionary.Add throws on a duplicate key, so this relies on module names
                    // being unique within a container.
                    listXML.Add(modul.ModulName, modul.XMLString);
                }

                // The container case shows the dialog with no owner, while the module case passes
                // the main form as owner.
                if (saveFile.ShowDialog().Value)
                {
                    CIRApplication.SetWait(true);
                    CIRApplication.DoEvents();
                    isOutput = excel.LeadingOutExcel(listXML, saveFile.FileName);
                }
            }
            else if (activeData is CData_Modul)
            {
                CData_Modul mCData_Modul = activeData as CData_Modul;
                saveFile.FileName = mCData_Modul.FlowName + ".xlsx";

                listXML.Add(mCData_Modul.ModulName, mCData_Modul.XMLString);

                if (saveFile.ShowDialog(Global.MainForm).Value)
                {
                    CIRApplication.SetWait(true);
                    CIRApplication.DoEvents();
                    isOutput = excel.LeadingOutExcel(listXML, saveFile.FileName);
                }
            }
            // isOutput stays false when no container or module is selected, when the dialog is
            // cancelled, or when LeadingOutExcel returns false.
            listXML.Clear();

            if (isOutput)
            {
                if (CIRMessageBox.ShowConfirm("导出完成!是否打开文件位置?") == System.Windows.MessageBoxResult.Yes)
                {
                    // The folder is the file path up to its last backslash; for example,
                    // C:\out\F.xlsx gives C:\out.
                    var directory = saveFile.FileName.Substring(0, saveFile.FileName.LastIndexOf('\\'));
                    if (Directory.Exists(directory))
                    {
                        Process.Start("explorer.exe", directory);
                    }
                }
            }
        }

        #endregion 执行

        public override bool CanExecute
        {
            get
            {
                return base.CanExecute;
            }
        }
    }
}
