/*
 * Bindable model for the SMS and mail interface settings, filled from and saved to a remote
 * interface through shared static buffers in CommInfo. Reload runs adapter 8067 and, only when its
 * reply code is success, copies the six reply fields into the properties. Each property setter
 * raises PropertyChanged, so a bound view refreshes on every copy. Saving writes the current
 * values into the 8068 send buffer, runs adapter 8068, and reports the outcome in a message box as
 * well as through its bool result.
 */
using CIRComm;
using FensaNia;
using System;
using System.ComponentModel;//定义属性改变事件句柄
using System.Windows;
namespace Manager
{
    public class SettingsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 实例化并装载数据
        /// </summary>
        public SettingsViewModel()
        {
            // Construction itself performs the 8067 interface call, so creating this object talks
            // to the interface and may show stale or empty values if the call fails.
            Reload();
        }

        #region 定义属性
        /// <summary>
        /// 短信接口URL地址
        /// </summary>
        private string sMS_API_URL;
        /// <summary>
        /// 短信接口URL地址
        /// </summary>
        public string SMS_API_URL
        {
            get { return sMS_API_URL; }
            set
            {
                sMS_API_URL = value;
                // The name string passed here must match the property name exactly, or bindings
                // will not refresh; the same applies to the other five setters.
                NotifyPropertyChanged("SMS_API_URL");
            }
        }

        /// <summary>
        /// 短信接口类型
        /// </summary>
        private string sMS_API_TYPE;
        /// <summary>
        /// 短信接口类型
        /// </summary>
        public string SMS_API_TYPE
        {
            get { return sMS_API_TYPE; }
            set
            {
                sMS_API_TYPE = value;
                NotifyPropertyChanged("SMS_API_TYPE");
            }
        }

        /// <summary>
        /// 短信接口编码
        /// </summary>
        private string sMS_ENCODE;
        /// <summary>
        /// 短信接口编码
        /// </summary>
        public string SMS_ENCODE
        {
            get { return sMS_ENCODE; }
            set
            {
                sMS_ENCODE = value;
                NotifyPropertyChanged("SMS_ENCODE");
            }
        }

        /// <summary>
        /// 邮件接口URL地址
        /// </summary>
        private string mAIL_API_URL;
        /// <summary>
        /// 邮件接口URL地址
        /// </summary>
        public string MAIL_API_URL
        {
            get { return mAIL_API_URL; }
            set
            {
                mAIL_API_URL = value;
                NotifyPropertyChanged("MAIL_API_URL");
            }
        }

        /// <summary>
        /// 邮件接口类型
        /// </summary>
        private string mAIL_API_TYPE;
        /// <summary>
        /// 邮件接口类型
        /// </summary>
        public string MAIL_API_TYPE
        {
            get { return mAIL_API_TYPE; }
            set
            {
                mAIL_API_TYPE = value;
                NotifyPropertyChanged("MAIL_API_TYPE");
            }
        }

        /// <summary>
        /// 邮件接口编码
        /// </summary>
        private string mAIL_ENCODE;
        /// <summary>
        /// 邮件接口编码
        /// </summary>
        public string MAIL_ENCODE
        {
            get { return mAIL_ENCODE; }
            set
            {
                mAIL_ENCODE = value;
                NotifyPropertyChanged("MAIL_ENCODE");
            }
        }
        #endregion 定义属性

        #region 属性改变通知

        /// <summary>
        /// 用来通知属性值发生了改变
        /// </summary>
        /// <param name="property">属性名</param>
        private void NotifyPropertyChanged(String property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// 用来实现属性改变通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion 属性改变通知

        /// <summary>
        /// 从接口装载数据
        /// </summary>
        public void Reload()
        {
            // The adapter fills CommInfo.mRecvInfo8067, which is shared static state, so the reply
            // has to be read right after Run and before anything else reruns that adapter.
            CIRAdapters.MAdapter8067.Run();
            // On any non-success code nothing is copied, so the properties keep their previous
            // values, which are null before the first successful load.
            if (CommInfo.mRecvInfo8067.XYM == ERetCode.success)
            {
                // Assigning through the properties rather than the fields raises a change event
                // for each setting, so the view shows the loaded values.
                SMS_API_URL = CommInfo.mRecvInfo8067.sms_api_url;
                SMS_API_TYPE = CommInfo.mRecvInfo8067.sms_api_type;
                SMS_ENCODE = CommInfo.mRecvInfo8067.sms_encode;
                MAIL_API_URL = CommInfo.mRecvInfo8067.mail_api_url;
                MAIL_API_TYPE = CommInfo.mRecvInfo8067.mail_api_type;
                MAIL_ENCODE = CommInfo.mRecvInfo8067.mail_encode;
            }
        }
 
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <returns></returns>
        public bool Saving()
        {
            // The shared send buffer is cleared first so no field left over from an earlier
            // request is sent along with these values.
            CommInfo.mSendInfo8068.clear();
            CommInfo.mSendInfo8068.sms_api_url = SMS_API_URL;
            CommInfo.mSendInfo8068.sms_api_type = SMS_API_TYPE;
            CommInfo.mSendInfo8068.sms_encode = SMS_ENCODE;
            CommInfo.mSendInfo8068.mail_api_url = MAIL_API_URL;
            CommInfo.mSendInfo8068.mail_api_type = MAIL_API_TYPE;
            CommInfo.mSendInfo8068.mail_encode = MAIL_ENCODE;


            // All six send fields must be set before Run, because the adapter sends whatever the
            // buffer holds at this point.
            CIRAdapters.MAdapter8068.Run();
            if (CommInfo.mRecvInfo8068.XYM == ERetCode.success)
            {
                CIRMessageBox.ShowInfo("保存成功！");
                return true;
            }
            else
            {
                // The failure reason comes from the reply's retmsg; the user sees the error box
                // and the caller also receives false.
                CIRMessageBox.ShowError(string.Format("保存失败！原因：{0}", CommInfo.mRecvInfo8068.retmsg));
                return false;
            }
        }
    }
}
