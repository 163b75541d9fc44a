/*
 * Builds the pipe-delimited request for transaction 1130 from CommInfo.mSendInfo1130 and turns the
 * reply into a list of Class1130 records in CommInfo.mRecvInfo1130. SetRemotoSendInfo hands the
 * text to SocketComm under code 1130. After the exchange, GetRemotoRecvInfo reads SocketComm's
 * RetCode and RecvBody. The record data is split on '&' into records, and each record is split on
 * '|' into thirteen fields.
 */
using System.Text;
using ZalteVex;
using FensaNia;
using System.Net.NetworkInformation;
using System.Data.SqlTypes;

namespace CIRComm
{
    public class Adapter1130 : AdapterBase
    {
        public Adapter1130(ILocalDeal localDeal)
            : base(localDeal)
        { }

        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // Clearing first keeps records from an earlier reply out of this one, since the loop
            // below only adds to data.
            CommInfo.mRecvInfo1130.clear();

            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo1130.XYM = ERetCode.success;
                CommInfo.mRecvInfo1130.retmsg = SocketComm.RecvBody;
                // The count field must be integer text, because int.Parse throws on anything else.
                // It bounds the loop, so a count of 3 reads '&' chunks 1, 2 and 3, and a count of
                // 0 leaves data empty after the clear.
                int intRecordCount = int.Parse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 1));
                // Record text starts one character past the index that base_GetCharPos returns for
                // the second '|', so the header fields are cut off before the '&' split.
                string tmpValue = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 2) + 1);
                for (int i = 1; i < intRecordCount + 1; i++)
                {
                    Class1130 _Class1130 = new Class1130();
                    string _value = PubBase.base_GetValue(tmpValue, "&", i);
                    // Positions 1 to 13 map in fixed order onto the Class1130 members. Inserting
                    // or moving a field on either side shifts every later member.
                    _Class1130.tccName = PubBase.base_GetValue(_value, '|', 1);
                    _Class1130.nodeName = PubBase.base_GetValue(_value, '|', 2);
                    _Class1130.typeName = PubBase.base_GetValue(_value, '|', 3);
                    _Class1130.ctlBatch = PubBase.base_GetValue(_value, '|', 4);
                    _Class1130.runState = PubBase.base_GetValue(_value, '|', 5);
                    _Class1130.moniState = PubBase.base_GetValue(_value, '|', 6);
                    _Class1130.runResult = PubBase.base_GetValue(_value, '|', 7);
                    _Class1130.beginTime = PubBase.base_GetValue(_value, '|', 8);
                    _Class1130.endTime = PubBase.base_GetValue(_value, '|', 9);
                    _Class1130.reNum = PubBase.base_GetValue(_value, '|', 10);
                    _Class1130.lastCostTime = PubBase.base_GetValue(_value, '|', 11);
                    _Class1130.currCostTime = PubBase.base_GetValue(_value, '|', 12);
                    _Class1130.avgCostTime = PubBase.base_GetValue(_value, '|', 13);
                    CommInfo.mRecvInfo1130.data.Add(_Class1130);
                }
            }
            else
            {
                CommInfo.mRecvInfo1130.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1130.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            StringBuilder _SendMsg = new StringBuilder();
            // Each of the seven fields is followed by '|', the last included, so svrid 2 and sysid
            // 5 start the text as "2|5|" and the message always ends in '|'.
            _SendMsg.Append(CommInfo.mSendInfo1130.svrid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo1130.sysid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo1130.type);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo1130.flag_1130);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo1130.flag_1131);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo1130.flag_1132);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo1130.flag_1133);
            _SendMsg.Append("|");
            SocketComm.SetSendMsg(1130, _SendMsg.ToString());
        }
    }
}
