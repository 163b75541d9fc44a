/*
 * Searches the resource management module with code 1190. SetRemotoSendInfo sends
 * CommInfo.mSendInfo1190.seachinfo followed by '|'. GetRemotoRecvInfo fills
 * CommInfo.mRecvInfo1190.List with one CDataCtlResource per '&'-separated record of seven '|'
 * fields. Unlike the other list adapters, a success reply whose count is not an integer is also
 * reported as failed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 1190.获取资源管理模块资源列表
    /// </summary>
    public class Adapter1190 : AdapterBase
    {
        /// <summary>
        /// 从服务端获取返回信息中请求组合有效的信息，该方法由子类复写以完成对方法的扩展
        /// </summary>
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            //服务端返回的数据主体以&分割记录，以|分割下标
            //以|分割的：资源个数|资源名|资源ID|资源类型|匹配信息|索引1|索引2|索引3
            CommInfo.mRecvInfo1190.clear();
            // When the return code is not success, XYM is set to failed and retmsg to the
            // server message.
            if (SocketComm.RetCode == (int)ERetCode.success)   //成功
            {
                CommInfo.mRecvInfo1190.XYM = ERetCode.success;
                int i = 0;
                // A count of 0 or less still counts as success with an empty list. Only a count
                // that is not an integer reaches the failure branch below.
                if (Int32.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 1), out i))
                {
                    if (i > 0)
                    {
                        // Records start right after the first '|'. For example,
                        // "1|disk|R7|2|m|a|b|c" yields one resource named "disk" with Id "R7",
                        // type 2, match info "m" and indexes "a", "b" and "c".
                        string StrSub = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                        for (int k = 0; k < i; k++)
                        {
                            string srtValue = PubBase.base_GetValue(StrSub, '&', k + 1);
                            CDataCtlResource struCtl = new CDataCtlResource();
                            CommInfo.mRecvInfo1190.List.Add(struCtl);
                            struCtl.Name = PubBase.base_GetValue(srtValue, '|', 1);
                            struCtl.Id = PubBase.base_GetValue(srtValue, '|', 2);
                            // The type is cast from the integer without a check against the
                            // defined CIRObjectType members, and int.Parse throws on non-numeric
                            // text.
                            struCtl.Type = (CIRObjectType)int.Parse(PubBase.base_GetValue(srtValue, '|', 3));
                            struCtl.Matchinfo = PubBase.base_GetValue(srtValue, '|', 4);
                            struCtl.Index1 = PubBase.base_GetValue(srtValue, '|', 5);
                            struCtl.Index2 = PubBase.base_GetValue(srtValue, '|', 6);
                            struCtl.Index3 = PubBase.base_GetValue(srtValue, '|', 7);
                        }
                    }
                }
                else
                {
                    // RetCode was success here, so retmsg gets whatever message came with that
                    // success code.
                    CommInfo.mRecvInfo1190.XYM = ERetCode.failed;
                    CommInfo.mRecvInfo1190.retmsg = SocketComm.RetMsg;
                }
            }
            else
            {
                CommInfo.mRecvInfo1190.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1190.retmsg = SocketComm.RetMsg;
            }
        }

        /// <summary>
        /// 向服务端更新请求的发送信息
        /// </summary>
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            StringBuilder srtBuilder = new StringBuilder();
            // For example, seachinfo "disk" sends the body "disk|".
            srtBuilder.Append(CommInfo.mSendInfo1190.seachinfo);
            srtBuilder.Append('|');
            SocketComm.SetSendMsg(1190, srtBuilder.ToString());
        }

        #region 构造函数
        /// <summary>
        /// 1190.获取资源管理模块资源列表
        /// </summary>
        /// <param name="localDeal">本地事务处理接口</param>
        public Adapter1190(ILocalDeal localDeal)
            : base(localDeal)
        { }
        #endregion
    }
}
