/*
 * Keeps one shared request object and one reply object for each message number as public static
 * fields, created by their initializers the first time the class is used. A local handler takes
 * its input from mSendInfoNNNN and leaves its result code, message and payload in mRecvInfoNNNN of
 * the same number. The stop handler, for instance, reads appid and flowid from mSendInfo3102 and
 * fills XYM, retmsg and flowstate of mRecvInfo3102. Because each number has one pair, the request
 * must be filled before the handler runs, and the reply read before the next request of that
 * number reuses the same objects.
 */
namespace CIRComm
{
    /// <summary>
    /// 全局变量
    /// 
    /// </summary>
    public static class CommInfo
    {
        /// <summary>
        /// 登录发送数据
        /// </summary>
        public static SendInfo1101 mSendInfo1101 = new SendInfo1101();

        /// <summary>
        /// 登录返回数据
        /// </summary>
        public static RecvInfo1101 mRecvInfo1101 = new RecvInfo1101();

        public static SendInfo1104 mSendInfo1104 = new SendInfo1104();
        public static RecvInfo1104 mRecvInfo1104 = new RecvInfo1104();

        public static SendInfo1105 mSendInfo1105 = new SendInfo1105();
        public static RecvInfo1105 mRecvInfo1105 = new RecvInfo1105();
        public static SendInfo1109 mSendInfo1109 = new SendInfo1109();
        public static RecvInfo1109 mRecvInfo1109 = new RecvInfo1109();

        public static SendInfo1121 mSendInfo1121 = new SendInfo1121();
        public static RecvInfo1121 mRecvInfo1121 = new RecvInfo1121();

        public static SendInfo1122 mSendInfo1122 = new SendInfo1122();
        public static RecvInfo1122 mRecvInfo1122 = new RecvInfo1122();

        public static SendInfo1123 mSendInfo1123 = new SendInfo1123();
        public static RecvInfo1123 mRecvInfo1123 = new RecvInfo1123();

        public static SendInfo1130 mSendInfo1130 = new SendInfo1130();
        public static RecvInfo1130 mRecvInfo1130 = new RecvInfo1130();

        public static SendInfo1157 mSendInfo1157 = new SendInfo1157();
        public static RecvInfo1157 mRecvInfo1157 = new RecvInfo1157();

        public static SendInfo1190 mSendInfo1190 = new SendInfo1190();
        public static RecvInfo1190 mRecvInfo1190 = new RecvInfo1190();

        public static SendInfo1201 mSendInfo1201 = new SendInfo1201();
        public static RecvInfo1201 mRecvInfo1201 = new RecvInfo1201();

        public static SendInfo1202 mSendInfo1202 = new SendInfo1202();
        public static RecvInfo1202 mRecvInfo1202 = new RecvInfo1202();

        /// <summary>
        /// Declarations are not in numeric order (1209 sits before 1203, and 8010 after 8045). Code
        /// reaches them by name, so position has no effect on lookup, though static initializers
        /// still run in the order written.
        /// </summary>
        public static SendInfo1209 mSendInfo1209 = new SendInfo1209();
        public static RecvInfo1209 mRecvInfo1209 = new RecvInfo1209();

        /// <summary>
        /// SendInfo1203.clear empties only appname and flowname, so svrid, appid, flowid, svrname
        /// and DataEnvFlag keep the previous request's values unless set again. RecvInfo1203.clear
        /// does nothing, so XYM, retmsg and flowinfo also remain from the last reply.
        /// </summary>
        public static SendInfo1203 mSendInfo1203 = new SendInfo1203();
        public static RecvInfo1203 mRecvInfo1203 = new RecvInfo1203();

        /// <summary>
        /// Same pattern as 1203 plus modulename, which SendInfo1204.clear does not reset either.
        /// RecvInfo1204.clear leaves XYM, retmsg and moduleinfo as they were.
        /// </summary>
        public static SendInfo1204 mSendInfo1204 = new SendInfo1204();
        public static RecvInfo1204 mRecvInfo1204 = new RecvInfo1204();

        public static SendInfo1205 mSendInfo1205 = new SendInfo1205();
        public static RecvInfo1205 mRecvInfo1205 = new RecvInfo1205();

