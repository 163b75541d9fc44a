/*
 * Backs a dialog that changes the parallel limit of flows, either for one flow or for many at
 * once. SelectedApp fills TccList with one row per flow, and Submit picks the path by
 * SelectedMode. Mode 0 writes the single-flow request into the shared CommInfo.mSendInfo3151 and
 * closes the window. Any other mode builds a batch from the rows' CustomValue texts, runs the 3169
 * adapter and copies the reply rows into Results. Both paths exchange data through static CommInfo
 * objects, so their fields must be filled before the send step reads them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using CIRUI;
using FensaNia;
using CIRComm;
using System.ComponentModel;
using ZalteVex;
using System.Windows;

namespace Monitor.UI
{
    public class FlowParallelDialogWindowViewModel : INotifyPropertyChanged
    {
        public int SelectedMode { get; set; }
        public ZalteVex.CData_Flow MyTcc { get; set; }
        public int MyCustomValue { get; set; }


        public ObservableCollection<FlowParallelDataModel> TccList { get; set; }
        public ObservableCollection<CIRComm.RecvInfo3169Model> Results { get; private set; }

        /// <summary>
        /// Write-only: a null app lists every flow known to Global.ZalteVex, otherwise only that
        /// app's flows; each row starts with an empty CustomValue, so no flow joins a batch until
        /// the user types a value for it.
        /// </summary>
        public ZalteVex.CData_App SelectedApp
        {
            set
            {
                List<ZalteVex.CData_Flow> lst = new List<ZalteVex.CData_Flow>();

                if (value != null)
                {
                    lst = value.DataContainer_Flow.List;
                }
                else
                {
                    lst = Global.ZalteVex.GetAllCData_Flow();
                }


                TccList.Clear();
                // The second OrderBy is a stable sort that takes precedence, so rows are ordered
                // by MFlowType first and by AppName only among flows of equal type.
                foreach (ZalteVex.CData_Flow tcc in lst.OrderBy(c => c.AppName).OrderBy(c => c.MFlowType))
                {
                    TccList.Add(new FlowParallelDataModel()
                    {
                        CustomValue = "",
                        Tcc = tcc
                    });
                }
            }
        }

        public void submit_one(Window _win)
        {
            // The request is filled here and confirmed with issure; FlowParallelCommand sends it
            // (3151) once the window has closed and keeps the local flow in step with the limit.
            CIRComm.CommInfo.mSendInfo3151.svrid = MyTcc.Parent.Parent.CtlNode.CtlID;
            CIRComm.CommInfo.mSendInfo3151.appid = MyTcc.Parent.Parent.AppID;
            CIRComm.CommInfo.mSendInfo3151.flowid = MyTcc.FlowID;
            CIRComm.CommInfo.mSendInfo3151.parallel = this.MyCustomValue;
            CIRComm.CommInfo.mSendInfo3151.issure = true;
            _win.Close();
        }

        private void submit_more()
        {
            if (TccList == null || TccList.Count == 0)
            {
                return;
            }

            List<CIRComm.SendInfo3169Model> slist = new List<SendInfo3169Model>();
            foreach (FlowParallelDataModel model in this.TccList)
            {
                // Blank rows are left out of the batch, while a single non-integer entry such as
                // "abc" aborts the whole batch so nothing is sent.
                if (string.IsNullOrEmpty(model.CustomValue))
                {
                    continue;
                }
                int newValue;
                if (!int.TryParse(model.CustomValue, out newValue))
                {
                    CIRMessageBox.ShowAlert("请输入有效的整数");
                    return;
                }
                slist.Add(new SendInfo3169Model()
                {
                    parallel = newValue,
                    tccid = model.Tcc.FlowID.ToString()
                });
            }

            if (slist.Count == 0)
            {
                CIRMessageBox.ShowAlert("请至少设定一个新值");
                return;
            }


            CIRComm.CommInfo.mSendInfo3169.List = slist;

            CIRComm.CIRAdapters.MAdapter3169.Run();
            // On a failed return code the server message is shown and Results keeps its previous
            // rows.
            if (CIRComm.CommInfo.mRecvInfo3169.XYM != CIRComm.ERetCode.success)
            {
                CIRMessageBox.ShowAlert(CIRComm.CommInfo.mRecvInfo3169.retmsg);
                return;
            }


            this.Results.Clear();
            CIRComm.CommInfo.mRecvInfo3169.Results.ForEach(c => this.Results.Add(c));
        }

        public FlowParallelDialogWindowViewModel()
        {
            this.Results = new ObservableCollection<CIRComm.RecvInfo3169Model>();
            this.TccList = new ObservableCollection<FlowParallelDataModel>();
            // Must follow the creation of TccList because the setter clears it; passing null means
            // the dialog opens with every flow listed.
            this.SelectedApp = null;
        }

        private void NotifyPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal void Submit(Window _win)
        {
            if (this.SelectedMode == 0)
            {
                this.submit_one(_win);
            }
            else
            {
                this.submit_more();
            }
        }
    }
}
