/*
 * Holds one message record for data binding: when it happened, its number, type, ID, three index
 * strings, text and read state. Most properties are plain field accessors that raise no change
 * event, so a bound view only picks up later changes to Isreaded and Isnotread, whose setters
 * raise PropertyChanged under their own property names. Icon is not stored; it is worked out from
 * the read flag on each get, using images fetched from ImageManager.
 */
using System;
using System.Windows;
using System.ComponentModel;
using FensaNia;
using System.Windows.Media;
using CIRResources.SImageManager;
using CIRResources;

namespace ZalteVex
{
    public class CDataMessageInfo : INotifyPropertyChanged
    {
        /// <summary>
        ///   当前消息: 执法工作中产生的一条消息，比如：外人进入企业、检查单位产生、检查单位结束
        ///   历史消息:   地点、时间、记录 文件、视频记录
        /// </summary>
        private ECtlBool iscurrinfo;

        /// <summary>
        /// 消息发生的时间
        /// yyyy/m/d hh:mm:ss
        /// </summary>
        private DateTime happentime;

        /// <summary>
        /// 消息编号-ID
        /// </summary>
        private string msgno;

        /// <summary>
        /// 消息类型
        /// </summary>
        private EMsgType msgtype;

        private EMsgID msgid;

        private string index1;

        private string index2;

        private string index3;

        /// <summary>
        /// 消息具体内容
        /// </summary>
        private string msginfo;

        public string Msgno
        {
            get { return msgno; }
            set { msgno = value; }
        }

        public EMsgType Msgtype
        {
            get { return msgtype; }
            set { msgtype = value; }
        }

        public EMsgID Msgid
        {
            get { return msgid; }
            set { msgid = value; }
        }


        public string Index1
        {
            get { return index1; }
            set { index1 = value; }
        }

        public string Index2
        {
            get { return index2; }
            set { index2 = value; }
        }

        public string Index3
        {
            get { return index3; }
            set { index3 = value; }
        }

        public string Msginfo
        {
            get { return msginfo; }
            set { msginfo = value; }
        }

  
        public int RN { get; set; }


        /// <summary>
        /// Isreaded and Isnotread are kept in separate fields, and setting one never changes the
        /// other, so keeping them opposite is left to the caller. A new message starts with
        /// isreaded false and isnotread true.
        /// </summary>
        private bool isreaded;
        public bool Isreaded
        {
            get { return isreaded; }
            set {
                isreaded = value;
                // The event is raised on every set, even when the new value equals the old one, so
                // bound views refresh on repeated assignments too.
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Isreaded"));
                }
            }
        }

        private bool isnotread = true;

        public bool Isnotread
        {
            get { return isnotread; }
            set
            {
                // Only the field is changed here; Isreaded and Icon keep their current values
                // whatever is assigned.
                isnotread = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Isnotread"));
                }
            }
        }

        public ECtlBool IsCurrInfo
        {
            get { return iscurrinfo; }
            set { iscurrinfo = value; }
        }

        public DateTime Happentime
        {
            get { return happentime; }
            set { happentime = value; }
        }

        /// <summary>
        /// Worked out from isreaded on each read: Mail once read, NewMessage otherwise. It has no
        /// setter.
        /// </summary>
        public ImageSource Icon
        {
            get {
                // Only isreaded decides the image, so a message with both flags false still shows
                // the Mail icon.
                if (isreaded)
                { 
                    return ImageManager.CommonICON(ECommonICON.Mail).Source;
                }
                else
                {
                    return ImageManager.CommonICON(ECommonICON.NewMessage).Source;
                }
            }
        }

        /// <summary>
        /// Raised only from the Isreaded and Isnotread setters; every other property changes
        /// silently.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
