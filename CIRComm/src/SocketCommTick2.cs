/*
 * Sends one request to a TCP server and reads its reply. Callers set IP, Port and the credential
 * fields, build the message with SetSendMsg, call SendToSocket, and then read RetCode, RetMsg,
 * RetCount and RecvBody. Each side of the exchange carries an encryption tag, an encrypted and
 * padded length field, and an encrypted body sent in chunks. All state is static, so every caller
 * shares one socket and the same request and reply fields.
 */
namespace CIRComm
{
    using FensaNia;
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;

    /// <summary>
    /// 批量逻辑,定时通讯类
    /// </summary>
    public static class SocketCommTick2
    {
        /// <summary>
        /// SetSendMsg reads the credential, channel, check code and remark fields, and
        /// SocketConnect reads IP and Port, so they must be set before those calls.
        /// </summary>
        public static string IP;
        public static int Port;
        public static string Username;
        public static string Password;
        public static int Channel;
        public static string CheckCode;
        public static string Remark;

        /// <summary>
        /// mMsg and Count are never reassigned in this class, so every header carries an empty
        /// third field and 1 in the fourth.
        /// </summary>
        private static string mMsg = "";
        private static int Count = 1;
        /// <summary>
        /// Starts at -1; it is set to 50 on socket errors and to the server's code after a full
        /// exchange.
        /// </summary>
        private static System.Int32 mRetCode = -1;//返回码
        private static string SendMsg;
        private static string RecvMsg;
        private static System.String mSendBody; //发送报文体
        private static System.String mRecvBody; //接收报文体
        private static System.String mRetMsg; //返回报文
        private static System.Int32 mRetCount; //返回记录数
        private static Socket mSocket = null;
        /// <summary>
        /// Nothing here reassigns it, so SocketSendMsg always turns CRLF into LF before sending.
        /// </summary>
        private static SocketDefine.SendType mSendType = SocketDefine.SendType.WIND2UNIX;

               #region 发送数据函数:交易代码,发送包体
        /// <summary>
        /// 发送数据函数:交易代码,发送报文
        /// </summary>
        public static void SetSendMsg(int code, string sendbody)
        {
            //发送报文构造
            StringBuilder sb = new StringBuilder();
            // The body follows the ninth pipe. With code 2001, user u, password p, channel 3,
            // check code k, an empty remark and body x, the result is GBK|2001||1|u|p|3|k||x. A
            // pipe inside a header value would shift every later field.
            sb.Append("GBK"); sb.Append("|");
            sb.Append(code); sb.Append("|");
            sb.Append(mMsg); sb.Append("|");
            sb.Append(Count); sb.Append("|");
            sb.Append(Username); sb.Append("|");
            sb.Append(Password); sb.Append("|");
            sb.Append(Channel); sb.Append("|");
            sb.Append(CheckCode); sb.Append("|");
            sb.Append(Remark); sb.Append("|");
            sb.Append(sendbody);
            SendMsg = sb.ToString();
        }

        /// <summary>
        /// 返回码：0=成功；不为0：失败 
        /// </summary>
        public static int RetCode
        {
            get { return mRetCode; }
        }

        /// <summary>
        /// 返回消息 
        /// </summary>
        public static string RetMsg
        {
            // Valid only after a call has set mRetMsg, which starts null.
            get { return mRetMsg.Replace("\n", "\r\n"); }
        }

        /// <summary>
        /// 返回记录条数 
        /// </summary>
        public static int RetCount
        {
            get { return mRetCount; }
        }

        /// <summary>
        /// 返回响应报文包体数据,已经替换了换行符 
        /// </summary>
        public static string RecvBody
        {
            // mRecvBody is set only when SendToSocket parses a reply, so read this only after it
            // returned true; CRs were stripped on receipt, so each LF becomes exactly one CRLF.
            get { return mRecvBody.Replace("\n", "\r\n"); }
        }
        #endregion

