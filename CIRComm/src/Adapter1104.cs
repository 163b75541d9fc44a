/*
 * Builds request 1104 from CommInfo.mSendInfo1104 and unpacks its reply into
 * CommInfo.mRecvInfo1104 through SocketComm. GetRemotoRecvInfo clears the shared result first. On
 * a success code it reads three IDs, a record count and that many '&'-separated parameter records
 * into a list of StructPara. On any other code it stores only the failure and the server message.
 */
using System;
using System.Text;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 1104.调度层服务端获取参数数据通讯适配器
    /// </summary>
    public class Adapter1104 : AdapterBase
    {
        /// <summary>
        /// 从服务端获取返回信息中请求组合有效的信息，该方法由子类复写以完成对方法的扩展
        /// </summary>
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            CommInfo.mRecvInfo1104.clear();
            if (SocketComm.RetCode == (int)ERetCode.success)   //成功
            {
                CommInfo.mRecvInfo1104.XYM = ERetCode.success;
                CommInfo.mRecvInfo1104.retmsg = SocketComm.RetMsg;

                //以|分割的：服务ID|应用ID|TCCID字符串
                CommInfo.mRecvInfo1104.svrid = PubBase.base_GetInteger(PubBase.base_GetValue(SocketComm.RecvBody, '|', 1)) ?? 2;
                // When base_GetInteger yields null, the ?? default is used: 2 for the service ID
                // on the line above, and 0 for the app ID and the TCCID.
                CommInfo.mRecvInfo1104.appid = PubBase.base_GetInteger(PubBase.base_GetValue(SocketComm.RecvBody, '|', 2)) ?? 0;
                CommInfo.mRecvInfo1104.tccid = PubBase.base_GetInteger(PubBase.base_GetValue(SocketComm.RecvBody, '|', 3)) ?? 0;
                //以|分割的：个数
                int iOne = int.Parse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 4));
                //服务端返回参数数据,先取出数据串,去除参数个数的|字段
                string strRcvBodyTmp = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 6) + 1);
                //以&分割的：参数数据1&参数数据2&...&参数数据n
                for (int i = 1; i <= iOne; i++)
                {
                    // The loop runs as many times as the count in field 4. int.Parse throws on a
                    // non-numeric count, and a count of 0 or less adds no parameters. Records are
                    // cut from the text after the sixth '|', and '&' pieces are taken from 1
                    // upward.
                    string str = PubBase.base_GetValue(strRcvBodyTmp, '&', i); //参数数据

                    StructPara para;
                    para = new StructPara();
                    //以|分割的：参数名称|参数值|参数加密状态|参数范围|参数类型|描述
                    para.ParaName = PubBase.base_GetValue(str, '|', 1);
                    para.ParaValue = PubBase.base_GetValue(str, '|', 2);
                    // Encryption is true only when field 3 is exactly "1"; any other text,
                    // including "true", gives false.
                    para.IsEncryption = (PubBase.base_GetValue(str, '|', 3) == "1") ? true : false;
                    // Enum.Parse accepts a member name or a numeric string and throws if the text
                    // is neither. Such a throw stops parsing, and the earlier records stay in the
                    // list.
                    para.ParaScope = (ParaScope)Enum.Parse(typeof(ParaScope), PubBase.base_GetValue(str, '|', 4));
                    para.ParaType = (ParaType)Enum.Parse(typeof(ParaType), PubBase.base_GetValue(str, '|', 5));
                    para.Desc = PubBase.base_GetValue(str, '|', 6);
                    CommInfo.mRecvInfo1104.list.Add(para);
                }
            }
            else
            {
                CommInfo.mRecvInfo1104.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1104.retmsg = SocketComm.RetMsg;
            }
        }

        /// <summary>
        /// 向服务端更新请求的发送信息
        /// </summary>
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            StringBuilder builder = new StringBuilder();
            // Fields are written by position, each followed by '|'. For example, svrid 2, appid 0,
            // tccid 5, paraname "A" and a dataflag that casts to 1 give "2|0|5|A|1|".
            builder.Append(CommInfo.mSendInfo1104.svrid); //服务ID
            builder.Append("|");
            builder.Append(CommInfo.mSendInfo1104.appid); //应用ID
            builder.Append("|");
            builder.Append(CommInfo.mSendInfo1104.tccid); //TCCID
            builder.Append("|");
            builder.Append(CommInfo.mSendInfo1104.paraname); //要取的参数名称
            builder.Append("|");
            builder.Append((int)CommInfo.mSendInfo1104.dataflag); //dataflag
            builder.Append("|");
            SocketComm.SetSendMsg(1104, builder.ToString());

        }

        #region 构造函数
        /// <summary>
        /// 1104.调度层服务端获取参数数据通讯适配器构造函数
        /// </summary>
        /// <param name="localDeal">本地事务处理接口</param>
        public Adapter1104(ILocalDeal localDeal)
            : base(localDeal)
        { }
        #endregion
    }
}
