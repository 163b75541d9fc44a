/*
 * Keeps the unread message count and a current-message flag as bindable properties. Both setters
 * raise PropertyChanged on every assignment, even with an unchanged value, so listeners filtering
 * on "IsCurrInfo" run each time it is written.
 */
using System.ComponentModel;
using FensaNia;

namespace Monitor.Model
{
    /// <summary>
    /// 用户未读消息：条数与是否有当前消息（由刷新器1331_Tick更新）
    /// </summary>
    public class UserMessageModel : INotifyPropertyChanged
    {
        private int mCount;
        /// <summary>
        /// Starts as False until a value is assigned.
        /// </summary>
        private ECtlBool mIsCurrInfo = ECtlBool.False;

        public int Count
        {
            get { return mCount; }
            set { mCount = value; OnPropertyChanged("Count"); }
        }

        public ECtlBool IsCurrInfo
        {
            get { return mIsCurrInfo; }
            set { mIsCurrInfo = value; OnPropertyChanged("IsCurrInfo"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