        #region 建立socket通讯的函数
        /// <summary>
        /// 建立socket通讯的函数
        /// </summary>
        private static bool SocketConnect()
        {
            try
            {
                // A result of IPAddress.None counts as a bad address; that path returns false
                // without changing mRetCode.
                IPAddress hostadd = PubBase.base_GetHost(IP);
                if (hostadd == IPAddress.None)
                {
                    mRetMsg = "IP地址格式错误!";
                    return false;
                }
                IPEndPoint ep = new IPEndPoint(hostadd, Port);
                mSocket = new Socket(ep.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                // With this timeout a stalled Receive throws instead of blocking, and SockRecv
                // turns that into -1.
                mSocket.ReceiveTimeout = SocketDefine.M_JYCL_TIMEOUT;
                // Connect is given the IP string and Port again; the endpoint above only supplies
                // the address family.
                mSocket.Connect(IP, Port);

                return true;
            }
            catch (SocketException)
            {
                mRetCode = 50;
                mRetMsg = "连接服务器 " + IP + " " + Port + " 失败";
                return false;
            }
        }
        #endregion

        #region 收数据包
        /// <summary>
        /// 收数据包
        /// </summary>
        private static Int32 SockRecv(ref Byte[] buf, Int32 len)
        {
            // Fills buf[0..len) and returns len. It returns -1 on any exception, on M_JYCL_RETRY
            // zero-byte reads in a row with 100 ms pauses, or once M_JYCL_TIMEOUT ms have passed
            // between partial reads. Every Receive writes to tmpbuf at offset 0 with size left, so
            // len must not exceed M_JYCL_PKGLEN. For example, with len 100, reads of 60 and 40
            // bytes copy to offsets 0 and 60, and the call returns 100.
            DateTime countst = DateTime.Now; // 开始计数时间
            Int32 left = len, total = 0, revc = 0;
            Byte[] tmpbuf = new Byte[SocketDefine.M_JYCL_PKGLEN];

            do
            {
                try
                {
                    int num = 0;// 同一个请求接收失败最大次数限制
                    do
                    {
                        revc = mSocket.Receive(tmpbuf, left, SocketFlags.None);
                        if (revc > 0)
                            break;
                        System.Threading.Thread.Sleep(100);
                    } while (++num < SocketDefine.M_JYCL_RETRY);
                    if (revc == 0)
                    {
                        CIRLogger.Debug(string.Format("多次尝试接收报文失败，退出交易[{0}]的通讯", CheckCode));
                        return -1;
                    }
                    Buffer.BlockCopy(tmpbuf, 0, buf, len - left, revc);
                }
                catch (Exception)
                {
                    return -1;
                }

                left -= revc;
                total += revc;
                if (total == len)
                {
                    break;
                }
                TimeSpan ts = DateTime.Now - countst;
                if (ts.TotalMilliseconds > SocketDefine.M_JYCL_TIMEOUT) // 接收超时
                {
                    return -1;
                }

            } while (true);

            return len;
        }
        #endregion

        #region 发送数据包信息
        /// <summary>
        /// 发送数据包信息
        /// </summary>
        private static Int32 SockSend(ref Byte[] buf, Int32 len)
        {
            // Mirrors SockRecv for sending: each pass copies the unsent tail buf[len-left..len) to
            // the start of tmpbuf, so buf must hold len bytes and len must not exceed
            // M_JYCL_PKGLEN.
            DateTime countst = DateTime.Now; // 开始计数时间
            Int32 left = len, total = 0, sent = 0;
            Byte[] tmpbuf = new Byte[SocketDefine.M_JYCL_PKGLEN];

            do
            {
                Buffer.BlockCopy(buf, len - left, tmpbuf, 0, left);

                try
                {
                    int num = 0;// 同一个请求发送失败最大次数限制
                    do
                    {
                        sent = mSocket.Send(tmpbuf, left, SocketFlags.None);
                        if (sent > 0)
                            break;
                        System.Threading.Thread.Sleep(100);
                    } while (++num < SocketDefine.M_JYCL_RETRY);
                    if (sent == 0)
                    {
                        CIRLogger.Debug(string.Format("多次尝试接收报文失败，退出交易[{0}]的通讯", CheckCode));
                        return -1;
                    }
                }
                catch (Exception)
                {
                    return -1;
                }

                left -= sent;
                total += sent;
                if (total == len)
                {
                    break;
                }
                TimeSpan ts = DateTime.Now - countst;
                if (ts.TotalMilliseconds > SocketDefine.M_JYCL_TIMEOUT) // 发送超时
                {
                    return -1;
                }
            } while (true);

            return len;
        }
        #endregion

        #region 断开Socket通讯的函数
        /// <summary>
        /// 断开Socket通讯的函数
        /// </summary>
        private static void SocketDisConnect()
        {
            if (mSocket != null)
            {
                // Close(1) lets queued data drain for up to one second before the socket closes.
                mSocket.Close(1);
            }
        }
        #endregion

        #region socket发送requestcode和报文内容
        /// <summary>
        /// socket发送requestcode和报文内容
        /// </summary>
        private static Int32 SocketSendMsg()
        {
            // Returns the encrypted body's byte count, or M_RET_FAILURE with mRetMsg set;
            // SendToSocket treats a negative result as failure.
            Int32 ret = -1;
            int left = 0;
            int total = 0;
            Byte[] encryptype = Encoding.Default.GetBytes(SocketDefine.CurrentEncryptType);
            byte[] body = new byte[SocketDefine.M_JYCL_BODYLEN];
            byte[] recvinfo = new byte[SocketDefine.M_JYCL_RET_LEN];
            byte[] sendbuf = new byte[SocketDefine.M_JYCL_PKGLEN];

            //把SendMsg的换行符替换掉，否则出时获得的mRecvBody 换行符换不回   
            if (mSendType == SocketDefine.SendType.WIND2UNIX)
            {
                SendMsg = SendMsg.Replace("\r\n", "\n");   
            }
            // The tag is the first M_JYCL_ENCRYTYPELEN bytes of CurrentEncryptType in its
            // Encoding.Default form, so encryptype must hold that many bytes.
            try
            {
                //发送加密标记
                ret = SockSend(ref encryptype, SocketDefine.M_JYCL_ENCRYTYPELEN);
                if (ret != SocketDefine.M_JYCL_ENCRYTYPELEN)
                {
                    mRetMsg = "交易发送加密标记失败 ret = " + ret;
                    return SocketDefine.M_RET_FAILURE;
                }

                // The body is encoded with Encoding.Default, not with the GBK named in the header,
                // and then encrypted.
                byte[] encryptSendMsg = SocketDefine.Encrypt(Encoding.Default.GetBytes(SendMsg), SocketDefine.CurrentEncryptType);

                ////发送报文长度
                String length = encryptSendMsg.Length.ToString();
                byte[] encryptSendMsgLen = SocketDefine.Encrypt(Encoding.Default.GetBytes(length), SocketDefine.CurrentEncryptType);
                // For a 1234-byte encrypted body, the text 1234 is encrypted and then left-padded
                // with M_JYCL_PADCHAR to M_JYCL_BODYLEN characters. PadLeft never truncates, so a
                // longer result still sends only its first M_JYCL_BODYLEN bytes.
                string stringencryptlen = Encoding.Default.GetString(encryptSendMsgLen).PadLeft(SocketDefine.M_JYCL_BODYLEN, SocketDefine.M_JYCL_PADCHAR);

                body = Encoding.Default.GetBytes(stringencryptlen);
                ret = SockSend(ref body, SocketDefine.M_JYCL_BODYLEN);
                if (ret != SocketDefine.M_JYCL_BODYLEN)
                {
                    mRetMsg = "交易发送报文长度失败 ret = " + ret;
                    return SocketDefine.M_RET_FAILURE;
                }

                //发送报文单元
                total = 0;

                // The body goes out as full M_JYCL_PKGLEN chunks plus one remainder. If
                // M_JYCL_PKGLEN were 1000, a 2500-byte body is sent as 1000, 1000 and 500, and a
                // body of exactly 1000 bytes takes the else branch in a single send.
                left = encryptSendMsg.Length;
                do
                {
                    if (left > SocketDefine.M_JYCL_PKGLEN)
                    {
                        Buffer.BlockCopy(encryptSendMsg, total, sendbuf, 0, SocketDefine.M_JYCL_PKGLEN);

                        ret = SockSend(ref sendbuf, SocketDefine.M_JYCL_PKGLEN);
                        if (ret != SocketDefine.M_JYCL_PKGLEN)
                        {
                            mRetMsg = "交易发送报文长度失败 ret = " + ret;
                            return SocketDefine.M_RET_FAILURE;
                        }
                        left -= ret;
                        total += ret;
                    }
                    else
                    {
                        Buffer.BlockCopy(encryptSendMsg, total, sendbuf, 0, left);

                        ret = SockSend(ref sendbuf, left);
                        if (ret != left)
                        {
                            mRetMsg = "交易发送报文长度失败 ret = " + ret;
                            return SocketDefine.M_RET_FAILURE;
                        }
                        total += ret;
                        break;
                    }
                } while (true);
                return total;
            }
            catch (SocketException)
            {
                mRetCode = 50;
                mRetMsg = "信息发送异常";
                return SocketDefine.M_RET_FAILURE;
            }
        }
        #endregion

        #region 接受数据,寄存于RecvMsg中
        /// <summary>
        /// 接受数据,寄存于RecvMsg中
        /// </summary>
        private static Int32 SocketRecvMsg()
        {
            // Reads the reply in the sender's layout: one header holding the tag and the length
            // field, then the body in chunks no larger than M_JYCL_PKGLEN. The received tag, not
            // CurrentEncryptType, decrypts both the length and the body.
            Int32 ret = -1;
            Int32 left = 0;
            Int32 total = 0;
            Int32 revclen = SocketDefine.M_JYCL_ENCRYTYPELEN + SocketDefine.M_JYCL_BODYLEN;
            Byte[] rcvbuf = new Byte[revclen];
            Byte[] encordbuf = new Byte[SocketDefine.M_JYCL_ENCODE_LEN];
            Byte[] recvbuf = new Byte[SocketDefine.M_JYCL_PKGLEN];
            Byte[] encryptstr = new Byte[SocketDefine.M_JYCL_ENCRYTYPELEN];
            Byte[] encryptlen = new Byte[SocketDefine.M_JYCL_BODYLEN];

            try
            {
                ret = SockRecv(ref rcvbuf, revclen);
                if (ret != revclen)
                {
                    mRetMsg = "接收报文长度失败 ret = " + ret;
                    return SocketDefine.M_RET_FAILURE;
                }

                Buffer.BlockCopy(rcvbuf, 0, encryptstr, 0, SocketDefine.M_JYCL_ENCRYTYPELEN);
                String encryptwhat = Encoding.Default.GetString(encryptstr);
                Buffer.BlockCopy(rcvbuf, SocketDefine.M_JYCL_ENCRYTYPELEN, encryptlen, 0, SocketDefine.M_JYCL_BODYLEN);
                String sub = Encoding.Default.GetString(encryptlen);
                sub = sub.Trim();
                byte[] len = SocketDefine.Decrypt(Encoding.Default.GetBytes(sub), encryptwhat);
               
                int bodylen;
                // A length that does not parse, or is negative, fails the call before any body is
                // read.
                if (!Int32.TryParse(Encoding.Default.GetString(len), out bodylen) || bodylen < 0)
                {
                    mRetMsg = "接收报文长度失败 ret = " + ret;
                    return SocketDefine.M_RET_FAILURE;
                }
                left = bodylen;
                total = 0;
                Byte[] totalbuf;
                using (MemoryStream totalstream = new MemoryStream())
                {
                    do
                    {
                        if (left <= SocketDefine.M_JYCL_PKGLEN)
                        {
                            ret = SockRecv(ref recvbuf, left);
                            if (ret != left)
                            {
                                mRetMsg = "接受信息失败: ret = " + ret;
                                return SocketDefine.M_RET_FAILURE;
                            }
                            totalstream.Write(recvbuf, 0, left);

                            total += ret;
                            break;
                        }
                        else
                        {
                            ret = SockRecv(ref recvbuf, SocketDefine.M_JYCL_PKGLEN);
                            if (ret != SocketDefine.M_JYCL_PKGLEN)
                            {
                                mRetMsg = "接受信息失败: ret = " + ret;
                                return SocketDefine.M_RET_FAILURE;
                            }

                            totalstream.Write(recvbuf, 0, SocketDefine.M_JYCL_PKGLEN);
                            total += ret;
                            left = left - ret;
                        }
                    } while (true);
                    totalbuf = totalstream.ToArray();
                }

                byte[] finaltotalbuf = SocketDefine.Decrypt(totalbuf, encryptwhat);
                // The decrypted body must be at least M_JYCL_ENCODE_LEN bytes long, because its
                // leading bytes name the text encoding.
                if (finaltotalbuf == null || finaltotalbuf.Length < SocketDefine.M_JYCL_ENCODE_LEN)
                {
                    mRetMsg = "接受信息失败: ret = " + ret;
                    return SocketDefine.M_RET_FAILURE;
                }
                Buffer.BlockCopy(finaltotalbuf, 0, encordbuf, 0, SocketDefine.M_JYCL_ENCODE_LEN);

                // Those leading bytes, trimmed, go to Encoding.GetEncoding, and the whole buffer,
                // including them, is decoded with that encoding, so RecvMsg starts with the
                // encoding name. An unknown name throws ArgumentException, which is not caught
                // here.
                RecvMsg = Encoding.GetEncoding(Encoding.Default.GetString(encordbuf).Trim()).GetString(finaltotalbuf);
                // CRs are dropped so that the getters' LF-to-CRLF replacement yields single CRLFs.
                RecvMsg = RecvMsg.Replace("\r", "");

                return total;
            }
            catch (SocketException)
            {
                mRetCode = 50;
                mRetMsg = "接收远程信息异常";
                return SocketDefine.M_RET_FAILURE;
            }
        }
        #endregion

        #region 连接服务器发送报文并接收返回报文
        /// <summary>
        /// 隐藏报文中的密码字段,用于日志输出
        /// </summary>
        private static string MaskPassword(string msg)
        {
            // Masks field 5 (0-based) of the pipe-split message, which is the Password slot in
            // SetSendMsg's layout: GBK|2001||1|u|p|3|k||x becomes GBK|2001||1|u|******|3|k||x.
            // Null, empty, or five-field messages come back unchanged.
            if (string.IsNullOrEmpty(msg))
                return msg;
            string[] parts = msg.Split('|');
            if (parts.Length > 5)
                parts[5] = "******";
            return string.Join("|", parts);
        }

        /// <summary>
        /// 连接服务器发送报文并接收返回报文
        /// </summary>
        public static Boolean SendToSocket()
        {
            //建立socket连接
            if (!SocketConnect())
                return false;
            CIRLogger.Debug("交易请求报文:【" + MaskPassword(SendMsg) + "】");
            //发送数据包
            if (0 > SocketSendMsg())
            {
                // Each failure after connecting closes the socket before returning false, and
                // mRetMsg names the step that failed.
                SocketDisConnect();
                return false;
            }

            //接受数据包
            if (0 > SocketRecvMsg())
            {
                SocketDisConnect();
                return false;
            }
            CIRLogger.Debug("交易响应报文:【" + RecvMsg + "】");
            //设置返回值
            mRetCode = Int32.Parse(PubBase.base_GetValue(RecvMsg, '|', 2));
            mRetMsg = PubBase.base_GetValue(RecvMsg, '|', 3);

            mRetCount = Int32.Parse(PubBase.base_GetValue(RecvMsg, '|', 4));
            //指定位置返回交易数据
            mRecvBody = RecvMsg.Substring(PubBase.base_GetCharPos(RecvMsg, '|', 9) + 1);


            //断开Socket连接
            SocketDisConnect();
            // true only means the exchange completed; the server's own verdict is in RetCode.
            return true;
        }
        #endregion
    }




}
