/*
 * View model for stopping controllers, either one given controller or a batch ticked in a list.
 * Assigning SelectedApp refills the list with the flows of that app, or with all flows when it is
 * null, leaving out subflows. StopTcc picks single or batch mode from SelectedMode and sends the
 * request through the shared CommInfo objects for 3162. Batch results are copied into Results for
 * display.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using CIRComm;
using ZalteVex;
using FensaNia;

namespace Monitor.UI.DialogWindow.TccStop
{
    public class TccStopDialogWindowViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 0 means single mode on MyTcc; any other value means batch mode over TccList.
        /// </summary>
        public int SelectedMode { get; set; }
        /// <summary>
        /// Must be set before a single-mode stop, since its FlowID is sent.
        /// </summary>
        public CData_Flow MyTcc { get; set; }
        public ObservableCollection<TccStopDataModel> TccList { get; set; }
        public ObservableCollection<RecvInfo3162Model> Results { get; set; }

        /// <summary>
        /// Write-only; there is no getter.
        /// </summary>
        public CData_App SelectedApp
        {//挂接到真实的控制器集合，点击了父节点则取父节点下子节点，否则取全部控制器集合
            set
            {
                List<CData_Flow> flows = new List<CData_Flow>();
                if (value != null)
                {
                    flows = value.DataContainer_Flow.List;
                }
                else
                {
                    flows = Global.ZalteVex.GetAllCData_Flow();
                }
                TccList.Clear();
                // OrderBy is a stable sort and the second call sets the primary key, so flows are
                // sorted by MFlowType, with ties kept in AppName order.
                foreach (CData_Flow flow in flows.OrderBy(c => c.AppName).OrderBy(c => c.MFlowType))
                {
                    // Subflows are left out of the list.
                    if (flow.IsSubFlow == false)
                    {
                        TccList.Add(new TccStopDataModel() { IsSelected=false,  Tcc = flow });
                    }
                }

                NotifyPropertyChanged("SelectedApp");
            }
        }



        public bool StopTcc(ESendInfo3162Type stopType)
        {
            Results.Clear();
            if(this.SelectedMode==0)
            {//选择单个控制器操作（与原来保持一致）
                // Batch mode returns true whatever the server reports; failures show up in Results
                // or in an alert.
                return submit_one(stopType);
            }
            else
            {//选择多个控制器操作
                submit_more(stopType);
                return true;
            }
        }

        /// <summary>
        /// 控制器停用单个
        /// </summary>
        /// <param name="stopType"></param>
        /// <returns></returns>
        private bool submit_one(ESendInfo3162Type stopType)
        {
            List<SendInfo3162Model> paramList = new List<SendInfo3162Model>();

            paramList.Add(new SendInfo3162Model() { stoptype=stopType, tccid=MyTcc.FlowID.ToString()});
            CommInfo.mSendInfo3162.clear();
            CommInfo.mSendInfo3162.List = paramList;
            CIRAdapters.MAdapter3162.Run();

            if (CommInfo.mRecvInfo3162.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowAlert(CommInfo.mRecvInfo3162.retmsg);
            }
            else
            {
                // The first result marked Success shows its message and ends the method with true;
                // with no successful result the method returns false without a message.
                foreach(RecvInfo3162Model each in CommInfo.mRecvInfo3162.Results)
                {
                    if(each.result==ECtlResult.Success)
                    {
                        CIRMessageBox.ShowInfo(each.retmsg);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 控制器停用多个
        /// </summary>
        /// <param name="stopType"></param>
        private void submit_more(ESendInfo3162Type stopType)
        {
            if (TccList == null || TccList.Count == 0)
            {
                return;
            }
           
            List<SendInfo3162Model> paramList = new List<SendInfo3162Model>();
            foreach (TccStopDataModel each in TccList)
            {
                // Only ticked rows go into the request, one entry per flow ID.
                if (each.IsSelected)
                    paramList.Add(new SendInfo3162Model() { stoptype = stopType, tccid = each.Tcc.FlowID.ToString() });
            }
            // With nothing ticked, an alert is shown and no request is sent.
            if (paramList == null || paramList.Count == 0)
            {//未选中记录
                CIRMessageBox.ShowAlert("请选中至少一个控制器");
                return;
            }
            CommInfo.mSendInfo3162.List = paramList;
            CIRAdapters.MAdapter3162.Run();

            Results.Clear();
            if (CommInfo.mRecvInfo3162.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowAlert(CommInfo.mRecvInfo3162.retmsg);
            }
            else
            {
                foreach (RecvInfo3162Model each in CommInfo.mRecvInfo3162.Results)
                {
                    Results.Add( each);
                }
            }
        }

        public TccStopDialogWindowViewModel()
            : base()
        {
            Results = new ObservableCollection<RecvInfo3162Model>();

            // Both collections must exist before SelectedApp is assigned, because its setter
            // clears TccList.
            TccList = new ObservableCollection<TccStopDataModel>();

            // Null loads every flow except subflows as the initial list.
            SelectedApp = null;
        }

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion
    }
}
