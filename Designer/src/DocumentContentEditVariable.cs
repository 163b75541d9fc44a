/*
 * Shows one flow's private-variable editor as a docking document. The constructor wraps the flow
 * in a UserControlEditVariable and subscribes to its inner grid editor's GridChanged event, so
 * every grid edit rebuilds the title and tooltip. It then sets read-only mode from the flow's
 * checkout state. The title carries a trailing asterisk while the wrapped control reports unsaved
 * changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AvalonDock;
using ZalteVex;
using FensaNia;
using Microsoft.Win32;
using CIRResources;
using CIRResources.SImageManager;

namespace Designer
{
    /// <summary>
    /// 私有变量编辑文档
    /// </summary>
    public class DocumentContentEditVariable : DocumentContent
    {
        /// <summary>
        /// Content of the document. The read-only, refresh and change-notification calls all go
        /// through its FlowPrivateVariableEdit member.
        /// </summary>
        UserControlEditVariable mUserControlEditVariable;
        CData_Flow mFlow;
        /// <summary>
        /// Starts false, so the first assignment of false to IsReadOnly finds no change and does
        /// nothing.
        /// </summary>
        private bool mIsReadOnly;

        public CData_Flow MDataFlow
        {
            get { return mFlow; }
        }

        public UserControlEditVariable EditVariable
        {
            get { return mUserControlEditVariable; }
        }

        /// <summary>
        /// 设置标题和提示
        /// </summary>
        public void SetTitleAndTooltip()
        {
            // Example: flow "F1" with unsaved edits gets the title "【变量编辑器】 F1*". Once IsChanged
            // is reset, the next call drops the asterisk.
            if (mUserControlEditVariable.IsChanged)
            {
                Title = string.Format("【变量编辑器】 {0}*", mFlow.FlowName);
            }
            else
            {
                Title = string.Format("【变量编辑器】 {0}", mFlow.FlowName);
            }

            this.ToolTip = string.Format("工程-{0}: {1}-{2}: 私有变量定义", mFlow.AppName,
                mFlow.MFlowType.GetDescription(), mFlow.FlowName);

        }

        private void FlowPrivateVariableEdit_GridChanged(object sender, EventArgs e)
        {
            SetTitleAndTooltip();
        }

        /// <summary>
        /// 开启或者关闭只读
        /// </summary>
        public new bool IsReadOnly
        {
            get { return mIsReadOnly; }
            set
            {
                // This hides the base IsReadOnly. IsLocked and the inner editor's IsReadOnly are
                // switched together, and only when the value actually changes.
                if(mIsReadOnly != value)
                {
                    mIsReadOnly = value;
                    if(value)
                    {
                        this.IsLocked = true;
                        this.mUserControlEditVariable.FlowPrivateVariableEdit.IsReadOnly = true;
                    }
                    else
                    {
                        this.IsLocked = false;
                        this.mUserControlEditVariable.FlowPrivateVariableEdit.IsReadOnly = false;
                    }
                }
            }
        }

        /// <summary>
        /// 更新datagrid数据
        /// </summary>
        public void UpdatePrivateParaDataGrid()
        {
            this.mUserControlEditVariable.FlowPrivateVariableEdit.UpdateDataGrid();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="flow"></param>
        public DocumentContentEditVariable(CData_Flow flow)
        {
            mFlow = flow;

            mUserControlEditVariable = new UserControlEditVariable(mFlow);
            Content = mUserControlEditVariable;
            this.Icon = CIRResources.SImageManager.ImageManager.CommonICON(ECommonICON.BMFlowVariable).Source;


            // Subscribed before the first SetTitleAndTooltip call, so every later grid edit keeps
            // the title in sync.
            mUserControlEditVariable.FlowPrivateVariableEdit.GridChanged += new EventHandler(FlowPrivateVariableEdit_GridChanged);
            SetTitleAndTooltip();

            //工作区控制
            if (mFlow.IsCheckOut)
            {
                // mIsReadOnly is already false, so for a checked-out flow this leaves IsLocked and
                // the inner editor in their default state.
                this.IsReadOnly = false;
            }
            else
            {
                // A flow that is not checked out opens locked, with its grid editor read-only.
                this.IsReadOnly = true;
            }
        }

    }
}
