/*
 * Imports module XML from an Excel workbook into the container selected in the resource tree. The
 * workbook is read into a map from module name to XML. A name that matches an existing module
 * updates that module. An unknown name first creates the module on the server and then locally.
 * Each module is opened in its XML editor, its text is replaced as one undo group, and the XML is
 * stored on the module object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.IO;
using FensaNia;
using ZalteVex;

namespace Designer
{
    public class InputExcelCommand : DesignerCommand
    {
        #region 构造方法

        public InputExcelCommand()
        {
            this.WaitText = "正在导入...";
        }

        #endregion 构造方法

        #region 执行

        protected override void RunWithReport()
        {
            // The wait state is set before the dialog opens and again after a file is chosen.
            // DoEvents lets the UI repaint before the workbook is read.
            base.RunWithReport();
            CIRApplication.SetWait(true);
            ExcelHelper excel = new ExcelHelper();
            OpenFileDialog openFile = new OpenFileDialog();

            openFile.Filter = "Excel文档 (*.xlsx)|*.xlsx";
            openFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            var activeData = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;
            if (activeData is CData_Flow)
            {
                // dicXML starts as an empty map, so a cancelled dialog leaves nothing to import.
                // Only a null result from LeadingInXml skips the loop.
                Dictionary<string, string> dicXML = new Dictionary<string, string>();
                CData_Flow mCData_Flow = activeData as CData_Flow;
                if (openFile.ShowDialog().Value)
                {
                    CIRApplication.SetWait(true);
                    CIRApplication.DoEvents();
                    dicXML = excel.LeadingInXml(openFile.FileName);
                }

                if (dicXML != null)
                {
                    foreach (var keyValue in dicXML)
                    {
                        // Modules are matched by exact ModulName, and the first match is used.
                        CData_Modul mCData_Modul = mCData_Flow.DataContainer_Modul.List.FirstOrDefault(m => m.ModulName == keyValue.Key);
                        if (mCData_Modul == null)
                        {
                            // AddModule returns null when the name is too long or creation fails;
                            // that sheet is then skipped.
                            mCData_Modul = AddModule(mCData_Flow, keyValue.Key, keyValue.Value);
                            if (mCData_Modul == null)
                                continue;
                        }

                        var content = Global.MainForm.MAvalonDockCtl.ShowModulDesignerXMLEditor(mCData_Modul);

                        // The whole replace is wrapped in one undo group so that a single undo
                        // restores the previous XML.
                        var undoStack = content.ModulDesigner.XMLEditor.MEditor.ActiveTextAreaControl.TextArea;

                        undoStack.Document.UndoStack.StartUndoGroup();
                        // The replace runs from offset 0 over the full current length, so the
                        // editor ends up holding exactly the imported XML.
                        content.ModulDesigner.XMLEditor.MEditor.Document.Replace(0, content.ModulDesigner.XMLEditor.MEditor.Document.TextContent.Length, keyValue.Value);
                        undoStack.Document.UndoStack.EndUndoGroup();

                        content.MDataModul.XMLString = keyValue.Value;

                        CIRApplication.DoEvents();
                    }
                }
            }
        }

        private CData_Modul AddModule(CData_Flow flow, string newmodulname, string newmodulxml)
        {
            // A name whose GetLength exceeds 30 gets an alert, and no request is sent to the
            // server.
            if (newmodulname.GetLength() > 30)
            {
                CIRMessageBox.ShowAlert(string.Format("模块名称长度不能大于{0}字节", 30));
                return null;
            }

            CIRComm.CommInfo.mSendInfo2720.clear();
            CIRComm.CommInfo.mSendInfo2720.uniqueid = CIRGlobal.UniqueID;
            CIRComm.CommInfo.mSendInfo2720.svrid = flow.Parent.Parent.CtlNode.CtlID;
            CIRComm.CommInfo.mSendInfo2720.svrname = flow.Parent.Parent.CtlNode.Name;
            CIRComm.CommInfo.mSendInfo2720.appid = flow.Parent.Parent.AppID;
            CIRComm.CommInfo.mSendInfo2720.appname = flow.Parent.Parent.AppName;
            CIRComm.CommInfo.mSendInfo2720.flowid = flow.FlowID;
            CIRComm.CommInfo.mSendInfo2720.flowname = flow.FlowName;
            CIRComm.CommInfo.mSendInfo2720.modulname = newmodulname;
            
            CIRComm.CIRAdapters.MAdapter2720.Run();

            if (CIRComm.CommInfo.mRecvInfo2720.XYM != CIRComm.ERetCode.success)
            {
                CIRMessageBox.ShowError("新增模块失败\r\n原因:" + CIRComm.CommInfo.mRecvInfo2720.retmsg);
                return null;
            }

            // The local module is created with the name returned in the server response, not the
            // requested name.
            string _Name = CIRComm.CommInfo.mRecvInfo2720.modulname;
            CData_Modul mCData_Modul = flow.DataContainer_Modul.Create(_Name);
            if (mCData_Modul == null)
            {
                CIRMessageBox.ShowError("新增模块失败");
                return null;
            }
            return mCData_Modul;
        }

        #endregion 执行

        public override bool CanExecute
        {
            get
            {
                var activeData = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;
                // The command is enabled only for a selected container that is checked out, and
                // then only if the base CanExecute also allows it.
                if (!(activeData is CData_Flow)) return false;
                if (!(activeData as CData_Flow).IsCheckOut) return false;
                return base.CanExecute;
            }
        }
    }
}
