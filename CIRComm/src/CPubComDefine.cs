/*
 * Turns request data held in CommInfo into '|'-delimited message bodies, and turns replies back
 * into CommInfo result objects, with one AdapterBase subclass per numeric message code. Each
 * adapter overrides two hooks. SetRemotoSendInfo reads CommInfo.mSendInfoNNNN, builds a body with
 * a StringBuilder and passes it with the adapter's code to SocketComm.SetSendMsg.
 * GetRemotoRecvInfo reads SocketComm.RetCode, RetMsg and RecvBody, then writes XYM, retmsg and any
 * parsed fields into CommInfo.mRecvInfoNNNN. Both hooks also call the base version for the common
 * fields: most adapters call it first, and two call it after setting the body. No data passes as
 * arguments, so a body is built only from what is in mSendInfoNNNN, and results can only be read
 * back from mRecvInfoNNNN.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CIRComm
{
    /// <summary>
    /// Sends four fields and sorts the reply into four outcomes by return code.
    /// </summary>
    public class Adapter2602 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            // Only RetCode 0 copies RecvBody into flowinfo; every other branch leaves flowinfo as
            // it was.
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo2602.XYM = ERetCode.success;
                CommInfo.mRecvInfo2602.retmsg = SocketComm.RetMsg;
                CommInfo.mRecvInfo2602.flowinfo = SocketComm.RecvBody;
            }
            else if (1 == SocketComm.RetCode)
            {
                // RetCode 1 maps to failed and 100 to nodata; any other non-zero value, such as -1
                // or 2, falls through to the last branch and becomes noloadflow.
                CommInfo.mRecvInfo2602.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2602.retmsg = SocketComm.RetMsg;
            }
            else if (100 == SocketComm.RetCode)
            {
                CommInfo.mRecvInfo2602.XYM = ERetCode.nodata;
                CommInfo.mRecvInfo2602.retmsg = SocketComm.RetMsg;
            }
            else
            {
                CommInfo.mRecvInfo2602.XYM = ERetCode.noloadflow;
                CommInfo.mRecvInfo2602.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();//处理公共报文字段
            // A '|' follows every field, including the last one. For example, svrid 1, appid 2,
            // flowid 3 and uniqueid "u" give "1|2|3|u|".
            StringBuilder sbMsg = new StringBuilder();
            sbMsg.Append(CommInfo.mSendInfo2602.svrid);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2602.appid);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2602.flowid);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2602.uniqueid);
            sbMsg.Append("|");
            // The message number travels only as the first argument here and never inside the
            // body, so each adapter must pass its own code.
            SocketComm.SetSendMsg(2602,sbMsg.ToString());
        }
        public Adapter2602(ILocalDeal localDeal) : base(localDeal) { }
    }

    public class Adapter2714 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            // On success only XYM is set. retmsg is written only on failure, so after a success it
            // keeps whatever value it held before.
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo2714.XYM = ERetCode.success;
            }
            else
            {
                CommInfo.mRecvInfo2714.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2714.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();//处理公共报文字段
            // The seven fields go out in the order svrid, appid, flowid, privilege, usergroups,
            // owners, uniqueid, each closed by '|'. The receiving side can only tell them apart by
            // position, so the order of these Append calls is the format.
            StringBuilder sbMsg = new StringBuilder();
            sbMsg.Append(CommInfo.mSendInfo2714.svrid);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2714.appid);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2714.flowid);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2714.privilege);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2714.usergroups);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2714.owners);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2714.uniqueid);
            sbMsg.Append("|");
            SocketComm.SetSendMsg(2714, sbMsg.ToString());
        }
        public Adapter2714(ILocalDeal localDeal) : base(localDeal) { }

    }
    /// <summary>
    /// Maps RetCode 0 to success and every other value to failed, copying RetMsg in both cases.
    /// </summary>
    public class Adapter2738 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo2738.XYM = ERetCode.success;
                CommInfo.mRecvInfo2738.retmsg = SocketComm.RetMsg;
            }
            else
            {
                CommInfo.mRecvInfo2738.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2738.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();//处理公共报文字段
            // Body is svrid|appname|paraname|uniqueid|, with a separator after the last field as
            // well.
            StringBuilder sbMsg = new StringBuilder();
            sbMsg.Append(CommInfo.mSendInfo2738.svrid);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2738.appname);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2738.paraname);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2738.uniqueid);
            sbMsg.Append("|");
            SocketComm.SetSendMsg(2738, sbMsg.ToString());
        }
        public Adapter2738(ILocalDeal localDeal) : base(localDeal) { }

    }

    /// <summary>
    /// Builds the same body layout from structPara as Adapter2736; the two differ only in the code
    /// passed to SetSendMsg.
    /// </summary>
    public class Adapter2737 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo2737.XYM = ERetCode.success;
                CommInfo.mRecvInfo2737.retmsg = SocketComm.RetMsg;
            }
            else
            {
                CommInfo.mRecvInfo2737.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2737.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();//处理公共报文字段
            StringBuilder sbMsg = new StringBuilder();
            sbMsg.Append(CommInfo.mSendInfo2737.svrid);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2737.appname);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2737.structPara.ParaName);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2737.structPara.ParaValue);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2737.structPara.ParaType);
            sbMsg.Append("|");
            // The boolean goes out as the digit 1 or 0, not as the text True or False.
            sbMsg.Append(CommInfo.mSendInfo2737.structPara.IsEncryption ? 1 : 0);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2737.structPara.Desc);
            sbMsg.Append("|");
            // This second '|' in a row leaves an empty field between Desc and uniqueid, so
            // uniqueid is the eighth field. For example, Desc "d" and uniqueid "u" end the body
            // with "d||u|".
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2737.uniqueid);
            sbMsg.Append("|");
            SocketComm.SetSendMsg(2737, sbMsg.ToString());
        }
        public Adapter2737(ILocalDeal localDeal) : base(localDeal) { }

    }
    public class Adapter2736 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo2736.XYM = ERetCode.success;
                CommInfo.mRecvInfo2736.retmsg = SocketComm.RetMsg;
            }
            else
            {
                CommInfo.mRecvInfo2736.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2736.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();//处理公共报文字段
            StringBuilder sbMsg = new StringBuilder();
            sbMsg.Append(CommInfo.mSendInfo2736.svrid);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2736.appname);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2736.structPara.ParaName);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2736.structPara.ParaValue);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2736.structPara.ParaType);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2736.structPara.IsEncryption ? 1 : 0);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2736.structPara.Desc);
            sbMsg.Append("|");
            // As in Adapter2737, the doubled separator keeps an empty seventh field before
            // uniqueid.
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo2736.uniqueid);
            sbMsg.Append("|");
            SocketComm.SetSendMsg(2736, sbMsg.ToString());
        }
        public Adapter2736(ILocalDeal localDeal) : base(localDeal) { }
    }
    /// <summary>
    /// The body is appsinfo alone, with no separator and no other fields, so whatever layout the
    /// receiver expects must already be inside that value.
    /// </summary>
    public class Adapter2751 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo2751.XYM = ERetCode.success;
                CommInfo.mRecvInfo2751.retmsg = SocketComm.RetMsg;
            }
            else
            {
                CommInfo.mRecvInfo2751.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2751.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();//处理公共报文字段
            StringBuilder sbMsg = new StringBuilder();
            sbMsg.Append(CommInfo.mSendInfo2751.appsinfo);
            SocketComm.SetSendMsg(2751, sbMsg.ToString());
        }
        public Adapter2751(ILocalDeal localDeal) : base(localDeal) { }
    }
    public class Adapter2750 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo2750.XYM = ERetCode.success;
                CommInfo.mRecvInfo2750.retmsg = SocketComm.RetMsg;
                // On success, the first and second '|'-separated fields of the reply become appid
                // and flowid. A missing or non-numeric field makes int.Parse throw, and by then
                // XYM and retmsg already say success.
                CommInfo.mRecvInfo2750.appid = int.Parse(FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 1));
                CommInfo.mRecvInfo2750.flowid = int.Parse(FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 2));
            }
            else
            {
                CommInfo.mRecvInfo2750.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2750.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();//处理公共报文字段
            StringBuilder sbMsg = new StringBuilder();
            sbMsg.Append(CommInfo.mSendInfo2750.svrid);
            sbMsg.Append("|");
            // Only one '|' is written, between svrid and flowinfo. Nothing follows flowinfo,
            // unlike most bodies in this file.
            sbMsg.Append(CommInfo.mSendInfo2750.flowinfo);
            SocketComm.SetSendMsg(2750, sbMsg.ToString());
        }
        public Adapter2750(ILocalDeal localDeal) : base(localDeal) { }
    }

    public class Adapter3011 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            // clear runs before XYM and retmsg are written, so its effect comes first and this
            // reply's values are set on top of it.
            CommInfo.mRecvInfo3011.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3011.XYM = ERetCode.success;
                CommInfo.mRecvInfo3011.retmsg = SocketComm.RetMsg;
            }
            else
            {
                CommInfo.mRecvInfo3011.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3011.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();//处理公共报文字段
            StringBuilder sbMsg = new StringBuilder();
            // Body is bussname|newbussdesc|. For example, "b" and "desc" give "b|desc|".
            sbMsg.AppendFormat("{0}|",CommInfo.mSendInfo3011.bussname);
            sbMsg.AppendFormat("{0}|", CommInfo.mSendInfo3011.newbussdesc);
            SocketComm.SetSendMsg(3011, sbMsg.ToString());
        }
        public Adapter3011(ILocalDeal localDeal) : base(localDeal) { }
    }

    public class Adapter3010 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            CommInfo.mRecvInfo3010.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3010.XYM = ERetCode.success;
                CommInfo.mRecvInfo3010.retmsg = SocketComm.RetMsg;
            }
            else
            {
                CommInfo.mRecvInfo3010.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3010.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();//处理公共报文字段
            StringBuilder sbMsg = new StringBuilder();
            sbMsg.AppendFormat("{0}|", CommInfo.mSendInfo3010.bussname);
            // The entry count comes first, then each entry as Tccname|Jobname|&. Two entries give
            // "bus|2|t1|j1|&t2|j2|&", and an empty List gives "bus|0|".
            sbMsg.AppendFormat("{0}|", CommInfo.mSendInfo3010.List.Count);
            foreach (ZalteVex.ZalteVexTimeWindowBussPoint one in CommInfo.mSendInfo3010.List)
            {
                sbMsg.AppendFormat("{0}|{1}|&", one.Tccname, one.Jobname);
            }
            SocketComm.SetSendMsg(3010, sbMsg.ToString());
        }
        public Adapter3010(ILocalDeal localDeal) : base(localDeal) { }
    }
    public class Adapter3001 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            CommInfo.mRecvInfo3001.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3001.XYM = ERetCode.success;
                CommInfo.mRecvInfo3001.retmsg = SocketComm.RetMsg;
            }
            else
            {
                CommInfo.mRecvInfo3001.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3001.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();//处理公共报文字段
            StringBuilder sb = new StringBuilder();
            // No count is written. Each ReadList pair becomes Key|Value|uniqueid|&, repeating the
            // same uniqueid for every pair. For example, {"a":1,"b":2} with uniqueid "u" gives
            // "a|1|u|&b|2|u|&", and an empty ReadList gives an empty body.
            foreach (KeyValuePair<string, int> one in CommInfo.mSendInfo3001.ReadList)
            {
                sb.AppendFormat("{0}|", one.Key);
                sb.AppendFormat("{0}|", one.Value);
                sb.AppendFormat("{0}|&", CommInfo.mSendInfo3001.uniqueid);
            }
            SocketComm.SetSendMsg(3001, sb.ToString());
        }
        public Adapter3001(ILocalDeal localDeal) : base(localDeal) { }
    }
    public class Adapter3169 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            // clear runs before the reply is read and before any row is added to Results.
            CommInfo.mRecvInfo3169.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3169.XYM = ERetCode.success;
                int size = 0;
                // The reply body starts with a row count. If the count is missing, non-numeric,
                // zero or negative, XYM stays success, no rows are added and retmsg is not set.
                if (int.TryParse(FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 1), out size) && size > 0)
                {
                    // responseInfo is the body after its first '|', that is, the rows alone. For
                    // "2|0|A|ok&3|B|busy&" it is "0|A|ok&3|B|busy&".
                    string responseInfo = SocketComm.RecvBody.Substring(FensaNia.PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                    // The loop follows the count, not the number of '&'-separated rows actually
                    // present. Row i is fetched with index i + 1, so the first row is requested as
                    // index 1.
                    for (int i = 0; i < size; i++)
                    {
                        string oneJob = FensaNia.PubBase.base_GetValue(responseInfo, '&', i + 1);
                        // Each row is retcode|tccname|retmsg, so the first row above gives retcode
                        // 0, tccname "A" and retmsg "ok". A non-numeric retcode makes int.Parse
                        // throw out of this method after the earlier rows have already been added.
                        int retcode = int.Parse(FensaNia.PubBase.base_GetValue(oneJob, '|', 1));
                        string tccname = FensaNia.PubBase.base_GetValue(oneJob, '|', 2);
                        string retmsg = FensaNia.PubBase.base_GetValue(oneJob, '|', 3);
                        CommInfo.mRecvInfo3169.Results.Add(new RecvInfo3169Model()
                        {
                            retcode = retcode,
                            tccname = tccname,
                            retmsg = retmsg
                        });
                    }
                }
            }
            else
            {
                CommInfo.mRecvInfo3169.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3169.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();//处理公共报文字段
            StringBuilder sb = new StringBuilder();
            List<SendInfo3169Model> saveList = CommInfo.mSendInfo3169.List;
            // Body is the entry count, then tccid|parallel|& for each entry. Entries (5,2) and
            // (7,1) give "2|5|2|&7|1|&".
            sb.AppendFormat("{0}|", saveList.Count);
            foreach (SendInfo3169Model one in saveList)
            {
                sb.AppendFormat("{0}|", one.tccid);
                sb.AppendFormat("{0}|&", one.parallel);
            }
            SocketComm.SetSendMsg(3169, sb.ToString());
        }
        public Adapter3169(ILocalDeal localDeal) : base(localDeal) { }
    }

    public class Adapter3162 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            CommInfo.mRecvInfo3162.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3162.XYM = ERetCode.success;
                int size = 0;
                // Reply parsing matches Adapter3169 except that each row has four fields:
                // retcode|tccname|result|retmsg.
                if (int.TryParse(FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 1), out size) && size > 0)
                {
                    string responseInfo = SocketComm.RecvBody.Substring(FensaNia.PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                    for (int i = 0; i < size; i++)
                    {
                        string oneJob = FensaNia.PubBase.base_GetValue(responseInfo, '&', i + 1);
                        int retcode = int.Parse(FensaNia.PubBase.base_GetValue(oneJob, '|', 1));
                        string tccname = FensaNia.PubBase.base_GetValue(oneJob, '|', 2);
                        int result = int.Parse(FensaNia.PubBase.base_GetValue(oneJob, '|', 3));
                        string retmsg = FensaNia.PubBase.base_GetValue(oneJob, '|', 4);
                        CommInfo.mRecvInfo3162.Results.Add(new RecvInfo3162Model()
                        {
                            result = result == 0 ? FensaNia.ECtlResult.Success : FensaNia.ECtlResult.Failed,
                            retcode = retcode,
                            retmsg = retmsg,
                            tccname = tccname
                        });
                    }
                }
            }
            else
            {
                CommInfo.mRecvInfo3162.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3162.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            StringBuilder sb = new StringBuilder();
            List<SendInfo3162Model> saveList = CommInfo.mSendInfo3162.List;
            sb.AppendFormat("{0}|", saveList.Count);
            foreach (SendInfo3162Model one in saveList)
            {
                sb.AppendFormat("{0}|", one.tccid);
                // stoptype goes out as its underlying integer value, not its name.
                sb.AppendFormat("{0}|&", (int)one.stoptype);
            }
            SocketComm.SetSendMsg(3162, sb.ToString());
        }
        public Adapter3162(ILocalDeal localDeal) : base(localDeal) { }
    }


    public class Adapter3161 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            CommInfo.mRecvInfo3161.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3161.XYM = ERetCode.success;
                int size = 0;
                // Reads a count, then '&'-separated rows of retcode|tccname|retmsg, exactly as in
                // Adapter3169.
                if (int.TryParse(FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 1), out size) && size > 0)
                {
                    string responseInfo = SocketComm.RecvBody.Substring(FensaNia.PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                    for (int i = 0; i < size; i++)
                    {
                        string oneJob = FensaNia.PubBase.base_GetValue(responseInfo, '&', i + 1);
                        int retcode = int.Parse(FensaNia.PubBase.base_GetValue(oneJob, '|', 1));
                        string tccname = FensaNia.PubBase.base_GetValue(oneJob, '|', 2);
                        string retmsg = FensaNia.PubBase.base_GetValue(oneJob, '|', 3);
                        CommInfo.mRecvInfo3161.Results.Add(new RecvInfo3161Model()
                        {
                            retcode = retcode,
                            tccname = tccname,
                            retmsg = retmsg
                        });
                    }
                }
            }
            else
            {
                CommInfo.mRecvInfo3161.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3161.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();//处理公共报文字段
            StringBuilder sb = new StringBuilder();
            List<SendInfo3161Model> saveList = CommInfo.mSendInfo3161.List;
            // Each entry is tccid|runmode|virsualrate|params|isquit|&, with runmode and isquit
            // written as integers.
            sb.AppendFormat("{0}|", saveList.Count);
            foreach (SendInfo3161Model one in saveList)
            {
                sb.AppendFormat("{0}|", one.tccid);
                sb.AppendFormat("{0}|", (int)one.runmode);
                sb.AppendFormat("{0}|", one.virsualrate);
                // All ParaList pairs share one field as key=value, each followed by a comma, and
                // the '|' after the loop closes that field. For example, one entry with tccid 3,
                // runmode 1, virsualrate 50, ParaList {a:1,b:2} and isquit 0 gives
                // "1|3|1|50|a=1,b=2,|0|&". An empty ParaList leaves that field empty.
                foreach (KeyValuePair<string, string> kv in one.ParaList)
                {
                    sb.AppendFormat("{0}={1},", kv.Key,kv.Value);
                }
                sb.AppendFormat("|");
                sb.AppendFormat("{0}|&", (int)one.isquit);
            }
            SocketComm.SetSendMsg(3161, sb.ToString());
        }
        public Adapter3161(ILocalDeal localDeal) : base(localDeal) { }
    }





    public class Adapter3310 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            // retmsg takes the whole reply body rather than RetMsg, whatever the return code. XYM
            // only separates 0 from every other value.
            CommInfo.mRecvInfo3310.retmsg = SocketComm.RecvBody;
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3310.XYM = ERetCode.success;
            }
            else
            {
                CommInfo.mRecvInfo3310.XYM = ERetCode.failed;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();//处理公共报文字段
            StringBuilder sbMsg = new StringBuilder();
            sbMsg.Append("|");  //租户id
            sbMsg.Append("|");  //租户组
            // The two empty fields before it make flowid the third field and jobname the fourth.
            // For example, flowid 7 and jobname "J" give "||7|J|".
            sbMsg.Append(CommInfo.mSendInfo3310.flowid);  //流程id
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo3310.jobname);  //作业名
            sbMsg.Append("|");
            SocketComm.SetSendMsg(3310, sbMsg.ToString());
        }
        public Adapter3310(ILocalDeal localDeal) : base(localDeal) { }
    }
    public class Adapter3302 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            // As in Adapter3310, retmsg holds the raw RecvBody regardless of RetCode.
            CommInfo.mRecvInfo3302.retmsg = SocketComm.RecvBody;
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3302.XYM = ERetCode.success;
            }
            else
            {
                CommInfo.mRecvInfo3302.XYM = ERetCode.failed;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();//处理公共报文字段
            StringBuilder sbMsg = new StringBuilder();
            sbMsg.Append("|");  //租户id
            sbMsg.Append("|");  //租户组
            // Six fields in all, the first two empty. For example, flowid 7, jobname "J", spliteno
            // 1 and priority 5 give "||7|J|1|5|".
            sbMsg.Append(CommInfo.mSendInfo3302.flowid);  //流程id
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo3302.jobname);  //作业名
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo3302.spliteno);  //作业批次id
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo3302.priority);  //作业优先级
            sbMsg.Append("|");
            SocketComm.SetSendMsg(3302, sbMsg.ToString());
        }
        public Adapter3302(ILocalDeal localDeal) : base(localDeal) { }
    }
    public class Adapter3230 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            CommInfo.mRecvInfo3230.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3230.XYM = ERetCode.success;
                int size = 0;
                if (int.TryParse(FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 1), out size) && size > 0)
                {
                    // As in Adapter3169, the count is read from the first field and the rows are
                    // the text after the first '|'.
                    string responseInfo = SocketComm.RecvBody.Substring(FensaNia.PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                    for (int i = 0; i < size; i++)
                    {
                        string oneJob = FensaNia.PubBase.base_GetValue(responseInfo, '&', i + 1);
                        // Each Result is added to List first and its fields are filled in after.
                        // Rows are Tccname|Jobname|Retcode|Retmsg, with the return code third
                        // rather than first, so "T|J|0|ok" becomes Tccname "T", Jobname "J" and
                        // Retcode 0.
                        RecvInfo3230.Result onebussinfo = new RecvInfo3230.Result();
                        CommInfo.mRecvInfo3230.List.Add(onebussinfo);
                        onebussinfo.Tccname = FensaNia.PubBase.base_GetValue(oneJob, '|', 1);
                        onebussinfo.Jobname = FensaNia.PubBase.base_GetValue(oneJob, '|', 2);
                        onebussinfo.Retcode = int.Parse(FensaNia.PubBase.base_GetValue(oneJob, '|', 3));
                        onebussinfo.Retmsg = FensaNia.PubBase.base_GetValue(oneJob, '|', 4);
                    }
                }
            }
            else
            {
                CommInfo.mRecvInfo3230.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3230.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            StringBuilder sb = new StringBuilder();
            // Body is dealtype|count|, then TccName|JobName|& for each job, then one extra '|'
            // after the last job. For example, dealtype 1 with the single job (T,J) gives
            // "1|1|T|J|&|". Count() here is the LINQ extension applied to container.List.
            sb.AppendFormat("{0}|", CommInfo.mSendInfo3230.dealtype);
            sb.AppendFormat("{0}|", CommInfo.mSendInfo3230.container.List.Count());
            foreach (ZalteVex.CDataDisableAndLockJob one in CommInfo.mSendInfo3230.container.List)
            {
                sb.AppendFormat("{0}|{1}|&", one.TccName, one.JobName);
            }
            sb.Append("|");
            SocketComm.SetSendMsg(3230, sb.ToString());
        }
        public Adapter3230(ILocalDeal localDeal) : base(localDeal) { }
    }
    public class Adapter3901 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            CommInfo.mRecvInfo3901.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3901.XYM = ERetCode.success;
                // TryParse sets tempint even when it fails, but the assignment below is then
                // skipped. A bad flowid or jobid field therefore leaves that member as clear left
                // it.
                int tempint = -1;
                if (int.TryParse(FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 1), out tempint))
                {
                    CommInfo.mRecvInfo3901.flowid = tempint;
                }
                // The reply layout is flowid|flowname|jobid|jobname|progname|para|exppara|agent.
                // Field 2 and fields 4 to 8 are copied as text without checks.
                CommInfo.mRecvInfo3901.flowname = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 2);
                if (int.TryParse(FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 3), out tempint))
                {
                    CommInfo.mRecvInfo3901.jobid = tempint;
                }
                CommInfo.mRecvInfo3901.jobname = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 4);
                CommInfo.mRecvInfo3901.progname = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 5);
                CommInfo.mRecvInfo3901.para = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 6);
                CommInfo.mRecvInfo3901.exppara = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 7);
                CommInfo.mRecvInfo3901.agent = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 8);
            }
            else
            {
                CommInfo.mRecvInfo3901.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3901.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            // Here the body is built and handed to SetSendMsg before base.SetRemotoSendInfo runs,
            // the reverse of most adapters in this file. Moving the base call changes which of the
            // two reaches SocketComm first.
            StringBuilder sbMsg = new StringBuilder();
            sbMsg.Append(CommInfo.mSendInfo3901.svrid);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo3901.appid);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo3901.flowid);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo3901.jobname);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo3901.uniqueid);
            sbMsg.Append("|");
            // paralist is appended as it is, as the sixth field after uniqueid.
            sbMsg.Append(CommInfo.mSendInfo3901.paralist);
            sbMsg.Append("|");
            SocketComm.SetSendMsg(3901, sbMsg.ToString());
            base.SetRemotoSendInfo();//处理公共报文字段
        }
        public Adapter3901(ILocalDeal localDeal) : base(localDeal) { }
    }
    public class Adapter3902 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();//处理公共报文字段
            CommInfo.mRecvInfo3902.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3902.XYM = ERetCode.success;
                // The first reply field is parsed as an int and cast to EJobRunState. The cast
                // accepts any integer, even one with no named member, while a non-numeric field
                // makes int.Parse throw.
                CommInfo.mRecvInfo3902.runstate = (ZalteVex.EJobRunState)int.Parse(FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 1));
                // result is kept as text. On success retmsg comes from the body's third field
                // rather than from RetMsg.
                CommInfo.mRecvInfo3902.result = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 2);
                CommInfo.mRecvInfo3902.retmsg = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 3);
            }
            else
            {
                CommInfo.mRecvInfo3902.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3902.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            // Body is svrid|appid|flowid|jobid|, and, as in Adapter3901, the common fields are
            // handled after SetSendMsg.
            StringBuilder sbMsg = new StringBuilder();
            sbMsg.Append(CommInfo.mSendInfo3902.svrid);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo3902.appid);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo3902.flowid);
            sbMsg.Append("|");
            sbMsg.Append(CommInfo.mSendInfo3902.jobid);
            sbMsg.Append("|");
            SocketComm.SetSendMsg(3902, sbMsg.ToString());
            base.SetRemotoSendInfo();//处理公共报文字段
        }
        public Adapter3902(ILocalDeal localDeal) : base(localDeal) { }
    }
}