        public static SendInfo1331 mSendInfo1331 = new SendInfo1331();
        public static RecvInfo1331 mRecvInfo1331 = new RecvInfo1331();
        /// <summary>
        /// A second RecvInfo1331 object, separate from mRecvInfo1331, so a reply written through
        /// this field does not overwrite the other one; there is still only one SendInfo1331
        /// object.
        /// </summary>
        public static RecvInfo1331 mRecvInfo1331_Tick = new RecvInfo1331();

        public static SendInfo1330 mSendInfo1330 = new SendInfo1330();
        public static RecvInfo1330 mRecvInfo1330 = new RecvInfo1330();

        public static SendInfo1501 mSendInfo1501 = new SendInfo1501();
        public static RecvInfo1501 mRecvInfo1501 = new RecvInfo1501();

        public static SendInfo1502 mSendInfo1502 = new SendInfo1502();
        public static RecvInfo1502 mRecvInfo1502 = new RecvInfo1502();

        public static SendInfo1511 mSendInfo1511 = new SendInfo1511();
        public static RecvInfo1511 mRecvInfo1511 = new RecvInfo1511();

        public static SendInfo1581 mSendInfo1581 = new SendInfo1581();
        public static RecvInfo1581 mRecvInfo1581 = new RecvInfo1581();

        public static SendInfo1601 mSendInfo1601 = new SendInfo1601();
        public static RecvInfo1601 mRecvInfo1601 = new RecvInfo1601();

        public static SendInfo1611 mSendInfo1611 = new SendInfo1611();
        public static RecvInfo1611 mRecvInfo1611 = new RecvInfo1611();

        public static SendInfo1612 mSendInfo1612 = new SendInfo1612();
        public static RecvInfo1612 mRecvInfo1612 = new RecvInfo1612();

        public static SendInfo1621 mSendInfo1621 = new SendInfo1621();
        public static RecvInfo1621 mRecvInfo1621 = new RecvInfo1621();

        public static SendInfo1630 mSendInfo1630 = new SendInfo1630();
        public static RecvInfo1630 mRecvInfo1630 = new RecvInfo1630();

        public static SendInfo1631 mSendInfo1631 = new SendInfo1631();
        public static RecvInfo1631 mRecvInfo1631 = new RecvInfo1631();

        public static SendInfo1632 mSendInfo1632 = new SendInfo1632();
        public static RecvInfo1632 mRecvInfo1632 = new RecvInfo1632();

        public static SendInfo1639 mSendInfo1639 = new SendInfo1639();
        public static RecvInfo1639 mRecvInfo1639 = new RecvInfo1639();

        public static SendInfo1640 mSendInfo1640 = new SendInfo1640();
        public static RecvInfo1640 mRecvInfo1640 = new RecvInfo1640();

        public static SendInfo2601 mSendInfo2601 = new SendInfo2601();
        public static RecvInfo2601 mRecvInfo2601 = new RecvInfo2601();

        /// <summary>
        /// The reload handler reads appid and flowid here and writes XYM and retmsg in every case,
        /// but flowinfo only on success. After a nodata reply, flowinfo therefore still holds the
        /// text of an earlier successful reload.
        /// </summary>
        public static SendInfo2602 mSendInfo2602 = new SendInfo2602();
        public static RecvInfo2602 mRecvInfo2602 = new RecvInfo2602();

        /// <summary>
        /// The compile-info handler sets XYM to success before any work. It then replaces
        /// compileInfoList with a new list holding one entry per id in flowIdList; an id whose flow
        /// is missing gets a 未找到容器 entry named by the id's text.
        /// </summary>
        public static SendInfo2611 mSendInfo2611 = new SendInfo2611();
        public static RecvInfo2611 mRecvInfo2611 = new RecvInfo2611();

        public static SendInfo2612 mSendInfo2612 = new SendInfo2612();
        public static RecvInfo2612 mRecvInfo2612 = new RecvInfo2612();

        public static SendInfo2613 mSendInfo2613 = new SendInfo2613();
        public static RecvInfo2613 mRecvInfo2613 = new RecvInfo2613();

