using ZalteVex;
using FensaNia;
using System;
using System.Net.Sockets;

namespace CIRComm
{
    /// <summary>
    /// 通信报文基类
    /// </summary>
    public class AdapterBase
    {
        /// <summary>
        /// 设置远端发送数据
        /// </summary>
        protected virtual void SetRemotoSendInfo()
        {
        }

        /// <summary>
        /// 获取远端返回数据
        /// </summary>
        protected virtual void GetRemotoRecvInfo()
        {
        }

        /// <summary>
        /// Null when the parameterless constructor is used until SetLocalDeal is called. A local
        /// Run would then throw inside the try and pass the exception to the caller.
        /// </summary>
        ILocalDeal mLocalDeal;

        public void Run()
        {
            Run(true);
        }

        /// <summary>
        /// isneedreport is passed only to the remote socket send. Every exception is passed on to
        /// the caller, so a failed call is not mistaken for one that ran.
        /// </summary>
        public void Run(bool isneedreport)
        {
            try
            {
                if (AdapterType.Type == EAdapterType.Server)
                {
                    SetRemotoSendInfo();
                    // The remote path fills the shared send object first, then sends, then copies
                    // the reply back. This order lets the virtual hooks read and write the static
                    // CommInfo objects.
                    SocketComm.SendToSocket(isneedreport);
                    GetRemotoRecvInfo();
                }
                else
                {
                    mLocalDeal.run();
                }
            }
            catch (Exception) { throw; };
        }
        /// <summary>
        /// Same as Run but sends through the tick socket channel, so this traffic stays apart from
        /// the main one.
        /// </summary>
        public void RunTick()
        {
            try
            {
                if (AdapterType.Type == EAdapterType.Server)
                {
                    SetRemotoSendInfo();
                    SocketCommTick.SendToSocket();
                    GetRemotoRecvInfo();
                }
                else
                {
                    mLocalDeal.run();
                }
            }
            catch { throw; };
        }
        /// <summary>
        /// Same as RunTick but uses a second tick channel.
        /// </summary>
        public void RunTick2()
        {
            try
            {
                if (AdapterType.Type == EAdapterType.Server)
                {
                    SetRemotoSendInfo();
                    SocketCommTick2.SendToSocket();
                    GetRemotoRecvInfo();
                }
                else
                {
                    mLocalDeal.run();
                }
            }
            catch { throw; };
        }
        /// <summary>
        /// 设置本地处理函数
        /// </summary>
        /// <param name="localDeal"></param>
        protected void SetLocalDeal(ILocalDeal localDeal)
        {
            // Lets subclasses supply the local handler after construction.
            mLocalDeal = localDeal;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="localDeal">本地处理程序</param>
        public AdapterBase(ILocalDeal localDeal)
        {
            mLocalDeal = localDeal;
        }

        public AdapterBase()
        {
        }
    }
}
