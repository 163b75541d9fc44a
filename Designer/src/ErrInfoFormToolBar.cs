/*
 * Toolbar above the compile-info grid with three toggle buttons for errors, warnings and messages.
 * Each button's selected state is passed to the matching ErrDataGrid filter, and the grid rebuilds
 * itself on each change. The toolbar also listens to the global compile-info container and, on
 * each add or clear, recounts entries by type to relabel the buttons. ErrFormToolButton is the
 * shared button: an icon and label in a horizontal panel, with the label text also used as the
 * tooltip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CIRUI;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using ZalteVex;
using CIRResources;


namespace Designer
{/// <summary>
/// 错误窗口
/// </summary>
    class ErrFormToolButton : UserControlButtonBase
    {
        Image mImage = new Image()
        {
            Margin = new Thickness(4, 0, 0, 0),
            Width = 16,
            Height = 16
        };

        Label mLable = new Label()
        {
            Padding = new Thickness(4, 0, 4, 0)
        };

        /// <summary>
        /// Write-only; updates the visible label and the tooltip together so both show the same
        /// count text.
        /// </summary>
        public string Text
        {
            set
            {
                this.mLable.Content = value;
                this.ToolTip = value;
            }
        }

        StackPanel panel = new StackPanel();

        public ErrFormToolButton(ImageSource source, string text)
        {
            this.mImage.Source = source;
            this.mLable.Content = text;
            this.ToolTip = text;

            this.mImage.VerticalAlignment = VerticalAlignment.Center;
            this.mLable.VerticalAlignment = VerticalAlignment.Center;

            this.panel.Orientation = Orientation.Horizontal;
            this.panel.Height = 20;

            this.panel.Children.Add(this.mImage);
            this.panel.Children.Add(this.mLable);

            // Main and border colours both come from orange passed through base_ChangeColor with
            // factor 0.5.
            this.MainColor = FensaNia.PubBase.base_ChangeColor(System.Windows.Media.Colors.Orange, 0.5f);
            this.BorderColor = FensaNia.PubBase.base_ChangeColor(System.Windows.Media.Colors.Orange, 0.5f);
            this.Child = panel;
            this.Height = 22;
            this.Width = 80;

        }

    }

    class ErrInfoFormToolBar : CIRToolBar
    {
        ErrFormToolButton mBtnErr;
        ErrFormToolButton mBtnWarnning;
        ErrFormToolButton mBtnMessage;
        ErrDataGrid mErrDataGrid;

        /// <summary>
        /// Creates the button with the given icon and text and adds it to the toolbar at once, so
        /// call order sets the button order.
        /// </summary>
        ErrFormToolButton AddNewButton(CIRResources.ECommonICON icon, string toolTip)
        {
            ErrFormToolButton btn = new ErrFormToolButton(CIRResources.SImageManager.ImageManager.CommonICON(icon).Source, toolTip);
            this.AddChild(btn);
            
            return btn;
        }



        void mBtnMessage_Click(object sender, EventArgs e)
        {
            // The button's selected state maps straight to the grid filter; each assignment makes
            // the grid rebuild.
            if (mBtnMessage.IsSelect)
            {
                mErrDataGrid.IsShowMsgInfo = true;
            }
            else
            {
                mErrDataGrid.IsShowMsgInfo = false;
            }
        }

        void mBtnWarnning_Click(object sender, EventArgs e)
        {
            if (mBtnWarnning.IsSelect)
            {
                mErrDataGrid.IsShowWarnningInfo = true;
            }
            else
            {
                mErrDataGrid.IsShowWarnningInfo = false;
            }
        }

        void mBtnErr_Click(object sender, EventArgs e)
        {
            if (mBtnErr.IsSelect)
            {
                mErrDataGrid.IsShowErrInfo = true;
            }
            else
            {
                mErrDataGrid.IsShowErrInfo = false;
            }
        }

        /// <summary>
        /// Buttons appear as errors, separator, warnings, separator, messages, and each starts
        /// selected to match ErrDataGrid's filters, which default to showing all types.
        /// </summary>
        private void InitToolBar()
        {
            // The "0个…" labels hold until the container first raises ListAdd or ListClear.
            mBtnErr = this.AddNewButton(ECommonICON.MsgError, "0个错误");
            mBtnErr.HasSelect = true;
            mBtnErr.IsSelect = true;

            this.AddChild(new UserControlSeparator());
            mBtnErr.Click += new EventHandler(mBtnErr_Click);


            mBtnWarnning = this.AddNewButton(ECommonICON.MsgWarnning, "0个警告");
            this.AddChild(new UserControlSeparator());
            mBtnWarnning.HasSelect = true;
            mBtnWarnning.IsSelect = true;
            mBtnWarnning.Click += new EventHandler(mBtnWarnning_Click);

            mBtnMessage = this.AddNewButton(ECommonICON.MsgMessage, "0个消息");
            mBtnMessage.Click += new EventHandler(mBtnMessage_Click);
            mBtnMessage.HasSelect = true;
            mBtnMessage.IsSelect = true;

        }


        /// <summary>
        /// This field initializer runs before the constructor body, so the container is set before
        /// its events are subscribed.
        /// </summary>
        CDataContainer_CompileErrInfo mCDataContainer_CompileErrInfo = Global.ZalteVex.DataContainer_CompileErrInfo;

        /// <summary>
        /// Recounts by type whatever the list holds after a clear, e.g. an empty list gives 0 for
        /// all three labels.
        /// </summary>
        void mCDataContainer_CompileErrInfo_ListClear(object sender, EventArgs e)
        {
            List<ZalteVex_CompileErrInfo> list = mCDataContainer_CompileErrInfo.List;
            int num_Msg = list.Where(t => { return t.InfoType == EComileInfoType.Message; }).Count();
            int num_Err = list.Where(t => { return t.InfoType == EComileInfoType.Error; }).Count();
            int num_Warn = list.Where(t => { return t.InfoType == EComileInfoType.Warnning; }).Count();
            this.mBtnErr.Text = num_Err.ToString() + "个错误";
            this.mBtnWarnning.Text = num_Warn.ToString() + "个警告";
            this.mBtnMessage.Text = num_Msg.ToString() + "个消息";

        }

        /// <summary>
        /// Counts come from the whole list on each add; e.g. two errors and one warning give
        /// "2个错误", "1个警告", "0个消息".
        /// </summary>
        void mCDataContainer_CompileErrInfo_ListAdd(object sender, EventArgs e)
        {
            List<ZalteVex_CompileErrInfo> list = mCDataContainer_CompileErrInfo.List;
            int num_Msg = list.Where(t => { return t.InfoType == EComileInfoType.Message; }).Count();
            int num_Err = list.Where(t => { return t.InfoType == EComileInfoType.Error; }).Count();
            int num_Warn = list.Where(t => { return t.InfoType == EComileInfoType.Warnning; }).Count();
            this.mBtnErr.Text = num_Err.ToString() + "个错误";
            this.mBtnWarnning.Text = num_Warn.ToString() + "个警告";  
            this.mBtnMessage.Text = num_Msg.ToString() + "个消息";

        }


        /// <summary>
        /// The grid is passed in so the toggle handlers can set its filters; it must not be null
        /// before any button is clicked.
        /// </summary>
        public ErrInfoFormToolBar(ErrDataGrid errDataGrid)
        {
            mErrDataGrid = errDataGrid;

            InitToolBar();

            mCDataContainer_CompileErrInfo.ListAdd += new EventHandler(mCDataContainer_CompileErrInfo_ListAdd);
            mCDataContainer_CompileErrInfo.ListClear+=new EventHandler(mCDataContainer_CompileErrInfo_ListClear);

            
        }







    }
}
