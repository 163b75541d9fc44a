/*
 * Closes every open document in the main form's document host that is a module designer or a
 * variable editor, and leaves any other kind of item open. CanExecute enables the command while
 * the host holds at least one item.
 */
using System.Collections.Generic;

namespace Designer
{
    /// <summary>
    /// 关闭所有文档命令
    /// </summary>
    public class CloseAllDocumentCommand : DesignerCommand
    {
        #region 构造方法

        public CloseAllDocumentCommand()
        {
            this.WaitText = "正在关闭所有文档...";
        }

        #endregion 构造方法

        #region 执行

        protected override void RunWithReport()
        {
            var items = Global.MainForm.DocumentHost.Items;
            // The loop works on a copy of the hosted items because closing a document can change
            // the host's live collection, and walking that collection by index could then skip
            // items.
            List<object> list = new List<object>();
            for (int i = 0; i < items.Count; i++)
            {
                list.Add(items[i]);
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is DocumentContentModulDesigner)
                {
                    (list[i] as DocumentContentModulDesigner).Close();
                }
                else if (list[i] is DocumentContentEditVariable)
                {
                    (list[i] as DocumentContentEditVariable).Close();
                }
            }
        }

        #endregion 执行

        public override bool CanExecute
        {
            get
            {
                return Global.MainForm.DocumentHost.Items.Count > 0;
            }
        }
    }
}