        public static SendInfo2710 mSendInfo2710 = new SendInfo2710();
        public static RecvInfo2710 mRecvInfo2710 = new RecvInfo2710();

        public static SendInfo2711 mSendInfo2711 = new SendInfo2711();
        public static RecvInfo2711 mRecvInfo2711 = new RecvInfo2711();

        public static SendInfo2712 mSendInfo2712 = new SendInfo2712();
        public static RecvInfo2712 mRecvInfo2712 = new RecvInfo2712();

        public static SendInfo2713 mSendInfo2713 = new SendInfo2713();
        public static RecvInfo2713 mRecvInfo2713 = new RecvInfo2713();

        /// <summary>
        /// The 2714 handler reads flowid, appid and the three access strings. A null or empty
        /// string leaves that attribute of the flow as it was, so this message can set but not
        /// clear owners, privilege or user groups.
        /// </summary>
        public static SendInfo2714 mSendInfo2714 = new SendInfo2714();
        public static RecvInfo2714 mRecvInfo2714 = new RecvInfo2714();

        public static SendInfo2720 mSendInfo2720 = new SendInfo2720();
        public static RecvInfo2720 mRecvInfo2720 = new RecvInfo2720();

        public static SendInfo2721 mSendInfo2721 = new SendInfo2721();
        public static RecvInfo2721 mRecvInfo2721 = new RecvInfo2721();

        public static SendInfo2722 mSendInfo2722 = new SendInfo2722();
        public static RecvInfo2722 mRecvInfo2722 = new RecvInfo2722();

        public static SendInfo2723 mSendInfo2723 = new SendInfo2723();
        public static RecvInfo2723 mRecvInfo2723 = new RecvInfo2723();

        public static SendInfo2724 mSendInfo2724 = new SendInfo2724();
        public static RecvInfo2724 mRecvInfo2724 = new RecvInfo2724();

        public static SendInfo2730 mSendInfo2730 = new SendInfo2730();
        public static RecvInfo2730 mRecvInfo2730 = new RecvInfo2730();

        /// <summary>
        /// 2736, 2737 and 2738 all find the project by appname. 2736 adds structPara as a new
        /// variable; 2737 overwrites value, type, encryption flag and description of the variable
        /// named by structPara.ParaName; 2738 deletes by paraname. Each replies failed with a
        /// message when the project lookup or its variable check fails.
        /// </summary>
        public static SendInfo2736 mSendInfo2736 = new SendInfo2736();
        public static RecvInfo2736 mRecvInfo2736 = new RecvInfo2736();

        public static SendInfo2737 mSendInfo2737 = new SendInfo2737();
        public static RecvInfo2737 mRecvInfo2737 = new RecvInfo2737();

        public static SendInfo2738 mSendInfo2738 = new SendInfo2738();
        public static RecvInfo2738 mRecvInfo2738 = new RecvInfo2738();

        public static SendInfo2740 mSendInfo2740 = new SendInfo2740();
        public static RecvInfo2740 mRecvInfo2740 = new RecvInfo2740();

        public static SendInfo2741 mSendInfo2741 = new SendInfo2741();
        public static RecvInfo2741 mRecvInfo2741 = new RecvInfo2741();

        /// <summary>
        /// SendInfo2750 carries svrid and flowinfo, and RecvInfo2750 answers with XYM, retmsg,
        /// appid and flowid. Neither clear method resets anything.
        /// </summary>
        public static SendInfo2750 mSendInfo2750 = new SendInfo2750();
        public static RecvInfo2750 mRecvInfo2750 = new RecvInfo2750();

        /// <summary>
        /// 2751 takes the whole import text in appsinfo. The reply holds only XYM and retmsg, which
        /// are set to failed for any exception during the import.
        /// </summary>
        public static SendInfo2751 mSendInfo2751 = new SendInfo2751();
        public static RecvInfo2751 mRecvInfo2751 = new RecvInfo2751();

        /// <summary>
        /// The 3001, 3010 and 3011 handlers read nothing from their requests and always reply
        /// success with 成功. No other reply field is written.
        /// </summary>
        public static SendInfo3001 mSendInfo3001 = new SendInfo3001();
        public static RecvInfo3001 mRecvInfo3001 = new RecvInfo3001();

