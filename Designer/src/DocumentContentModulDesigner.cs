/*
 * Hosts one module's designer as a dockable document tab. It builds the UserControlModulDesigner
 * for the given CData_Modul and shows the module's name, change marker and flow path in the tab
 * title and tooltip. It locks the document when the owning flow is not checked out. ModulChanged
 * and the flow's FlowChanged both lead to SetTitleAndTooltip, and Dispose detaches those two
 * handlers after disposing the inner designer.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using ZalteVex;
using AvalonDock;
using CIRResources.SImageManager;
using CIRResources;
using FensaNia;

namespace Designer
{
    public class DocumentContentModulDesigner : DocumentContent, IDisposable
    {
        public DocumentContentModulDesigner(CData_Modul module)
        {
            // A null module is rejected up front because every later step, including the
            // subscriptions on its parent chain, dereferences it.
            if (module == null)
            {
                throw new CIRException("模块数据为空!");
            }
            moduleData = module;
            // The inner designer must exist before IsReadOnly is assigned below, since that setter
            // writes into its XML editor.
            moduleDesigner = new UserControlModulDesigner(moduleData);
            this.Icon = ImageManager.CommonICON(ECommonICON.BMModulDesigner).Source;
            this.Content = moduleDesigner;
            SetTitleAndTooltip();

            moduleData.ModulChanged += new EventHandler(moduleData_ModulChanged);
            // Parent.Parent is the flow that owns this module, so changes to the flow also refresh
            // the title and tooltip.
            moduleData.Parent.Parent.FlowChanged += new EventHandler(Parent_FlowChanged);
            this.MouseDown += new MouseButtonEventHandler(DocumentContentModulDesigner_MouseDown);

            // Editing is allowed only while the owning flow is checked out; otherwise the tab is
            // locked and the XML editor is made read-only.
            if (!moduleData.Parent.Parent.IsCheckOut)
            {
                IsReadOnly = true;
            }
            else
            {
                IsReadOnly = false;
            }

            // Seeds the relation drawing with the toolbar's show-description toggle, which starts
            // selected.
            ModulDesigner.RelationForm.MDrawFlow.IsShowDescriptionToName = this.ModulDesigner.MToolBar.ShowDesc;
        }

        private void DocumentContentModulDesigner_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Source is this document only when the press was not taken by a control inside it;
            // focus then goes to the search box on the view tab or to the XML editor on the code
            // tab.
            if (e.Source is DocumentContentModulDesigner)
            {
                if (ModulDesigner.IsShowView)
                {
                    this.ModulDesigner.MToolBar.MCIRToolBarComboBox.Focus();
                }
                else
                {
                    this.ModulDesigner.XMLEditor.MEditor.Focus();
                }
            }
        }

        private UserControlModulDesigner moduleDesigner;

        public UserControlModulDesigner ModulDesigner
        {
            get { return moduleDesigner; }
        }

        private CData_Modul moduleData;

        public CData_Modul MDataModul
        {
            get { return moduleData; }
        }

        public void Dispose()
        {
            moduleDesigner.Dispose();
            // Removing a fresh delegate works because delegate removal matches on target and
            // method, not on instance.
            moduleData.Parent.Parent.FlowChanged -= new EventHandler(Parent_FlowChanged);
            moduleData.ModulChanged -= new System.EventHandler(moduleData_ModulChanged);
            moduleDesigner = null;
            moduleData = null;
        }

        #region 属性

        bool mIsReadOnly = false;

        public bool IsReadOnly
        {
            get
            {
                return mIsReadOnly;
            }
            set
            {
                mIsReadOnly = value;
                if (mIsReadOnly)//只读
                {
                    this.IsLocked = true;
                    this.ModulDesigner.XMLEditor.MEditor.IsReadOnly = true;
                }
                else//可写
                {
                   this.IsLocked = false;
                   this.ModulDesigner.XMLEditor.MEditor.IsReadOnly = false;
                }
            }
        }

        #endregion 属性

        #region 事件相应

        /// <summary>
        /// 设置标题和鼠标悬浮提示
        /// </summary>
        public void SetTitleAndTooltip()
        {
            // IsXMLChanged adds a trailing asterisk, so for a changed module named M1 the title
            // becomes 【模块编辑器】 M1*.
            if (moduleData.IsXMLChanged)
            {
                this.Title = "【模块编辑器】 " + moduleData.ModulName + "*";
            }
            else
            {
                this.Title = "【模块编辑器】 " + moduleData.ModulName;
            }
            // The tooltip gives the full path, for example CIR平台：App->Flow->M1.
            this.ToolTip = "CIR平台：" + moduleData.AppName + "->" + moduleData.FlowName + "->" + moduleData.ModulName;
        }

        private void Parent_FlowChanged(object sender, EventArgs e)
        {
            SetTitleAndTooltip();
        }

        private void moduleData_ModulChanged(object sender, EventArgs e)
        {
            SetTitleAndTooltip();
        }

        #endregion 事件相应
    }
}
