/*
 * Holds one mail or SMS message record: its send time, channel type, receiver and text, each kept
 * in a private field behind a plain get/set property, plus an auto-implemented integer RN. No
 * setter validates or converts, so nulls and default values are stored exactly as given.
 */
using System;

namespace ZalteVex
{
    public class CDataMailAndSMS
    {
        private DateTime sendTime;
        private EMsgChannelType msgType;
        private string receiver;
        private string msgInfo;

        public DateTime SendTime
        {
            get
            {
                return this.sendTime;
            }
            set
            {
                this.sendTime = value;
            }
        }

        public EMsgChannelType MsgType
        {
            get
            {
                return this.msgType;
            }
            set
            {
                this.msgType = value;
            }
        }

        public string Receiver
        {
            get
            {
                return this.receiver;
            }
            set
            {
                this.receiver = value;
            }
        }

        public string MsgInfo
        {
            get
            {
                return this.msgInfo;
            }
            set
            {
                this.msgInfo = value;
            }
        }

        /// <summary>
        /// Unlike the other properties, RN has no explicit backing field; it starts at 0.
        /// </summary>
        public int RN { get; set; }
    }
}