        public static SendInfo3010 mSendInfo3010 = new SendInfo3010();
        public static RecvInfo3010 mRecvInfo3010 = new RecvInfo3010();
        public static SendInfo3011 mSendInfo3011 = new SendInfo3011();
        public static RecvInfo3011 mRecvInfo3011 = new RecvInfo3011();

        /// <summary>
        /// SendInfo3101.clear restores runmode 0, virualrate 5, empty strparas and issure false,
        /// but keeps svrid, appid and flowid. RecvInfo3101.clear resets flowcount and retmsg but
        /// keeps XYM and flowstate from the previous reply.
        /// </summary>
        public static SendInfo3101 mSendInfo3101 = new SendInfo3101();
        public static RecvInfo3101 mRecvInfo3101 = new RecvInfo3101();

        /// <summary>
        /// The stop handler reads appid and flowid from mSendInfo3102. It writes flowstate only on
        /// success, so a failed reply keeps the flowstate of the previous stop.
        /// </summary>
        public static SendInfo3102 mSendInfo3102 = new SendInfo3102();
        public static RecvInfo3102 mRecvInfo3102 = new RecvInfo3102();

        public static SendInfo3103 mSendInfo3103 = new SendInfo3103();
        public static RecvInfo3103 mRecvInfo3103 = new RecvInfo3103();

        public static SendInfo3104 mSendInfo3104 = new SendInfo3104();
        public static RecvInfo3104 mRecvInfo3104 = new RecvInfo3104();

        public static SendInfo3151 mSendInfo3151 = new SendInfo3151();
        public static RecvInfo3151 mRecvInfo3151 = new RecvInfo3151();

        public static SendInfo3161 mSendInfo3161 = new SendInfo3161();
        public static RecvInfo3161 mRecvInfo3161 = new RecvInfo3161();

        public static SendInfo3162 mSendInfo3162 = new SendInfo3162();
        public static RecvInfo3162 mRecvInfo3162 = new RecvInfo3162();

        public static SendInfo3169 mSendInfo3169 = new SendInfo3169();
        public static RecvInfo3169 mRecvInfo3169 = new RecvInfo3169();

        public static SendInfo3203 mSendInfo3203 = new SendInfo3203();
        public static RecvInfo3203 mRecvInfo3203 = new RecvInfo3203();

        public static SendInfo3204 mSendInfo3204 = new SendInfo3204();
        public static RecvInfo3204 mRecvInfo3204 = new RecvInfo3204();

        public static SendInfo3205 mSendInfo3205 = new SendInfo3205();
        public static RecvInfo3205 mRecvInfo3205 = new RecvInfo3205();

        public static SendInfo3206 mSendInfo3206 = new SendInfo3206();
        public static RecvInfo3206 mRecvInfo3206 = new RecvInfo3206();
        public static SendInfo3208 mSendInfo3208 = new SendInfo3208();
        public static RecvInfo3208 mRecvInfo3208 = new RecvInfo3208();
        public static SendInfo3209 mSendInfo3209 = new SendInfo3209();
        public static RecvInfo3209 mRecvInfo3209 = new RecvInfo3209();
        public static SendInfo3210 mSendInfo3210 = new SendInfo3210();
        public static RecvInfo3210 mRecvInfo3210 = new RecvInfo3210();

        /// <summary>
        /// SendInfo3230 holds nothing beyond its JYM. RecvInfo3230 uses an int XYM rather than
        /// ERetCode and a string flowstate, so code comparing its XYM with ERetCode values needs a
        /// cast.
        /// </summary>
        public static SendInfo3230 mSendInfo3230 = new SendInfo3230();
        public static RecvInfo3230 mRecvInfo3230 = new RecvInfo3230();

        public static SendInfo3302 mSendInfo3302 = new SendInfo3302();
        public static RecvInfo3302 mRecvInfo3302 = new RecvInfo3302();

        public static SendInfo3310 mSendInfo3310 = new SendInfo3310();
        public static RecvInfo3310 mRecvInfo3310 = new RecvInfo3310();

        public static SendInfo3901 mSendInfo3901 = new SendInfo3901();
        public static RecvInfo3901 mRecvInfo3901 = new RecvInfo3901();

