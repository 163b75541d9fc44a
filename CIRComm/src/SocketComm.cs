/*
 * Sends one request over a new TCP connection and reads back one response, keeping all settings
 * and results in static fields. Callers set IP, Port and the credential fields, call SetSendMsg to
 * build a '|' separated request, then call SendToSocket. SendToSocket connects, writes the framed
 * request, reads the framed reply, parses it and closes the socket. Each frame is one
 * encryption-type byte, a 30-character length field, then the body in pieces of at most
 * M_JYCL_PKGLEN bytes, moved by SockSend and SockRecv. Because the state is shared, exchanges must
 * not overlap, and the Ret properties describe only the latest call.
 */
using FensaNia;
using CIRUI;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CIRComm
{
    public static class SocketComm
    {
        /// <summary>
        /// 平台IP
        /// </summary>
        public static string IP;

        /// <summary>
        /// 通讯端口
        /// </summary>
        public static int Port;

        /// <summary>
        /// 登录账号
        /// </summary>
        public static string Username;

        /// <summary>
        /// 登录密码
        /// </summary>
        public static string Password;

        /// <summary>
        /// 交易渠道
        /// </summary>
        public static int Channel;

        /// <summary>
        /// 验证码
        /// </summary>
        public static string CheckCode;

        /// <summary>
        /// 备注项
        /// </summary>
        public static string Remark;

        /// <summary>
        /// 其他信息
        /// </summary>
        private static string mMsg = "";

        /// <summary>
        /// 业务操作次序
        /// </summary>
        private static int Count = 1;

        /// <summary>
        /// 发送报文
        /// </summary>
        private static string SendMsg;

        /// <summary>
        /// 接收报文
        /// </summary>
        private static string RecvMsg;

        private static string mSendBody;
        /// <summary>
        /// Set by SendToSocket to the response text after the header fields; it stays null until
        /// one exchange has parsed successfully, so reading RecvBody before then throws.
        /// </summary>
        private static string mRecvBody;

        /// <summary>
        /// 返回码
        /// </summary>
        private static int mRetCode = -1;

        /// <summary>
        /// 返回信息
        /// </summary>
        private static string mRetMsg;

        /// <summary>
        /// 返回记录数
        /// </summary>
        private static int mRetCount;

        /// <summary>
        /// 进度条（按object保存，未用状态栏时本类不加载WPF）
        /// </summary>
        private static object mStatusBar;
        /// <summary>
        /// The setter stores the bar as a plain object and the getter casts it back. Leaving it
        /// null turns progress reporting off.
        /// </summary>
        public static CIRStatusBar MCIRStatusBar { get { return (CIRStatusBar)mStatusBar; } set { mStatusBar = value; } }

        /// <summary>
        /// Global switch read by SetProgress. Progress is shown only when this is true, a status
        /// bar is set and SendToSocket was called with isneedreport true.
        /// </summary>
        public static bool NeedReport = true;//是否需要进度反馈

        /// <summary>
        /// Replaced with a new socket by every SocketConnect call and closed by SocketDisConnect.
        /// It is not reset to null afterwards.
        /// </summary>
        private static Socket mSocket = null;

        /// <summary>
        /// With WIND2UNIX, SocketSendMsg turns CRLF into LF before encrypting the request.
        /// </summary>
        private static SocketDefine.SendType mSendType = SocketDefine.SendType.WIND2UNIX;//发送报文类型

        /// <summary>
        /// 设置交易请求报文
        /// </summary>
        /// <param name="code">交易代码</param>
        /// <param name="sendbody">交易报文体</param>
        public static void SetSendMsg(int code, string sendbody)
        {
            // Joins "GBK", code, mMsg, Count, Username, Password, Channel, CheckCode, Remark and
            // sendbody with '|', so the body follows nine separators. For example, code 1001, user
            // "u", password "p", Channel 2, CheckCode "c" and empty Remark give
            // "GBK|1001||1|u|p|2|c||body". The static fields are read now, so changing them later
            // has no effect until this runs again. Values are not escaped, so a '|' inside one
            // shifts every later field.
            StringBuilder strSB = new StringBuilder();
            strSB.Append("GBK|");
            strSB.Append(code);
            strSB.Append("|");
            strSB.Append(mMsg);
            strSB.Append("|");
            strSB.Append(Count);
            strSB.Append("|");
            strSB.Append(Username);
            strSB.Append("|");
            strSB.Append(Password);
            strSB.Append("|");
            strSB.Append(Channel);
            strSB.Append("|");
            strSB.Append(CheckCode);
            strSB.Append("|");
            strSB.Append(Remark);
            strSB.Append("|");
            strSB.Append(sendbody);
            SendMsg = strSB.ToString();
        }

        /// <summary>
        /// 交易返回码
        /// </summary>
        public static int RetCode
        {
            get
            {
                // Stays at -1 until something sets it. Local connect, send or receive exceptions
                // set it to 50; otherwise it is parsed from the response.
                return mRetCode;
            }
        }

        /// <summary>
        /// 交易返回信息
        /// </summary>
        public static string RetMsg
        {
            get
            {
                // Converts LF to CRLF for display. mRetMsg starts out null, so reading this before
                // any message is set throws NullReferenceException.
                return mRetMsg.Replace("\n", "\r\n");
            }
        }

        /// <summary>
        /// 交易返回记录数
        /// </summary>
        public static int RetCount
        {
            get
            {
                return mRetCount;
            }
        }

        /// <summary>
        /// 交易返回数据
        /// </summary>
        public static string RecvBody
        {
            get
            {
                // Same LF to CRLF conversion as RetMsg, applied to the parsed response body.
                return mRecvBody.Replace("\n", "\r\n");
            }
        }

        /// <summary>
        /// 日志用请求报文(隐藏密码)
        /// </summary>
        /// <returns></returns>
        private static string GetLogSendMsg()
        {
            // Only text enclosed by '|' on both sides is replaced. SetSendMsg places Password
            // between two separators, so that field is masked; any other field with the same value
            // is masked too. With an empty password the request is logged unchanged.
            if (string.IsNullOrEmpty(SendMsg) || string.IsNullOrEmpty(Password))
                return SendMsg;
            return SendMsg.Replace("|" + Password + "|", "|******|");
        }

        /// <summary>
        /// 连接
        /// </summary>
        /// <returns></returns>
        private static bool SocketConnect()
        {
            try
            {
                // A host that resolves to IPAddress.None fails here without touching mRetCode, so
                // RetCode keeps whatever value it had before.
                IPAddress ipaddr = PubBase.base_GetHost(IP);
                if (ipaddr == IPAddress.None)
                {
                    mRetMsg = "IP地址格式错误!";
                    return false;
                }

                IPEndPoint ipend = new IPEndPoint(ipaddr, Port);
                mSocket = new Socket(ipend.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                // A blocked Receive throws after M_JYCL_TIMEOUT ms (120000 by default), and
                // SockRecv turns that into -1.
                mSocket.ReceiveTimeout = SocketDefine.M_JYCL_TIMEOUT;
                mSocket.Connect(IP, Port);
            }
            catch (SocketException)
            {
                // 50 marks a local socket failure. Connect, send and receive errors all use it.
                mRetCode = 50;
                mRetMsg = "连接服务器 " + IP + " " + Port + " 失败";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 接收服务器数据
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        private static int SockRecv(ref byte[] buf, int len)
        {
            // Fills buf from offset 0 with exactly len bytes and returns len, or returns -1. len
            // must not exceed M_JYCL_PKGLEN because every read goes through lcl_buf.
            DateTime dtStart = DateTime.Now;

            int recv_now = len;
            int tot = 0;
            int recv = 0;
            byte[] lcl_buf = new byte[SocketDefine.M_JYCL_PKGLEN];

            // The time limit counts from entry and is checked only between reads, so one blocked
            // Receive can run to its own ReceiveTimeout.
            while (TimeSpan.FromTicks(DateTime.Now.Ticks - dtStart.Ticks).TotalMilliseconds <= SocketDefine.M_JYCL_TIMEOUT)
            {
                try
                {
                    // A read returning 0 bytes is tried again up to M_JYCL_RETRY times, 100 ms
                    // apart.
                    for (int i = 0; i < SocketDefine.M_JYCL_RETRY; i++)
                    {
                        recv = mSocket.Receive(lcl_buf, recv_now, SocketFlags.None);
                        if (recv > 0)
                        {
                            break;
                        }

                        Thread.Sleep(100); // 指定等待时间(单位ms) 
                    }

                    // Still zero after every retry, which usually means the peer closed the
                    // connection, so the exchange is abandoned.
                    if (recv == 0)
                    {
                        CIRLogger.Debug(string.Format("多次尝试接收报文失败，退出交易[{0}]的通讯", CheckCode));
                        return -1;
                    }

                    // len - recv_now is the count already stored. Example: len 31, first read 20
                    // bytes, so recv_now is 11 and the next 11 bytes land at offset 20.
                    Buffer.BlockCopy(lcl_buf, 0, buf, len - recv_now, recv);
                }
                catch (Exception)
                {
                    // Any exception, including the receive timeout, is reported only as -1, so
                    // callers cannot tell the causes apart.
                    return -1;
                }

                recv_now -= recv;
                tot += recv;
                if (tot == len)
                {
                    return len;
                }
            }

            return -1;
        }

        /// <summary>
        /// 往服务器发数据
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        private static int SockSend(ref byte[] buf, int len)
        {
            // Writes the first len bytes of buf and returns len, or returns -1, with the same time
            // limit and zero-byte retries as SockRecv. len must also fit in M_JYCL_PKGLEN.
            DateTime dtStart = DateTime.Now;

            int send_now = len;

            int tot = 0;
            int send = 0;

            byte[] lcl_buf = new byte[SocketDefine.M_JYCL_PKGLEN];

            while (TimeSpan.FromTicks(DateTime.Now.Ticks - dtStart.Ticks).TotalMilliseconds <= SocketDefine.M_JYCL_TIMEOUT)
            {
                // Copies the unsent tail to the start of lcl_buf, so each Send begins at index 0
                // after a partial write.
                Buffer.BlockCopy(buf, len - send_now, lcl_buf, 0, send_now);

                try
                {
                    for (int i = 0; i < SocketDefine.M_JYCL_RETRY; i++)
                    {
                        send = mSocket.Send(lcl_buf, send_now, SocketFlags.None);
                        if (send > 0)
                        {
                            break;
                        }

                        Thread.Sleep(100); // 指定等待时间(单位ms) 
                    }

                    if (send == 0)
                    {
                        CIRLogger.Debug(string.Format("多次尝试接收报文失败，退出交易[{0}]的通讯", CheckCode));
                        return -1;
                    }

                }
                catch (Exception)
                {
                    return -1;
                }

                send_now -= send;
                tot += send;
                if (tot == len)
                {
                    return len;
                }
            }

            return -1;
        }

        /// <summary>
        /// 断开SOCKET连接
        /// </summary>
        private static void SocketDisConnect()
        {
            // Close(1) lets queued outgoing data drain for up to one second before the socket is
            // released.
            if (mSocket != null)
                mSocket.Close(1);
        }

        /// <summary>
        /// 发送请求报文
        /// </summary>
        /// <returns>发送数据长度</returns>
        private static int SocketSendMsg()
        {
            // Writes the request frame in order: encryption-type byte, length field, then the
            // encrypted body. Returns the body byte count, or M_RET_FAILURE with mRetMsg set.
            int ret = -1;
            int lenIndex = 0;
            int lenRest = 0;

            byte[] tmpEncryTypeArr = Encoding.Default.GetBytes(SocketDefine.CurrentEncryptType);
            byte[] tmpBodyBuf = new byte[SocketDefine.M_JYCL_BODYLEN];
            byte[] tmpRetFlagBuf = new byte[SocketDefine.M_JYCL_RET_LEN];
            byte[] tmpMsgBuf = new byte[SocketDefine.M_JYCL_PKGLEN];

            if (mSendType == SocketDefine.SendType.WIND2UNIX)
            {
                // Line endings are converted before encryption so that the length sent matches the
                // bytes sent.
                SendMsg = SendMsg.Replace("\r\n", "\n");
            }


            try
            {
                // Only the first M_JYCL_ENCRYTYPELEN bytes (1) of the type string are sent, and
                // the peer uses them to pick its decryption.
                ret = SockSend(ref tmpEncryTypeArr, SocketDefine.M_JYCL_ENCRYTYPELEN);
                if (ret != SocketDefine.M_JYCL_ENCRYTYPELEN)
                {
                    mRetMsg = "交易发送加密标记失败 ret = " + ret;
                    return SocketDefine.M_RET_FAILURE;
                }

                byte[] pkgEncryArr = SocketDefine.Encrypt(Encoding.Default.GetBytes(SendMsg), SocketDefine.CurrentEncryptType);
                string msgLen = pkgEncryArr.Length.ToString();
                byte[] msgLenArr = SocketDefine.Encrypt(Encoding.Default.GetBytes(msgLen), SocketDefine.CurrentEncryptType);

                // The length is the decimal byte count of the encrypted body, encrypted in turn
                // and left-padded with spaces to M_JYCL_BODYLEN. With type "A", which SocketDefine
                // passes through unchanged, a 250000-byte body gives "250000" preceded by 24
                // spaces.
                string strBodyLen = Encoding.Default.GetString(msgLenArr).PadLeft(SocketDefine.M_JYCL_BODYLEN, SocketDefine.M_JYCL_PADCHAR);
                tmpBodyBuf = Encoding.Default.GetBytes(strBodyLen);
                ret = SockSend(ref tmpBodyBuf, SocketDefine.M_JYCL_BODYLEN);
                if (ret != SocketDefine.M_JYCL_BODYLEN)
                {
                    mRetMsg = "交易发送报文长度失败 ret = " + ret;
                    return SocketDefine.M_RET_FAILURE;
                }

                lenRest = 0;
                lenIndex = pkgEncryArr.Length;

                // Sends full M_JYCL_PKGLEN pieces until the rest fits in one. For 250000 bytes
                // that is 102400, 102400, then 45200, with lenRest tracking the source offset.
                while (true)
                {
                    if (lenIndex <= SocketDefine.M_JYCL_PKGLEN)
                    {
                        Buffer.BlockCopy(pkgEncryArr, lenRest, tmpMsgBuf, 0, lenIndex);
                        ret = SockSend(ref tmpMsgBuf, lenIndex);
                        if (ret != lenIndex)
                        {
                            mRetMsg = "交易发送报文长度失败 ret = " + ret;
                            return SocketDefine.M_RET_FAILURE;
                        }

                        lenRest += ret;
                        break;
                    }

                    Buffer.BlockCopy(pkgEncryArr, lenRest, tmpMsgBuf, 0, SocketDefine.M_JYCL_PKGLEN);
                    ret = SockSend(ref tmpMsgBuf, SocketDefine.M_JYCL_PKGLEN);
                    if (ret != SocketDefine.M_JYCL_PKGLEN)
                    {
                        mRetMsg = "交易发送报文长度失败 ret = " + ret;
                        return SocketDefine.M_RET_FAILURE;
                    }

                    lenIndex -= ret;
                    lenRest += ret;
                }
                // Counts body bytes only; the type byte and length field are not included.
                return lenRest;
            }
            catch (SocketException)
            {
                mRetCode = 50;
                mRetMsg = "信息发送异常";
                return SocketDefine.M_RET_FAILURE;
            }
        }

        /// <summary>
        /// 接收响应报文
        /// </summary>
        /// <returns>接收数据长度</returns>
        private static int SocketRecvMsg()
        {
            int ret = -1;
            int lenIndex = 0;
            int lenRest = 0;
            // Type byte plus length field: 1 + 30 = 31 bytes, read in one SockRecv.
            int totLen = SocketDefine.M_JYCL_ENCRYTYPELEN + SocketDefine.M_JYCL_BODYLEN;
            byte[] recvpkg = new byte[totLen];
            byte[] aryEncoding = new byte[SocketDefine.M_JYCL_ENCODE_LEN];
            byte[] allpkg = new byte[SocketDefine.M_JYCL_PKGLEN];
            byte[] encryTypeBuf = new byte[SocketDefine.M_JYCL_ENCRYTYPELEN];  // 加密类型
            byte[] bodyBuf = new byte[SocketDefine.M_JYCL_BODYLEN];    // 头长度

            try
            {
                ret = SockRecv(ref recvpkg, totLen);
                if (ret != totLen)
                {
                    mRetMsg = "接收报文长度失败 ret = " + ret;
                    return SocketDefine.M_RET_FAILURE;
                }

                Buffer.BlockCopy(recvpkg, 0, encryTypeBuf, 0, SocketDefine.M_JYCL_ENCRYTYPELEN);
                // The decryption type comes from the peer's byte, not from CurrentEncryptType.
                string bodyDecryType = Encoding.Default.GetString(encryTypeBuf);
                Buffer.BlockCopy(recvpkg, SocketDefine.M_JYCL_ENCRYTYPELEN, bodyBuf, 0, SocketDefine.M_JYCL_BODYLEN);
                string strLen = Encoding.Default.GetString(bodyBuf);
                // Trim strips the padding spaces before the length text is decrypted.
                strLen = strLen.Trim();
                // 报文头解密
                byte[] bodyLenByte = SocketDefine.Decrypt(Encoding.Default.GetBytes(strLen), bodyDecryType);
                int pkgLen;
                // The length must parse as an integer and be at least M_JYCL_ENCODE_LEN (11).
                // Shorter bodies are rejected before any body bytes are read.
                if (!int.TryParse(Encoding.Default.GetString(bodyLenByte), out pkgLen) || pkgLen < SocketDefine.M_JYCL_ENCODE_LEN)
                {
                    mRetMsg = "接收报文长度失败 len = " + strLen;
                    return SocketDefine.M_RET_FAILURE;
                }
                lenIndex = pkgLen;
                lenRest = 0;
                byte[] dataEncryByte = new byte[pkgLen];

                // Mirrors the send loop, copying each piece from allpkg into dataEncryByte at
                // offset lenRest until pkgLen bytes have arrived.
                while (true)
                {
                    if (lenIndex <= SocketDefine.M_JYCL_PKGLEN)
                    {
                        ret = SockRecv(ref allpkg, lenIndex);
                        if (ret != lenIndex)
                        {
                            mRetMsg = "接受信息失败: ret = " + ret;
                            return SocketDefine.M_RET_FAILURE;
                        }

                        Buffer.BlockCopy(allpkg, 0, dataEncryByte, lenRest, lenIndex);
                        lenRest += ret;
                        break;
                    }

                    ret = SockRecv(ref allpkg, SocketDefine.M_JYCL_PKGLEN);
                    if (ret != SocketDefine.M_JYCL_PKGLEN)
                    {
                        mRetMsg = "接受信息失败: ret = " + ret;
                        return SocketDefine.M_RET_FAILURE;
                    }

                    Buffer.BlockCopy(allpkg, 0, dataEncryByte, lenRest, SocketDefine.M_JYCL_PKGLEN);
                    lenRest += ret;
                    lenIndex -= ret;
                }

                byte[] recvMsgByte = SocketDefine.Decrypt(dataEncryByte, bodyDecryType);
                // The decrypted body must still hold the 11-byte encoding-name prefix.
                if (recvMsgByte == null || recvMsgByte.Length < SocketDefine.M_JYCL_ENCODE_LEN)
                {
                    mRetMsg = "接受信息失败: ret = " + lenRest;
                    return SocketDefine.M_RET_FAILURE;
                }
                Buffer.BlockCopy(recvMsgByte, 0, aryEncoding, 0, SocketDefine.M_JYCL_ENCODE_LEN);
                // The first 11 bytes, trimmed, name the text encoding, and the whole buffer,
                // prefix included, is decoded with it. An unknown name makes Encoding.GetEncoding
                // throw ArgumentException, which the SocketException handler does not catch.
                RecvMsg = Encoding.GetEncoding(Encoding.Default.GetString(aryEncoding).Trim()).GetString(recvMsgByte);
                // Removing CR leaves LF-only text, which the RetMsg and RecvBody getters later
                // widen back to CRLF.
                RecvMsg = RecvMsg.Replace("\r", "");
                return lenRest;
            }
            catch (SocketException)
            {
                mRetCode = 50;
                mRetMsg = "接收远程信息异常";
                return SocketDefine.M_RET_FAILURE;
            }
        }

        /// <summary>
        /// Expects SetSendMsg to have run first. Returns true only when connect, send and receive
        /// all succeed; otherwise returns false with RetMsg describing the failure. Progress
        /// advances 10, 30, 50, 80 and ends at 100 on every path.
        /// </summary>
        public static bool SendToSocket(bool isneedreport)
        {

            if (isneedreport) SetProgress(10);

            if (!SocketConnect())
            {
                // Overwrites the more specific message SocketConnect left, such as the
                // address-format error.
                mRetMsg = string.Format("无法连接服务端[{0}:{1}]", IP, Port);
                if (isneedreport) SetProgress(100);
                return false;
            }

            if (isneedreport) SetProgress(30);
            CIRLogger.Debug("交易请求报文:【" + GetLogSendMsg() + "】");
            // A negative return means SocketSendMsg failed and has already set mRetMsg.
            if (0 > SocketSendMsg())
            {
                SocketDisConnect();
                if (isneedreport) SetProgress(100);
                return false;
            }
            if (isneedreport) SetProgress(50);

            if (0 > SocketRecvMsg())
            {
                SocketDisConnect();
                if (isneedreport) SetProgress(100);
                return false;
            }
            if (isneedreport) SetProgress(80);
            // After logging, the response is split on '|' to read the return code, message and
            // record count. int.Parse throws on a non-numeric field, and that exception reaches
            // the caller before the socket is closed.
            CIRLogger.Debug("交易响应报文:【" + RecvMsg + "】");

            /*报文解析*/
            mRetCode = int.Parse(PubBase.base_GetValue(RecvMsg, '|', 2));
            mRetMsg = PubBase.base_GetValue(RecvMsg, '|', 3);
            mRetCount = int.Parse(PubBase.base_GetValue(RecvMsg, '|', 4));
            // The body is everything after the position base_GetCharPos gives for separator 9, the
            // same count of header separators that SetSendMsg writes into requests.
            mRecvBody = RecvMsg.Substring(PubBase.base_GetCharPos(RecvMsg, '|', 9) + 1);
            SocketDisConnect();

            if (isneedreport) SetProgress(100);

            return true;
        }

        private static void SetProgress(int p)
        {
            // Both the bar and the global NeedReport flag are checked, so a set bar can still be
            // silenced.
            if (MCIRStatusBar != null && NeedReport)
            {
                MCIRStatusBar.SetProgress(p);
            }
        }
    }
}
