/*
 * Shows compile errors, warnings and messages in a grid that is filtered by type. ErrListData
 * copies one compile-info record and picks an icon from its type. ErrDataGrid keeps an
 * ObservableCollection bound to the grid and rebuilds it from the global compile-info container. A
 * rebuild runs when a filter flag is set, when the container raises ListAdd or ListClear, and at
 * construction. Double-clicking a row opens the module's code at the reported line through
 * GoToModulLineCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using CIRResources;
using SImageManager = CIRResources.SImageManager;
using FensaNia;
using ZalteVex;
using CIRUI;
using System.Collections.ObjectModel;

namespace Designer
{
    public class ErrListData
    {
        EComileInfoType mInfoType;
        public string AppName { get; set; }
        public string FlowName { get; set; }
        public string ModulName { get; set; }
        public int LineNo { get; set; }
        public string Message { get; set; }
        public EComileInfoType InfoType
        {
            get { return mInfoType; }
            set
            {
                mInfoType = value;
                // Only Error, Message and Warnning set an icon; any other type leaves ICON
                // unchanged, which is null on a new instance.
                if (mInfoType == EComileInfoType.Error)
                {
                    ICON = SImageManager.ImageManager.CommonICON(CIRResources.ECommonICON.MsgError).Source;
                }
                else if (mInfoType == EComileInfoType.Message)
                {
                    ICON = SImageManager.ImageManager.CommonICON(CIRResources.ECommonICON.MsgMessage).Source;
                }
                else if (mInfoType == EComileInfoType.Warnning)
                {
                    ICON = SImageManager.ImageManager.CommonICON(CIRResources.ECommonICON.MsgWarnning).Source;
                }
            }
        }

        public ImageSource ICON { get; set; }

        public ErrListData(ZalteVex_CompileErrInfo data)
        {
            this.AppName = data.AppName;
            this.FlowName = data.FlowName;
            this.ModulName = data.ModulName;
            this.Message = data.Message;
            this.LineNo = data.LineNo;
            // InfoType is assigned through its setter, so the icon is chosen during construction.
            this.InfoType = data.InfoType;
        }
    }
    /// <summary>
    /// ErrDataGrid.xaml 的交互逻辑
    /// </summary>
    public partial class ErrDataGrid : UserControl
    {
        CDataContainer_CompileErrInfo mCDataContainer_CompileErrInfo;

        /// <summary>
        /// 是否显示错误
        /// </summary>
        bool mIsShowErrInfo = true;
        /// <summary>
        /// 是否显示警告
        /// </summary>
        bool mIsShowWarnningInfo = true;
        /// <summary>
        /// 是否显示消息
        /// </summary>
        bool mIsShowMsgInfo = true;


        /// <summary>
        /// Bound as the grid's DataContext; it is cleared and refilled in place, never replaced, so
        /// the binding stays valid.
        /// </summary>
        ObservableCollection<ErrListData> mShowList = new ObservableCollection<ErrListData>();

        private void AddRange(ObservableCollection<ErrListData> list1,List<ZalteVex_CompileErrInfo>list2)
        {
            for (int i = 0; i < list2.Count; i++)
            {
                ErrListData data = new ErrListData(list2[i]);
                list1.Add(data);
            }
        }
        /// <summary>
        /// Each call rebuilds the whole list with fresh ErrListData objects, grouped as errors,
        /// then messages, then warnings whatever the source order; e.g. a source of [warning,
        /// error, message] shows error, message, warning.
        /// </summary>
        public void GenGridList()
        {
            mShowList.Clear();
            if (mIsShowErrInfo)
            {
                List<ZalteVex_CompileErrInfo> t1errList = Global.ZalteVex.DataContainer_CompileErrInfo.List.Where(t => { return t.InfoType == EComileInfoType.Error; }).ToList();
                AddRange(mShowList,t1errList);
            }
            if (mIsShowMsgInfo)
            {
                List<ZalteVex_CompileErrInfo> t2MsgList = Global.ZalteVex.DataContainer_CompileErrInfo.List.Where(t => { return t.InfoType == EComileInfoType.Message; }).ToList();
                AddRange(mShowList,t2MsgList);
            }
            if (mIsShowWarnningInfo)
            {
                List<ZalteVex_CompileErrInfo> t3Warnning = Global.ZalteVex.DataContainer_CompileErrInfo.List.Where(t => { return t.InfoType == EComileInfoType.Warnning; }).ToList();
                AddRange(mShowList,t3Warnning);
            }
        }
        /// <summary>
        /// Each filter setter rebuilds the list at once, so toggling a type shows or hides its rows
        /// right away.
        /// </summary>
        public bool IsShowErrInfo
        {
            set
            {
                mIsShowErrInfo = value;
                this.GenGridList();
            }
        }

        public bool IsShowMsgInfo
        {
            set
            {
                mIsShowMsgInfo = value;
                this.GenGridList();
            }
        }

        public bool IsShowWarnningInfo
        {
            set
            {
                mIsShowWarnningInfo = value;
                this.GenGridList();
            }
        }

        public ErrDataGrid()
        {
            InitializeComponent();

            // The handlers are attached before the first rebuild, and each later add or clear in
            // the container rebuilds the grid.
            mCDataContainer_CompileErrInfo = Global.ZalteVex.DataContainer_CompileErrInfo;
            mCDataContainer_CompileErrInfo.ListAdd += new EventHandler(mCDataContainer_CompileErrInfo_ListAdd);
            mCDataContainer_CompileErrInfo.ListClear += new EventHandler(mCDataContainer_CompileErrInfo_ListClear);

            DG.DataContext = mShowList;

            GenGridList();
            DG.LoadingRow+=new EventHandler<DataGridRowEventArgs>(DG_LoadingRow);
        }

        void mCDataContainer_CompileErrInfo_ListClear(object sender, EventArgs e)
        {
            this.GenGridList();
        }

        void mCDataContainer_CompileErrInfo_ListAdd(object sender, EventArgs e)
        {
            this.GenGridList();
        }

        private void DG_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Each row that loads gets its own double-click and mouse-up handlers.
            if (sender is DataGrid)
            {
                DataGridRow row = e.Row;
                row.MouseDoubleClick += row_MouseDoubleClick;
                row.MouseUp += row_MouseUp;
            }
        }

        bool mIsDoubleClick = false;
        /// <summary>
        /// After a double-click sets the flag, the next mouse-up repeats the navigation for the
        /// selected item; each mouse-up then clears the flag.
        /// </summary>
        private void row_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (mIsDoubleClick)
            {
                ErrListData data = DG.SelectedItem as ErrListData;
                if (data != null)
                {
                    Commands.CMDGoToModulLine.GoToModulLine(data.AppName, data.FlowName, data.ModulName, data.LineNo - 1);
                }
            }
            mIsDoubleClick = false;
        }



        private void row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            
            object selected = DG.SelectedItem;
            // Acts only when the selection is an ErrListData and the event came from a grid row;
            // it also sets the flag that row_MouseUp reads.
            if (selected is ErrListData && sender is DataGridRow)
            {
                mIsDoubleClick = true;
                ErrListData data = selected as ErrListData;
                if (data != null)
                {
                    Commands.CMDGoToModulLine.GoToModulLine(data.AppName, data.FlowName, data.ModulName, data.LineNo - 1);
                }
            }
        }


    }
}
