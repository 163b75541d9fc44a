/*
 * Builds the resource tree toolbar with expand-all, collapse-all, search and name/description
 * toggle buttons, split into groups by separators. The expand and collapse clicks are handled here
 * by calling the resource tree through the global main window path. The search and toggle buttons
 * get no handlers here and are exposed through properties so DockableContentResourceTree can wire
 * them.
 */
using System;

namespace Designer
{
	/// <summary>
	/// 资源树工具栏组件类
	/// </summary>
	public class UserControlResourceTreeToolBar : CIRUI.CIRToolBar
	{
		#region 成员变量

		//展开
		private CIRUI.UserContrlToolButton btnOpenTree;
    	
		//收缩
		private CIRUI.UserContrlToolButton btnCloseTree;
        
		//查询
		private CIRUI.UserContrlToolButton btnResourceSearch;
        
		//显示备注/名称
		private CIRUI.UserContrlToolButton btnShowDescription;

		#endregion

		#region 构造方法
        
		/// <summary>
		/// 构造方法
		/// </summary>
		public UserControlResourceTreeToolBar()
		{
			//初始化工具栏
			InitToolBar();
		}
        
		#endregion

		#region  公共属性

		/// <summary>
		/// 显示名称备注切换按钮
		/// </summary>
		public CIRUI.UserContrlToolButton ShowDescriptionButton
		{
			get
			{
				return btnShowDescription;
			}
		}

		/// <summary>
		/// 资源检索按钮
		/// </summary>
		public CIRUI.UserContrlToolButton ResourceSearchButton
		{
			get
			{
				return btnResourceSearch;
			}
		}

		#endregion

		#region 工具栏初始化以及公用方法

		
		/// <summary>
		/// 添加按钮
		/// </summary>
		/// <param name="icon">按钮图标</param>
		/// <param name="toolTip">按钮的提示文字</param>
		/// <returns></returns>
		private CIRUI.UserContrlToolButton AddNewButton(CIRResources.ECommonICON icon, string toolTip)
		{
			// Each button is added to the toolbar as soon as it is created, so the call order in
			// InitToolBar sets the on-screen order.
			CIRUI.UserContrlToolButton tb = new CIRUI.UserContrlToolButton(icon);
			tb.ToolTip = toolTip;
			this.AddChild(tb);

			return tb;
		}
        
		/// <summary>
		/// 初始化工具栏
		/// </summary>
		private void InitToolBar()
		{
            
			btnOpenTree = AddNewButton(CIRResources.ECommonICON.BMResourceExpand, "展开");
			btnOpenTree.Click += new EventHandler(btnOpenTree_Click);

			btnCloseTree = AddNewButton(CIRResources.ECommonICON.BMResourceCollapse, "收缩");
			btnCloseTree.Click += new EventHandler(btnCloseTree_Click);

			this.AddChild(new CIRUI.UserControlSeparator());

			btnResourceSearch = AddNewButton(CIRResources.ECommonICON.BMResourceSearch, "查询");


			this.AddChild(new CIRUI.UserControlSeparator());

			btnShowDescription = AddNewButton(CIRResources.ECommonICON.BMShowDesc, "显示名称");
			// HasSelect and IsSelect are both true, so the toggle starts selected, matching the
			// tree's initial description mode. The "show name" tooltip describes what the next
			// click does.
			btnShowDescription.HasSelect = true;
			btnShowDescription.IsSelect = true;

		}

		#endregion
        
		#region 按钮事件处理

		private void btnCloseTree_Click(object sender, EventArgs e)
		{
			// Acts on the tree reached through Global.MainForm, so the main window and its
			// resource tree panel must exist before a click.
			Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.CollapseAll();
		}

		private void btnOpenTree_Click(object sender, EventArgs e)
		{
			Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.ExpandAll();
		}
        
		#endregion
      
	}
}