        public static SendInfo3902 mSendInfo3902 = new SendInfo3902();
        public static RecvInfo3902 mRecvInfo3902 = new RecvInfo3902();
        public static SendInfo8001 mSendInfo8001 = new SendInfo8001();
        public static RecvInfo8001 mRecvInfo8001 = new RecvInfo8001();
        public static SendInfo8002 mSendInfo8002 = new SendInfo8002();
        public static RecvInfo8002 mRecvInfo8002 = new RecvInfo8002();
        /// <summary>
        /// SendInfo8003 carries svrid as a string, unlike the int svrid of the other requests.
        /// RecvInfo8003 returns XYM and the cfgfile text.
        /// </summary>
        public static SendInfo8003 mSendInfo8003 = new SendInfo8003();
        public static RecvInfo8003 mRecvInfo8003 = new RecvInfo8003();
        public static SendInfo8030 mSendInfo8030 = new SendInfo8030();
        public static RecvInfo8030 mRecvInfo8030 = new RecvInfo8030();
        public static SendInfo8041 mSendInfo8041 = new SendInfo8041();
        public static RecvInfo8041 mRecvInfo8041 = new RecvInfo8041();
        public static SendInfo8042 mSendInfo8042 = new SendInfo8042();
        public static RecvInfo8042 mRecvInfo8042 = new RecvInfo8042();
        public static SendInfo8043 mSendInfo8043 = new SendInfo8043();
        public static RecvInfo8043 mRecvInfo8043 = new RecvInfo8043();
        public static SendInfo8045 mSendInfo8045 = new SendInfo8045();
        public static RecvInfo8045 mRecvInfo8045 = new RecvInfo8045();
        public static SendInfo8010 mSendInfo8010 = new SendInfo8010();
        public static RecvInfo8010 mRecvInfo8010 = new RecvInfo8010();
        public static SendInfo8051 mSendInfo8051 = new SendInfo8051();
        public static RecvInfo8051 mRecvInfo8051 = new RecvInfo8051();
        public static SendInfo8052 mSendInfo8052 = new SendInfo8052();
        public static RecvInfo8052 mRecvInfo8052 = new RecvInfo8052();
        public static SendInfo8055 mSendInfo8055 = new SendInfo8055();
        public static RecvInfo8055 mRecvInfo8055 = new RecvInfo8055();
        public static SendInfo8056 mSendInfo8056 = new SendInfo8056();
        public static RecvInfo8056 mRecvInfo8056 = new RecvInfo8056();
        public static SendInfo8057 mSendInfo8057 = new SendInfo8057();
        public static RecvInfo8057 mRecvInfo8057 = new RecvInfo8057();
        public static SendInfo8058 mSendInfo8058 = new SendInfo8058();
        public static RecvInfo8058 mRecvInfo8058 = new RecvInfo8058();
        public static SendInfo8059 mSendInfo8059 = new SendInfo8059();
        public static RecvInfo8059 mRecvInfo8059 = new RecvInfo8059();
        public static SendInfo8061 mSendInfo8061 = new SendInfo8061();
        public static RecvInfo8061 mRecvInfo8061 = new RecvInfo8061();
        public static SendInfo8062 mSendInfo8062 = new SendInfo8062();
        public static RecvInfo8062 mRecvInfo8062 = new RecvInfo8062();
        public static SendInfo8063 mSendInfo8063 = new SendInfo8063();
        public static RecvInfo8063 mRecvInfo8063 = new RecvInfo8063();
        public static SendInfo8064 mSendInfo8064 = new SendInfo8064();
        public static RecvInfo8064 mRecvInfo8064 = new RecvInfo8064();
        public static SendInfo8065 mSendInfo8065 = new SendInfo8065();
        public static RecvInfo8065 mRecvInfo8065 = new RecvInfo8065();
        public static SendInfo8067 mSendInfo8067 = new SendInfo8067();
        public static RecvInfo8067 mRecvInfo8067 = new RecvInfo8067();
        public static SendInfo8068 mSendInfo8068 = new SendInfo8068();
        public static RecvInfo8068 mRecvInfo8068 = new RecvInfo8068();
    }
}
