/*
 * Requests the process definition with code 1109 and an empty body, then rebuilds its nodes and
 * connecting lines into CommInfo.mRecvInfo1109.container. On a success code the reply body is
 * split at a fixed separator string into a node part and a line part. MakeNodes parses the node
 * part and MakeLines the line part, and each reads a count followed by '&'-separated records. Any
 * other code records failure and the server message.
 */
using System;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 1109.调度层服务端获取流程定义节点及连线通讯适配器
    /// </summary>
    public class Adapter1109 : AdapterBase
    {
        /// <summary>
        /// 从服务端获取返回信息中请求组合有效的信息，该方法由子类复写以完成对方法的扩展
        /// </summary>
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            CommInfo.mRecvInfo1109.clear();
            if (SocketComm.RetCode == (int)ERetCode.success)   //成功
            {
                CommInfo.mRecvInfo1109.XYM = ERetCode.success;
                //服务端返回的数据主体以气泡文本(0B57E56505C1)分割为节点部分与连线部分
                string strNodes = PubBase.base_GetValue(SocketComm.RecvBody, "0B57E56505C1", 1);
                string strLines = PubBase.base_GetValue(SocketComm.RecvBody, "0B57E56505C1", 2);
                //以|分割的：流程定义节点个数|流程定义节点信息1|流程定义节点信息2|...|流程定义节点信息n
                MakeNodes(strNodes);
                //以|分割的：流程定义线条个数|流程定义线条信息1|流程定义线条信息2|...|流程定义线条信息n
                MakeLines(strLines);

            }
            else
            {
                CommInfo.mRecvInfo1109.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1109.retmsg = SocketComm.RetMsg;
            }
        }

        /// <summary>
        /// 生成节点
        /// </summary>
        /// <param name="strBuff">传入数据</param>
        private void MakeNodes(string strBuff)
        {
            // Nothing is added when field 1 is not an integer or is 0 or less, because TryParse
            // then fails or the iCount > 0 check skips the loop.
            int iCount = 0;

            //获取总数
            if (Int32.TryParse(PubBase.base_GetValue(strBuff, '|', 1), out iCount))
            {
                if (iCount > 0)
                {
                    // Node records start after the third '|', while MakeLines starts after the
                    // first. The node section therefore has two header fields between the count
                    // and the records, and they are skipped unread.
                    string StrSub = strBuff.Substring(PubBase.base_GetCharPos(strBuff, '|', 3) + 1);
                    for (int i = 0; i < iCount; i++)
                    {
                        string strValue = PubBase.base_GetValue(StrSub, '&', i + 1);
                        CDataCtlNodeTop top = new CDataCtlNodeTop();
                        CommInfo.mRecvInfo1109.container.AddNode(top);

                        top.No = int.Parse(PubBase.base_GetValue(strValue, '|', 1));
                        // The node type is cast from the integer in field 2 without a check
                        // against the defined ECtlNodeType members, and int.Parse throws on
                        // non-numeric text.
                        top.NodeType = (ECtlNodeType)int.Parse(PubBase.base_GetValue(strValue, '|', 2));
                        top.Name = PubBase.base_GetValue(strValue, '|', 3);
                        // Parent and child numbers are kept as the raw field text and are not
                        // parsed.
                        top.ParentNo = PubBase.base_GetValue(strValue, '|', 4);
                        top.ChirdenNo = PubBase.base_GetValue(strValue, '|', 5);
                        // Fields 6 and 7 give the position. For example, "3|1|Start|0|4|120|80"
                        // gives No 3, type 1 and position x 120, y 80.
                        top.Point = new CPoint()
                        {
                            x = int.Parse(PubBase.base_GetValue(strValue, '|', 6)),
                            y = int.Parse(PubBase.base_GetValue(strValue, '|', 7)),
                        };

                    }
                }
            }
        }

        /// <summary>
        /// 生成连线
        /// </summary>
        /// <param name="strBuff">传入数据</param>
        private void MakeLines(string strBuff)
        {
            int iCount = 0;

            //获取总数
            if (Int32.TryParse(PubBase.base_GetValue(strBuff, '|', 1), out iCount))
            {
                if (iCount > 0)
                {
                    // Line records start right after the count. Each holds four integers: from x,
                    // from y, to x and to y. For example, "10|20|110|20" joins (10,20) to
                    // (110,20).
                    string StrSub = strBuff.Substring(PubBase.base_GetCharPos(strBuff, '|', 1) + 1);
                    for (int i = 0; i < iCount; i++)
                    {
                        string strValue = PubBase.base_GetValue(StrSub, '&', i + 1);

                        CDataCtlNodeLine line = new CDataCtlNodeLine();
                        CommInfo.mRecvInfo1109.container.AddLine(line);

                        line.From = new CPoint()
                        {
                            x = int.Parse(PubBase.base_GetValue(strValue, '|', 1)),
                            y = int.Parse(PubBase.base_GetValue(strValue, '|', 2)),
                        };
                        line.To = new CPoint()
                        {
                            x = int.Parse(PubBase.base_GetValue(strValue, '|', 3)),
                            y = int.Parse(PubBase.base_GetValue(strValue, '|', 4)),
                        };

                    }
                }
            }
        }

        /// <summary>
        /// 向服务端更新请求的发送信息
        /// </summary>
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // Request 1109 carries no filter fields, so the body is empty.
            SocketComm.SetSendMsg(1109, "");
        }

        #region 构造函数
        /// <summary>
        /// 1109.调度层服务端获取流程定义节点及连线通讯适配器构造函数
        /// </summary>
        /// <param name="localDeal">本地事务处理接口</param>
        public Adapter1109(ILocalDeal localDeal)
            : base(localDeal)
        { }
        #endregion
    }
}
