/*
 * Holds the notification settings for one message ID: default and chosen flags for three delivery
 * channels (weixin, mobile, email), plus a subscribe switch, type, range, level and description.
 * The Define_* and Issubscribe setters return early on an unchanged value and otherwise raise
 * PropertyChanged; the Default_* flags and the remaining properties are plain accessors with no
 * event. Turning Issubscribe on forces all three Define_* flags to True, while turning it off
 * copies the Default_* values back through SetDefault, and each Define_* flag that changes along
 * the way raises its own notification.
 */
using System.Windows;
using System.ComponentModel;
using FensaNia;

namespace ZalteVex
{
    public class CDataMessageSubscribe : INotifyPropertyChanged
    {
        private EMsgID msgid;
        /// <summary>
        /// The Default_* flags are read only by SetDefault, so changing them later leaves Define_*
        /// untouched until SetDefault runs or Issubscribe is switched off.
        /// </summary>
        private ECtlBool default_weixin;
        private ECtlBool default_mobile;
        private ECtlBool default_email;

        private ECtlBool define_weixin;

        private ECtlBool define_mobile;

        private ECtlBool define_email;


        private ECtlBool issubscribe;

        private EMsgType msgtype;

        private EMsgRange msgrange;

        /// <summary>
        /// Msglevel starts at EMsgLevel.Base; every other field starts at its type's default value.
        /// </summary>
        private EMsgLevel msglevel=EMsgLevel.Base;

        private string msgdesc;



        public EMsgID Msgid
        {
            get { return msgid; }
            set { msgid = value; }
        }

        public EMsgType Msgtype
        {
            get { return msgtype; }
            set { msgtype = value; }
        }

        public EMsgRange Msgrange
        {
            get { return msgrange; }
            set { msgrange = value; }
        }
        public EMsgLevel Msglevel
        {
            get { return msglevel; }
            set { msglevel = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Msgdesc
        {
            get { return msgdesc; }
            set { msgdesc = value; }
        }

        public ECtlBool Default_weixin
        {
            get { return default_weixin; }
            set { default_weixin = value; }
        }

        public ECtlBool Default_mobile
        {
            get { return default_mobile; }
            set { default_mobile = value; }
        }

        public ECtlBool Default_email
        {
            get { return default_email; }
            set { default_email = value; }
        }

        public ECtlBool Define_weixin
        {
            get { return define_weixin; }
            set { 
                // The equality guard stops a repeated assignment from raising a second
                // notification, so the cascades in Issubscribe and SetDefault report only the
                // flags that actually change.
                if (define_weixin == value)
                {
                    return;
                }
                define_weixin = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Define_weixin"));
                } 
            }
        }

        public ECtlBool Define_mobile
        {
            get { return define_mobile; }
            set { 
                if (define_mobile == value)
                {
                    return;
                }
                define_mobile = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Define_mobile"));
                } 
            
            }
        }

        public ECtlBool Define_email
        {
            get { return define_email; }
            set { 
                if (define_email == value)
                {
                    return;
                }
                define_email = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Define_email"));
                } 
            }
        }

        public ECtlBool Issubscribe
        {
            get { return issubscribe; }
            set {
                // Returning on an unchanged value also keeps the Define_* cascade below from
                // running again.
                if (issubscribe == value)
                {
                    return;
                }
                // The field is stored before the cascade, so the check inside SetDefault already
                // sees the new value.
                issubscribe = value;

                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Issubscribe"));
                } 

                // Example: defaults weixin False, mobile True, email False. Subscribing sets all
                // three Define_* to True, raising an event for each one that was not already True;
                // unsubscribing with False copies the defaults back, so Define_weixin and
                // Define_email return to False and Define_mobile stays True.
                if (issubscribe == ECtlBool.True)
                {
                    this.Define_mobile = issubscribe;
                    this.Define_email = issubscribe;
                    this.Define_weixin = issubscribe;
                }
                else
                {
                    // Any value other than True reaches this call, but SetDefault copies only when
                    // the stored value is False, so any other ECtlBool value leaves the Define_*
                    // flags unchanged.
                    SetDefault();
                }
           
            
            }
        }
        /// <summary>
        /// Copies Default_* into Define_* only while issubscribe is False, and does nothing while
        /// subscribed. It goes through the Define_* setters so bound views are notified.
        /// </summary>
        public void SetDefault()
        {
            // Called directly while unsubscribed, it discards any Define_* values set since the
            // last copy.
            if (this.issubscribe == ECtlBool.False)
            {
                this.Define_mobile = this.Default_mobile;
                this.Define_email = this.Default_email;
                this.Define_weixin = this.Default_weixin;
            }
        }
      



    }
}
