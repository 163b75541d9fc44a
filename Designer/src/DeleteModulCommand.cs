/*
 * Deletes the module selected in the resource tree after checking that its container is checked
 * out and that it is not the container's start module, then asks the user to confirm. The server
 * is asked to delete the module first. Only after it succeeds is any open designer for the module
 * closed and the module removed from its container and from the compile error list.
 */
using ZalteVex;
using FensaNia;
using CIRComm;

namespace Designer
{
    /// <summary>
    /// 删除模块命令
    /// </summary>
    public class DeleteModulCommand : DesignerCommand
    {
        #region 构造方法

        public DeleteModulCommand()
        {
            this.WaitText = "正在删除模块...";
        }

        #endregion 构造方法

        public override bool CanExecute
        {
            get
            {
                // The module's grandparent is its flow. The command is enabled only when that flow
                // is checked out and the module is not the flow's StartModul.
                var activeData = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;
                if (activeData is CData_Modul)
                {
                    CData_Modul mCData_Modul = activeData as CData_Modul;
                    if (mCData_Modul.Parent.Parent.StartModul != mCData_Modul
                        && mCData_Modul.Parent.Parent.IsCheckOut)
                        return true;
                }
                return false;
            }
        }

        #region 执行

        protected override void RunWithReport()
        {
            var activeData = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;

            if (activeData is CData_Modul)
            {
                CData_Modul mCData_Modul = activeData as CData_Modul;
                if (!mCData_Modul.Parent.Parent.IsCheckOut)
                {
                    CIRMessageBox.ShowAlert("容器" + mCData_Modul.FlowName + "未签出，不能删除其模块");
                    return;
                }
                if (mCData_Modul.Parent.Parent.StartModul == mCData_Modul)
                {
                    CIRMessageBox.ShowAlert("该模块是主模块，不能删除");
                    return;
                }
                else if (CIRMessageBox.ShowConfirm("确认删除 " + mCData_Modul.ModulName + " 模块?") != System.Windows.MessageBoxResult.Yes)
                {
                    return;
                }

                CommInfo.mSendInfo2721.clear();
                CommInfo.mSendInfo2721.uniqueid = CIRGlobal.UniqueID;
                // Four Parent steps up from the module reach the app, which supplies the server
                // and app identity; the flow id comes from two steps up.
                CommInfo.mSendInfo2721.svrid = mCData_Modul.Parent.Parent.Parent.Parent.CtlNode.CtlID;
                CommInfo.mSendInfo2721.svrname = mCData_Modul.Parent.Parent.Parent.Parent.CtlNode.Name;
                CommInfo.mSendInfo2721.appname = mCData_Modul.AppName;
                CommInfo.mSendInfo2721.appid = mCData_Modul.Parent.Parent.Parent.Parent.AppID;
                CommInfo.mSendInfo2721.flowname = mCData_Modul.FlowName;
                CommInfo.mSendInfo2721.flowid = mCData_Modul.Parent.Parent.FlowID;
                CommInfo.mSendInfo2721.modulname = mCData_Modul.ModulName;

                CIRAdapters.MAdapter2721.Run();

                // On failure only a fixed message is shown, not the server's retmsg.
                if (CommInfo.mRecvInfo2721.XYM != ERetCode.success)
                {
                    CIRMessageBox.ShowError("后台删除失败");
                    return;
                }

                // When the module is open, the editor's current text is copied into XMLString and
                // IsSave is set before the designer closes, so the close sees the module as saved.
                var document = Global.MainForm.MAvalonDockCtl.FindDocumentContentModulDesignerByModulObject(mCData_Modul);
                if (document != null)
                {
                    mCData_Modul.XMLString = document.ModulDesigner.XMLEditor.MEditor.Text;
                    mCData_Modul.IsSave = true;
                    document.Close();
                }

                mCData_Modul.Parent.Delete(mCData_Modul);
                Global.ZalteVex.DataContainer_CompileErrInfo.ClearByDataObject(mCData_Modul);
            }
        }

        #endregion 执行
    }
}
