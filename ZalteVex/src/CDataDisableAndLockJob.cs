/*
 * Models a job that can be locked or disabled, with its TCC and job IDs, names and description,
 * and collects such jobs in a container that keeps one copy of each instance. Only Status raises
 * PropertyChanged, so a bound view sees status changes at once while the other properties change
 * without notice.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ZalteVex
{
    /// <summary>
    /// 禁用、锁定JOB对象
    /// </summary>
    public class CDataDisableAndLockJob : INotifyPropertyChanged
    {
        // 是否锁定
        bool isLocked;
        // 是否禁用
        bool isDisabled;

        public bool IsLocked
        {
            get { return isLocked; }
            set { isLocked = value; }
        }
     
        public bool IsDisabled
        {
            get { return isDisabled; }
            set { isDisabled = value; }
        }
      
        // job所属TCCID
        int tccid = -1;
        /// <summary>
        /// job所属TCCID
        /// </summary>
        public int Tccid
        {
            get { return tccid; }
            set { tccid = value; }
        }

        // 80019 对应的TCC的名称
        string tccName;
        /// <summary>
        /// 80019 对应的TCC的名称
        /// </summary>
        public string TccName
        {
            get { return tccName; }
            set { tccName = value; }
        }

        // job ID
        int jobid = -1;
        /// <summary>
        /// job ID
        /// </summary>
        public int Jobid
        {
            get { return jobid; }
            set { jobid = value; }
        }

        // 对应的job的名称
        string jobName;
        /// <summary>
        /// 对应的job的名称
        /// </summary>
        public string JobName
        {
            get { return jobName; }
            set { jobName = value; }
        }

        // 对应的job描述
        string jobDesc;
        /// <summary>
        /// 对应的job描述
        /// </summary>
        public string JobDesc
        {
            get { return jobDesc; }
            set { jobDesc = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // 操作状态 0 loading  1 操作成功  3 操作失败
        string status;
        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the new value equals the old one.
        /// </summary>
        public string Status
        {
            get { return status; }
            set
            {
                status = value;
                // The event is raised only when a handler is attached, so an unbound object does
                // not hit a null delegate.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Status"));
                }
            }
        }

        public int RN { get; set; }
    }

    /// <summary>
    /// 禁用、锁定JOB容器
    /// </summary>
    public class CDataDisableAndLockJobContainer
    {
        // "W", 锁定JOB列表
        private List<CDataDisableAndLockJob> mList;
      
        /// <summary>
        /// 工作JOB信息
        /// </summary>
        public List<CDataDisableAndLockJob> List
        {
            get { return mList; }
        }

        public void Clear()
        {
            mList.Clear();
        }

        /// <summary>
        /// 增加一个消息对象
        /// </summary>
        /// <param name="msg">消息对象，这个对象可能是</param>
        public void Add(CDataDisableAndLockJob msg)
        {
            // The duplicate test compares references, because the class defines no == of its own.
            // Adding the same instance twice leaves one entry, but two separate objects with the
            // same Jobid are both kept.
            if (mList.Exists(c => c == msg))
            {
                    return;
            }
            mList.Add(msg);
        }

        /// <summary>
        /// The list is created only here and has no setter, so List never returns null and Clear
        /// works on a new container.
        /// </summary>
        public CDataDisableAndLockJobContainer()
        {
            mList = new List<CDataDisableAndLockJob>();
        }

    }
}
