/*
 * A dialog that lists jobs in two grids, disabled and locked, from one server query made in its
 * constructor, and submits changes for whichever tab is active. On submit, it sends the rows still
 * flagged in the active grid through a shared request buffer, along with a deal type, and passes
 * each returned entry to that grid's SetStatus.
 */
using ZalteVex;
using CIRUI;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CIRComm;
using FensaNia;

namespace Monitor.UI.DialogWindow.DisAndLockJob
{
    public class DisAndLockJobDialogWindow : CIRWindowBase
    {
        private DisAndLockJob ucDisAndLockJob = new DisAndLockJob();
        private List<CDataDisableAndLockJob> mDataSource;
        /// <summary>
        /// Write-only: true selects tab 0, which the submit handler pairs with the locked grid;
        /// false selects tab 1, the disabled grid.
        /// </summary>
        public bool IsFirstTab
        {
            set 
            {
                if (value)
                    ucDisAndLockJob.mTabControl.SelectedIndex = 0;
                else
                    ucDisAndLockJob.mTabControl.SelectedIndex = 1;
            }
        }
        public DisAndLockJobDialogWindow()
            : base(string.Format("禁用/锁定作业窗口"))
        {
            this.Width = 900;
            this.Height = 560;
            base.Content = ucDisAndLockJob;
            ucDisAndLockJob.btnSubmit.Click += new RoutedEventHandler(BtnSubmit_Click);
            
            //获取数据
            BindDataGrid();
        }
        void BindDataGrid()
        {
            CIRAdapters.MAdapter1601.Run();
            if (CommInfo.mRecvInfo1601.XYM == ERetCode.success)
            {
                mDataSource = CommInfo.mRecvInfo1601.container.List;
            }
            else
            {
                CIRMessageBox.ShowError(CommInfo.mRecvInfo1601.retmsg);
                return;
            }
            // A job that is both disabled and locked appears in both grids, because each filter
            // runs over the full list.
            ucDisAndLockJob.disableJobGrid.DataSource = mDataSource.FindAll(c => c.IsDisabled);
            ucDisAndLockJob.lockJobGrid.DataSource = mDataSource.FindAll(c => c.IsLocked);
        }


        private void BtnSubmit_Click(object sender, RoutedEventArgs e)
        {
            CommInfo.mSendInfo3230.clear();
            // Tab 0 sends deal type "1" with the rows whose IsLocked is still true; tab 1 sends
            // "2" with the rows whose IsDisabled is still true. If the result code is not success,
            // the grids stay unchanged and no message is shown.
            if (ucDisAndLockJob.mTabControl.SelectedIndex == 0)
            {
                CommInfo.mSendInfo3230.dealtype = "1";
                foreach (var item in ucDisAndLockJob.lockJobGrid.DataSource)
                {
                    if (item.IsLocked)
                    {
                        CommInfo.mSendInfo3230.container.Add(item);
                    }
                }
                CIRAdapters.MAdapter3230.Run();
                if (CommInfo.mRecvInfo3230.XYM == ERetCode.success)
                {
                    CommInfo.mRecvInfo3230.List.ForEach(c => ucDisAndLockJob.lockJobGrid.SetStatus(c));
                }
            }
            else
            {
                CommInfo.mSendInfo3230.dealtype = "2";
                foreach (var item in ucDisAndLockJob.disableJobGrid.DataSource)
                {
                    if (item.IsDisabled)
                    {
                        CommInfo.mSendInfo3230.container.Add(item);
                    }
                }
                CIRAdapters.MAdapter3230.Run();
                if (CommInfo.mRecvInfo3230.XYM == ERetCode.success)
                {
                    CommInfo.mRecvInfo3230.List.ForEach(c => ucDisAndLockJob.disableJobGrid.SetStatus(c));
                }
            }
           
        }
    }
}
