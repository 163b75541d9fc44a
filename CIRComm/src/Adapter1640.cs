/*
 * Sends request 1640 with a report date and parses a day report into
 * CommInfo.mRecvInfo1640.dayReport. The reply body is split by a delimiter string into four
 * sections, and each section goes to its own private helper. Section 1 is the main summary,
 * section 2 the error list, section 3 the exception list and section 4 the tcc list. The error and
 * exception sections start with a record count followed by '&'-separated records. The tcc section
 * has no count and is read until an empty piece appears.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    /// <summary>
    /// 当日作业情况报表
    /// </summary>
    public class Adapter1640 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            // Cleared before the result check so a failed reply does not expose old report parts.
            CommInfo.mRecvInfo1640.clear();

            if (SocketComm.RetCode == (int)ERetCode.success)
            {
                CommInfo.mRecvInfo1640.XYM = ERetCode.success;
                //接收内容

                string strBuff=SocketComm.RecvBody.base_GetValue("0B57E56505C1", 1);
                // The sections are parsed in order 1 to 4. An exception in any helper stops the
                // rest, leaving the later dayReport parts unset.
                CommInfo.mRecvInfo1640.dayReport.Main = this.getZalteVexDayReportMain(strBuff);
                //错误信息
                strBuff=SocketComm.RecvBody.base_GetValue("0B57E56505C1", 2);
                CommInfo.mRecvInfo1640.dayReport.Errlist = this.getZalteVexDayReportErr(strBuff);
                //Exception
                strBuff = SocketComm.RecvBody.base_GetValue("0B57E56505C1", 3);
                CommInfo.mRecvInfo1640.dayReport.Explist = this.getZalteVexDayReportExp(strBuff);
                //调度机
                strBuff = SocketComm.RecvBody.base_GetValue("0B57E56505C1", 4);
                CommInfo.mRecvInfo1640.dayReport.Tcclist = this.getZalteVexDayReportTcc(strBuff);

            }
            else
            {
                CommInfo.mRecvInfo1640.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1640.retmsg = SocketComm.RetMsg;
            }
        }

        /// <summary>
        /// 生成报表主要信息
        /// </summary>
        /// <param name="strBuff"></param>
        /// <returns></returns>
        private ZalteVexDayReportMain getZalteVexDayReportMain(string strBuff)
        {
            //错误码
            strBuff.base_GetValue('|', 1);
            //接收内容
            strBuff.base_GetValue('|', 2);
            //第二部份：报告日期

            var zaltevexdayreportmain = new ZalteVexDayReportMain();

            // The report date is read with base_GetSvrDate, while the range bounds use
            // base_GetSvrDateTime. A field that fails to parse leaves its property at the object's
            // default.
            DateTime value;

            if (strBuff.base_GetValue('|', 3).base_GetSvrDate(out value))
            {
                zaltevexdayreportmain.Reportdate = value;
            }
            //生成时间范围
            if (strBuff.base_GetValue('|', 4).base_GetSvrDateTime(out value))
            {
                zaltevexdayreportmain.Range_begin = value;
            }
            if (strBuff.base_GetValue('|', 5).base_GetSvrDateTime(out value))
            {
                zaltevexdayreportmain.Range_end = value;
            }

            // Fields 6 to 10 are counts parsed with int.Parse, so any empty or non-numeric one
            // throws.
            zaltevexdayreportmain.Count_job = int.Parse(strBuff.base_GetValue('|', 6));
            zaltevexdayreportmain.Count_success = int.Parse(strBuff.base_GetValue('|', 7));
            zaltevexdayreportmain.Count_buss = int.Parse(strBuff.base_GetValue('|', 8));
            zaltevexdayreportmain.Count_joberr = int.Parse(strBuff.base_GetValue('|', 9));
            zaltevexdayreportmain.Count_mandeal = int.Parse(strBuff.base_GetValue('|', 10));

            return zaltevexdayreportmain;
        }

        /// <summary>
        /// 生成报表Tcc调度机日常相关
        /// </summary>
        /// <param name="strBuff"></param>
        /// <returns></returns>
        private List<ZalteVexDayReportTcc> getZalteVexDayReportTcc(string strBuff)
        {
            // Each business entry of a tcc record adds one list item, so the list can be longer
            // than the number of tcc records.
            var zaltevexdayreporttcclist = new List<ZalteVexDayReportTcc>();

            DateTime value;

            #region 第四段
            int i = 0;
            // No record count is sent for this section. The loop ends at the first null or empty
            // piece, so an empty record in the middle ends parsing early.
            while (true)
            {
                i++;

                // Tcc records are taken by 1-based index using a second delimiter string.
                string tmpStr1 = strBuff.base_GetValue("0B57E56505C2", i);

                if (string.IsNullOrEmpty(tmpStr1))
                {
                    break;
                }
                //一行记录
                var tmpTccName = tmpStr1.base_GetValue('|', 1);

                string tmpMainFlowName = tmpStr1.base_GetValue('|', 2);
                //业务依赖
                int tmpBCCount = int.Parse(tmpStr1.base_GetValue('|', 3));

                // Business entries start after the record's third '|', and tmpBCCount of them are
                // read by '&' index. A count of 0 adds nothing for this tcc.
                string tmpBusinessDependStr = tmpStr1.Substring(tmpStr1.base_GetCharPos('|', 3) + 1);

                for (var j = 0; j < tmpBCCount; j++)
                {
                    var tmpBusinessStr = tmpBusinessDependStr.base_GetValue('&', j + 1);
                    //第几个作业
                    int c = int.Parse(tmpBusinessStr.base_GetValue('|', 1));
                    //一个完成度
                    float f = float.Parse(tmpBusinessStr.base_GetValue('|', 2));
                    var tmpModel = new ZalteVexDayReportTcc();
                    // The item is in the list before its fields are set, so a parse failure below
                    // leaves a partly filled item behind.
                    zaltevexdayreporttcclist.Add(tmpModel);

                    if (tmpBusinessStr.base_GetValue('|', 3).base_GetSvrDateTime(out value))
                    {
                        tmpModel.Begintime = value;
                    }
                    if (tmpBusinessStr.base_GetValue('|', 4).base_GetSvrDateTime(out value))
                    {
                        tmpModel.Endtime = value;
                    }
                    // Bussname receives the record's first field, the tcc name, and is repeated on
                    // each entry of the record.
                    tmpModel.Bussname = tmpTccName;

                    tmpModel.Mainflowname = tmpMainFlowName;
                    // Every entry of a record carries the same Bccount. For example, a record with
                    // count 3 yields three items, each with Bccount 3.
                    tmpModel.Bccount = tmpBCCount;
                    tmpModel.Count_job = c;
                    tmpModel.Progress = f;
                    //增加总的和异常总数
                    tmpModel.Allcusttc = int.Parse(tmpBusinessStr.base_GetValue('|', 5));
                    // Allcusttc and Errnum come from fields 5 and 6 and throw if not numeric.
                    tmpModel.Errnum = int.Parse(tmpBusinessStr.base_GetValue('|', 6));
                }
            }
            #endregion

            return zaltevexdayreporttcclist;
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        /// <param name="strBuff"></param>
        /// <returns></returns>
        private List<ZalteVexDayReportErr> getZalteVexDayReportErr(string strBuff)
        {
            var zaltevexdayreporterrlist = new List<ZalteVexDayReportErr>();

            #region 第二段
            // The first field is the number of error records, and int.Parse throws if it is empty.
            int tmpInt = int.Parse(strBuff.base_GetValue('|', 1));//记录数

            // Records begin after the first '|' and are read by 1-based '&' index.
            string tmpMsg = strBuff.Substring(strBuff.base_GetCharPos('|', 1) + 1);

            DateTime value;

            for (int i = 0; i < tmpInt; i++)
            {
                string tmpMsgList = tmpMsg.base_GetValue('&', i + 1);
                var tmperrstru = new ZalteVexDayReportErr();
                zaltevexdayreporterrlist.Add(tmperrstru);
                tmperrstru.Tccname = tmpMsgList.base_GetValue('|', 1);
                tmperrstru.Jobname = tmpMsgList.base_GetValue('|', 2);
                tmperrstru.Jobdesc = tmpMsgList.base_GetValue('|', 3);

                //发生时间
                if (tmpMsgList.base_GetValue('|', 4).base_GetSvrDateTime(out value))
                {
                    // An unreadable time leaves Happentime unchanged, unlike the exception list,
                    // which sets MinValue explicitly.
                    tmperrstru.Happentime = value;
                }
            }

            #endregion

            return zaltevexdayreporterrlist;
        }

        /// <summary>
        /// tpye=2 这天情况总况
        /// </summary>
        /// <param name="strBuff"></param>
        /// <returns></returns>
        private List<ZalteVexDayReportExp> getZalteVexDayReportExp(string strBuff)
        {
            var zaltevexdayreportexplist = new List<ZalteVexDayReportExp>();

            #region 第三段
            // The exception section uses the same count-then-'&'-records layout as the error
            // section.
            int tmpInt = int.Parse(strBuff.base_GetValue('|', 1));//记录数

            string tmpMsg = strBuff.Substring(strBuff.base_GetCharPos('|', 1) + 1);

            DateTime value;

            for (int i = 0; i < tmpInt; i++)
            {
                var tmpMsgList = tmpMsg.base_GetValue('&', i + 1);
                //单条记录
                string tmpTccName = tmpMsgList.base_GetValue('|', 1);
                string tmpJobName = tmpMsgList.base_GetValue('|', 2);//作业名称
                string tmpJobDesc = tmpMsgList.base_GetValue('|', 3);//作业描述
                // Both times start at DateTime.MinValue, so an unreadable field yields MinValue
                // rather than the previous record's value.
                DateTime tmpHappenTime = DateTime.MinValue;//发生时间
                DateTime tmpDealTime = DateTime.MinValue;//处理时间

                if (tmpMsgList.base_GetValue('|', 4).base_GetSvrDateTime(out value))
                {
                    tmpHappenTime = value;
                }
                if (tmpMsgList.base_GetValue('|', 5).base_GetSvrDateTime(out value))
                {
                    tmpDealTime = value;
                }
                int tmpXYHS = int.Parse(tmpMsgList.base_GetValue('|', 6));//循环号
                // The cast from int to the enum accepts any integer, including values that match
                // no defined member.
                var tmpDealFlag = (EExpJobUserDealType)int.Parse(tmpMsgList.base_GetValue('|', 7));
                string tmpDealUser = tmpMsgList.base_GetValue('|', 8);//处理人
                string tmpDealName = tmpMsgList.base_GetValue('|', 9);//处理人名称

                zaltevexdayreportexplist.Add(new ZalteVexDayReportExp()
                {
                    Happentime  =tmpHappenTime,
                     Tccname = tmpTccName,
                      Jobdesc = tmpJobDesc,
                       Jobname = tmpJobName,
                        Dealtime =tmpDealTime,
                         Xyhs =tmpXYHS,
                          Dealflag = tmpDealFlag,
                           Dealuser = tmpDealUser,
                            Dealname =tmpDealName,
                });
            }
            #endregion

            return zaltevexdayreportexplist;
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            StringBuilder sendInfo = new StringBuilder();
            // The body is the report date followed by '|'.
            sendInfo.Append(CommInfo.mSendInfo1640.rpdate);
            sendInfo.Append("|");

            SocketComm.SetSendMsg(1640, sendInfo.ToString());
        }

        public Adapter1640(ILocalDeal localDeal)
            : base(localDeal)
        {

        }

    }
}
