/*
 * Builds the Edit menu, a fixed list of text-editor commands with icons, split by separators into
 * undo/redo, clipboard and delete, select and search, and XML tools. Most items are wired through
 * the shared MainWindowCommandBinding.Common and only show their shortcut as text.
 * Find-and-replace, XML formatting and new-module-from-selection are given their own CTRL_F,
 * CTRL_K and CTRL_P bindings. The menu keeps no state after construction.
 */
using System.ComponentModel;
using System.Windows.Controls;

using CIRResources;
using CIRUI;
using FensaNia;
using ZalteVex;
using ICSharpCode.TextEditor;


namespace Designer
{
    /// <summary>
    /// 编辑菜单
    /// </summary>
	public class EditMenu : CIRMenuItem
	{
        /// <summary>
        /// 初始化
        /// </summary>
		public EditMenu()
			: base("编辑(E)")
		{
            // The one variable is reused only to set each item's shortcut label. InputGestureText
            // changes the text shown beside an item, not which keys run its command.
            MenuItem item = null;
			item = AddCIRMenuItem("撤销", Commands.CMDTextEditorRepeal, ECommonICON.BMTextEditorRepeal, MainWindowCommandBinding.Common);
            item.InputGestureText = "Ctrl+Z";
			item = AddCIRMenuItem("重做", Commands.CMDTextEditorRedo, ECommonICON.BMTextEditorRedo, MainWindowCommandBinding.Common);
            item.InputGestureText = "Ctrl+Y";
            AddSeparator();
			item = AddCIRMenuItem("剪切", Commands.CMDTextEditorCut, ECommonICON.BMTextEditorCut, MainWindowCommandBinding.Common);
            item.InputGestureText = "Ctrl+X";
			item = AddCIRMenuItem("复制", Commands.CMDTextEditorCopy, ECommonICON.BMTextEditorCopy, MainWindowCommandBinding.Common);
            item.InputGestureText = "Ctrl+C";
			item = AddCIRMenuItem("粘贴", Commands.CMDTextEditorPlast, ECommonICON.BMTextEditorPlast, MainWindowCommandBinding.Common);
            item.InputGestureText = "Ctrl+V";
			item = AddCIRMenuItem("删除", Commands.CMDTextEditorDelete, ECommonICON.BMTextEditorDelete, MainWindowCommandBinding.Common);
            item.InputGestureText = "Del";
            AddSeparator();
			item = AddCIRMenuItem("全选", Commands.CMDTextEditorAllSelect, ECommonICON.BMTextEditorAllSelect, MainWindowCommandBinding.Common);
            item.InputGestureText = "Ctrl+A";
            // The last three items take their own key bindings rather than Common, so no shortcut
            // label is set on them here.
            AddCIRMenuItem("查找和替换", Commands.CMDOpenFormTextEditorSearchAndReplace, ECommonICON.BMTextEditorSearchAndReplace, MainWindowCommandBinding.CTRL_F);
            AddSeparator();
			AddCIRMenuItem("XML格式化", Commands.CMDTextEditorFormatXML, ECommonICON.BMModulCode, MainWindowCommandBinding.CTRL_K);
            AddCIRMenuItem("从选定文本建新模块", Commands.CMDTextEditorNewModulFromSelectedText, ECommonICON.BMModulCode, MainWindowCommandBinding.CTRL_P);
		}
	}
}
