/*
 * Declares request and response data objects for numbered server transactions, one Send/Recv class
 * pair per code. Each Send class carries a protected JYM code plus the parameters of that request.
 * Each Recv class carries an XYM result, a retmsg text and whatever payload the reply fills in:
 * lists, containers, single strings or flags. The clear methods prepare an object for reuse, but
 * each resets only the members it names. Members it leaves out, very often XYM and retmsg, keep
 * their values from the last exchange.
 */
using System.Collections.Generic;
using ZalteVex;
using FensaNia;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using ZalteVex.Advanced;

namespace CIRComm
{
    #region 1104-获取某URL对应参数名称和信息
    //发送类
    public class SendInfo1104
    {
        /// <summary>
        /// The transaction code this request belongs to. Being protected, it is visible only inside
        /// the class and its subclasses, not to code that fills the public fields.
        /// </summary>
        protected int JYM = 1104;
        /// <summary>
        /// An unfilled request has svrid 2 and "0" for appid and tccid, and clear restores these
        /// same values.
        /// </summary>
        public int svrid = 2;
        public string appid = "0";
        public string tccid = "0";
        public string paraname;
        /// <summary>
        /// clear does not reset dataflag, so it keeps the value set for the previous request.
        /// </summary>
        public EDataEnvFlag dataflag;
        public void clear()
        {
            appid = "0";
            tccid = "0";
            svrid = 2;                                          //服务器端 2
            paraname = string.Empty;
        }
    }

    //返回类
    public class RecvInfo1104
    {
        public int svrid = 2;
        public ERetCode XYM;
        public string retmsg;
        /// <summary>
        /// appid and tccid are ints in the reply, though the request holds them as strings.
        /// </summary>
        public int appid;
        public int tccid;
        public int count;
        /// <summary>
        /// The list is created with the object, so it is never null and Add can be called right
        /// after clear.
        /// </summary>
        public List<StructPara> list = new List<StructPara>();

        /// <summary>
        /// Only the list is emptied. XYM, retmsg, count, appid and tccid keep their last values
        /// until a reply overwrites them.
        /// </summary>
        public void clear()
        {
            list.Clear();
        }
    }
    #endregion


    #region 1109 获取ctlnodetop数据
    public class SendInfo1109
    {
        protected int JYM = 1109;
        public void clear()
        {
        }
    }
    public class RecvInfo1109
    {
        public ERetCode XYM;

        public int count=0;
        public string retmsg = string.Empty;
        public string by1 = string.Empty;
        public string by2 = string.Empty;
        /// <summary>
        /// The container is created once and reused. clear empties it rather than replacing it, so
        /// any reference to it taken earlier still points at the live container.
        /// </summary>
        public CDataCtlNodeTopContainer container = new CDataCtlNodeTopContainer();

        /// <summary>
        /// Resets count, by1, by2 and the container, but leaves retmsg and XYM as they were.
        /// </summary>
        public void clear()
        {
            count = 0;
            by1 = string.Empty;
            by2 = string.Empty;
            container.Clear();
        }
    }
    #endregion

    #region 1121 获取单个节点详细属性
    public class SendInfo1121
    {
        protected int JYM = 1121;
        public int svrid;              //服务号
        public int appid;              //应用号
        public string tccidOrName;     //TCC控制流编号
        public string jobidOrName;     //节点编号
        public EDataEnvFlag dataflag;
        public string bizdate;

        /// <summary>
        /// Does nothing, so every field keeps its value between requests and each one has to be
        /// assigned again before the next send.
        /// </summary>
        public void clear()
        {
        }
    }
    public class RecvInfo1121
    {
        public ERetCode XYM;
        public string retmsg;

        /// <summary>
        /// Every field is a string, including counts, states, times and thresholds. Numeric values
        /// therefore arrive as text, and any arithmetic or comparison needs a parse first.
        /// </summary>
        public string szServiceID = "";									//服务号
        public string szAppID = "";										//应用号
        public string iCtlID = "";									    //TCC控制流编号
        public string iNodeNo = "";									    //节点编号
        public string szPNodeName = "";
        public string szNodeName = "";									//节点名称
        public string szTypeName = "";									//类型
        public string szJobDesc = "";									//描述
        public string szProgName = "";									//程序名
        public string szMoniTitle = "";								    //属性标题
        public string szPeriod = "";									//周期
        public string szPara = "";									    //参数
        public string szExpPara = "";									//期望参数
        public string iMaxNum = "";									    //最大平行数
        public string szCondition = "";							        //触发条件
        public string szOstr = "";										//顺序流表达式
        public string szLean = "";										//顺序流偏移量
        public string szTimingPlan = "";								//定时计划
        public string szAgentID = "";									//平台
        public string iCycle = "";									    //循环次数
        public string szDateType = "";									//日期类型
        public string iIsEnd = "";									    //封锁属性
        public string iIsPause = "";									//暂停属性
        public string iEnable = "";									    //熔断属性
        public string iPeriodEnb = "";									//周期熔断
        public string szEgnoreErr = "";									//忽略错误
        public string iRunState = "";									//运行状态
        public string iRunResult = "";									//运行结果
        public string szBeginTime = "";									//实际开始时间
        public string szEndTime = "";									//实际结束时间
        public string iReNum = "";										//重运行次数
        public string iOKNum = "";										//成功运行次数
        public string lAverageTC = "";									//平均运行时间
        public string lLastTC = "";									    //上次运行时间
        public string iRunAttr = "";									//追踪属性
        public string szGroupName = "";									//所属套餐
        public string iLock = "";										//锁定
        public string iVirResource = "";								//虚拟机信息
        public string szCtlBatch = "";									//调度批次号
        public string szSuccessV = "";									//成功阈值
        public string szErrorV = "";									//错误阈值
        public string szFailedV = "";									//失败阈值
        public string szIgnoreerV = "";									//忽略错阈值
        public string szRunMsg = "";									//运行描述
        public string iMoniState = "";									//监控状态
        public string iPriority = "";									//优先级
        public string szInQTime = "";									//进入队列时间
        public string szRunAgent = "";									//平台客户端
        public string szHostUser = "";									//主机用户名
        public string iErrDelay = "";									//异常延迟
        public string szPrevShell = "";									//前处理脚本
        public string szNextShell = "";									//后处理脚本

        public string szManSetBeginTime = "";
        public string szAverageBeginTime = "";
        public string cycleinterval = "";
        public string cyclebreak = "";
        public string autorun = "";
        public string timeout = "";

        public string issplite = "";							        //消息分片任务
        public string splitecount = "";							        //分片数量
        public string lCurrSplitNum = "";							    //当前分片序列号

        public string currtc = "";                                      //当前运行时间
        /// <summary>
        /// Resets every payload string to empty, currtc included, but leaves XYM and retmsg
        /// untouched.
        /// </summary>
        public void clear()
        {
            szServiceID = "";									//服务号
            szAppID = "";										//应用号
            iCtlID = "";									    //TCC控制流编号
            iNodeNo = "";									    //节点编号
            szPNodeName = "";
            szNodeName = "";									//节点名称
            szTypeName = "";									//类型
            szJobDesc = "";									    //描述
            szProgName = "";									//程序名
            szMoniTitle = "";								    //属性标题
            szPeriod = "";									    //周期
            szPara = "";									    //参数
            szExpPara = "";									    //期望参数
            iMaxNum = "";									    //最大平行数
            szCondition = "";							        //触发条件
            szOstr = "";										//顺序流表达式
            szLean = "";										//顺序流偏移量
            szTimingPlan = "";								    //定时计划
            szAgentID = "";									    //平台
            iCycle = "";									    //循环次数
            szDateType = "";									//日期类型
            iIsEnd = "";									    //封锁属性
            iIsPause = "";									    //暂停属性
            iEnable = "";									    //熔断属性
            iPeriodEnb = "";									//周期熔断
            szEgnoreErr = "";									//忽略错误
            iRunState = "";									    //运行状态
            iRunResult = "";									//运行结果
            szBeginTime = "";									//实际开始时间
            szEndTime = "";									    //实际结束时间
            iReNum = "";										//重运行次数
            iOKNum = "";										//成功运行次数
            lAverageTC = "";									//平均运行时间
            lLastTC = "";									    //上次运行时间
            iRunAttr = "";									    //追踪属性
            szGroupName = "";									//所属套餐
            iLock = "";										    //锁定
            iVirResource = "";								    //虚拟机信息
            szCtlBatch = "";									//调度批次号
            szSuccessV = "";									//成功阈值
            szErrorV = "";									    //错误阈值
            szFailedV = "";									    //失败阈值
            szIgnoreerV = "";									//忽略错阈值
            szRunMsg = "";									    //运行描述
            iMoniState = "";									//监控状态
            iPriority = "";									    //优先级
            szInQTime = "";									    //进入队列时间
            szRunAgent = "";									//平台客户端
            szHostUser = "";									//主机用户名
            iErrDelay = "";									    //异常延迟
            szPrevShell = "";									//前处理脚本
            szNextShell = "";									//后处理脚本

            szManSetBeginTime = "";
            szAverageBeginTime = "";
            cycleinterval = "";
            cyclebreak = "";
            autorun = "";
            timeout = "";

            issplite = "";							            //消息分片任务
            splitecount = "";							        //分片数量
            lCurrSplitNum = "";							        //当前分片序列号

            currtc = "";
        }
    }
    #endregion

    #region 1157 正在运行的节点数目
    public class SendInfo1157
    {
        protected int JYM = 1157;
        public void clear()
        {
        }
    }
    public class RecvInfo1157
    {
        public ERetCode XYM;
        public string retmsg = string.Empty;

        public List<CDataRunningJob> List = new List<CDataRunningJob>();

        /// <summary>
        /// Like the 1502 response, and unlike most others here, this clear also empties retmsg.
        /// </summary>
        public void clear()
        {
            List.Clear();
            retmsg = string.Empty;
        }
    }
    #endregion

    #region 1330 最近运行的节点数目+threadjoblist
    public class SendInfo1330
    {
        protected int JYM = 1330;
        public string agentid = "";
        public void clear()
        {
            agentid = string.Empty;
        }
    }

    public class RecvInfo1330
    {
        /// <summary>
        /// count is held apart from List, and clear zeroes both. The two agree only when a reply
        /// sets count to match the entries it adds.
        /// </summary>
        public ERetCode XYM;

        public int count;
        public string retmsg = string.Empty;
        public List<CDataCtlNodeTopStruct> List = new List<CDataCtlNodeTopStruct>();

        public void clear()
        {
            count = 0;
            List.Clear();
        }
    }
    #endregion

    #region 1190 获取这块资源信息
    public class SendInfo1190
    {
        protected int JYM = 1190;
        public string seachinfo;

        public void clear()
        {
            seachinfo = string.Empty;
        }
    }
    public class RecvInfo1190
    {
        public ERetCode XYM;

        public int count;
        public string retmsg = string.Empty;
        /// <summary>
        /// An ObservableCollection, so Clear and each Add raise CollectionChanged for anything
        /// bound to it.
        /// </summary>
        public ObservableCollection<CDataCtlResource> List = new ObservableCollection<CDataCtlResource>();

        public void clear()
        {
            count = 0;
            List.Clear();
        }
    }
    #endregion


    #region 1501 任务运行历史记录
    public class SendInfo1501
    {
        protected int JYM = 1501;
        public string begintime;
        public string endtime;
        public string tccname;
        public string jobname;
        public string agentid;
        /// <summary>
        /// The six filter strings have no initializers, so they are null until the first clear sets
        /// all of them to empty text.
        /// </summary>
        public string statelist;

        public void clear()
        {
            tccname = string.Empty;
            jobname = string.Empty;
            begintime = string.Empty;
            endtime = string.Empty;
            agentid = string.Empty;
            statelist = string.Empty;
        }
    }

    public class RecvInfo1501
    {
        public ERetCode XYM;

        public int count;
        public string retmsg = string.Empty;
        public CDataJobHistoryContainer container = new CDataJobHistoryContainer();

        public void clear()
        {
            count = 0;
            container.Clear();
        }
    }
    #endregion

    #region 1502 任务运行日志
    public class SendInfo1502
    {
        protected int JYM = 1502;
        public string tccname;
        public string jobname;
        public string begintime;			//实际开始时间
        public string endtime;			//实际结束时间

        /// <summary>
        /// Empties both names and both time bounds, which are null before the first clear.
        /// </summary>
        public void clear()
        {
            tccname = string.Empty;
            jobname = string.Empty;
            begintime = string.Empty;
            endtime = string.Empty;
        }
    }

    public class RecvInfo1502
    {
        public ERetCode XYM;
        public string retmsg;

        public CDataJobLogContainer container = new CDataJobLogContainer();

        /// <summary>
        /// Empties retmsg and the log container, while XYM keeps its last value.
        /// </summary>
        public void clear()
        {
            retmsg = string.Empty;
            container.Clear();
        }
    }
    #endregion

    #region 1331 消息汇总
    public class SendInfo1331
    {
        protected int JYM = 1331;
        public string uniqueid;
        /// <summary>
        /// This field is internal, so only code in the same assembly can set it. It starts as True
        /// and clear restores True, while uniqueid is never reset.
        /// </summary>
        internal ECtlBool isauto=ECtlBool.True;

        public void clear()
        {
            isauto = ECtlBool.True;
        }
    }
    public class RecvInfo1331
    {
        public ERetCode XYM;

        public int count = 0;
        public string retmsg = string.Empty;
        /// <summary>
        /// Starts as True, and clear sets it back to True along with emptying List and zeroing
        /// count.
        /// </summary>
        public ECtlBool iscurrinfo = ECtlBool.True;
        public List<CDataMessageInfo> List = new List<CDataMessageInfo>();

        public void clear()
        {
            count = 0;
            iscurrinfo = ECtlBool.True;
            List.Clear();
        }
    }
    #endregion

    #region 1511 操作日志汇总
    public class SendInfo1511
    {
        protected int JYM = 1511;
        /// <summary>
        /// Unlike most request classes here, these three start as empty strings, so they are never
        /// null even before clear.
        /// </summary>
        public string begindate = string.Empty;
        public string enddate = string.Empty;
        public string operuser = string.Empty;

        public void clear()
        {
            begindate = string.Empty;
            enddate = string.Empty;
            operuser = string.Empty;
        }
    }

    public class RecvInfo1511
    {
        public ERetCode XYM;

        public int count = 0;
        public string retmsg = string.Empty;
        public CDataOperateLogContainer container = new CDataOperateLogContainer();

        /// <summary>
        /// Zeroes count and empties the operate-log container, leaving XYM and retmsg as they were.
        /// </summary>
        public void clear()
        {
            count = 0;
            container.Clear();
        }
    }
    #endregion

    #region 1581 得到目录下的文件列表
    //发送类
    public class SendInfo1581
    {
        protected int JYM = 1581;
        /// <summary>
        /// This request has its own retmsg and an empty clear, so tccid and retmsg keep their
        /// values across requests.
        /// </summary>
        public string retmsg = string.Empty;
        public string tccid = string.Empty;
        public void clear()
        {
        }
    }

    //返回类
    public class RecvInfo1581
    {
        public ERetCode XYM;

        public int count = 0;
        public string retmsg = string.Empty;
        /// <summary>
        /// Null until clear runs, because the field has no initializer.
        /// </summary>
        public string[] archives;

        public void clear()
        {
            count = 0;
            // count is zeroed first, so this builds a zero-length array. After clear, archives is
            // empty rather than null, and a foreach over it runs zero times.
            archives = new string[count];
        }
    }
    #endregion

    #region 1611 排程
    public class SendInfo1611
    {
        protected int JYM = 1611;
        /// <summary>
        /// Defaults to 1. The class has no clear method, so it holds whatever was last assigned.
        /// </summary>
        public int lastdays = 1;
    }
    public class RecvInfo1611
    {
        public ERetCode XYM;

        public int count = 0;
        public string retmsg = string.Empty;
        public CDataScheduleContainer container = new CDataScheduleContainer();

        public void clear()
        {
            count = 0;
            container.Clear();
        }
    }
    #endregion

    #region 1601 封锁解锁作业
    public class SendInfo1601
    {
        /// <summary>
        /// Carries only its transaction code, with no parameters to set.
        /// </summary>
        protected int JYM = 1601;
    }
    public class RecvInfo1601
    {
        public ERetCode XYM;

        public int count = 0;
        public string retmsg = string.Empty;
        public CDataDisableAndLockJobContainer container = new CDataDisableAndLockJobContainer();

        public void clear()
        {
            count = 0;
            container.Clear();
        }
    }
    #endregion

    #region 1612 获取涨退趋势
    public class SendInfo1612
    {
        protected int JYM = 1612;
        public string begindate;
        public string enddate;
        public string tccname;
        /// <summary>
        /// minticks and maxrecords are strings like the date fields, so any number must already be
        /// formatted as text. clear empties all five.
        /// </summary>
        public string minticks;
        public string maxrecords;

        public void clear()
        {
            begindate = string.Empty;
            enddate = string.Empty;
            tccname = string.Empty;
            minticks = string.Empty;
            maxrecords = string.Empty;
        }
    }

    public class RecvInfo1612
    {
        public ERetCode XYM;

        public int count =0;
        public string retmsg = string.Empty;
        public CDataTopCostContainer container = new CDataTopCostContainer();
        /// <summary>
        /// by1 and by2 start null and become empty strings after the first clear.
        /// </summary>
        public string by1;
        public string by2;

        /// <summary>
        /// Resets count, both by fields and the container, while XYM and retmsg stay.
        /// </summary>
        public void clear()
        {
            count = 0;
            by1 = string.Empty;
            by2 = string.Empty;
            container.Clear();
        }
    }
    #endregion

    #region 1630 获取首尾节点
    public class SendInfo1630
    {
        protected int JYM = 1630;
        public string bussname;
        public void clear()
        {
            bussname = string.Empty;
        }
    }

    public class RecvInfo1630
    {
        public ERetCode XYM;

        public string retmsg = string.Empty;
        public List<ZalteVexTimeWindowBussPoint> List = new List<ZalteVexTimeWindowBussPoint>();

        /// <summary>
        /// Only the list is emptied, and XYM and retmsg carry over to the next use.
        /// </summary>
        public void clear()
        {
            List.Clear();
        }
    }
    #endregion
    #region 1639 时间窗口，期望应运行时间
    public class SendInfo1639
    {
        protected int JYM = 1639;
        public string cdate;
        public string tccname;
        public string minsecs;
        /// <summary>
        /// Empties all three filters. minsecs is held as text like the other two.
        /// </summary>
        public void clear()
        {
            cdate = string.Empty;
            tccname = string.Empty;
            minsecs = string.Empty;
        }
    }

    public class RecvInfo1639
    {
        public ERetCode XYM;
        public string retmsg = string.Empty;
        /// <summary>
        /// An auto-property with no initializer, so it is null until something assigns it. clear
        /// leaves it as it is.
        /// </summary>
        public ZalteVexSequence DataSequence
        {
            get;
            set;
        }
        public void clear()
        {
        }
    }
    #endregion

    #region 1632 期望应运行时间
    public class SendInfo1632
    {
        protected int JYM = 1632;
        public string bussname;
        public string flowname;
        public string lastflow;
        public string lastjobname;
        /// <summary>
        /// clear is empty, so the four name fields keep their values until reassigned.
        /// </summary>
        public void clear()
        {
            
        }
    }
    public class RecvInfo1632
    {
        public ERetCode XYM;

        public int count = 0;
        public string retmsg = string.Empty;
        public List<ZalteVexTimeWindowStruct> List = new List<ZalteVexTimeWindowStruct>();

        public void clear()
        {
            count = 0;
            List.Clear();
        }
    }
    #endregion

    #region 时间窗口-获取整体窗口和时间轴
    public class SendInfo1631
    {
        protected int JYM = 1631;
        /// <summary>
        /// The class has no reset logic, so isTotal keeps the value last assigned.
        /// </summary>
        public ECtlBool isTotal;
        public void clear()
        {
            
        }
    }

    public class RecvInfo1631
    {
        public ERetCode XYM;

        public int busscount;
        public string retmsg = string.Empty;
        public string user = string.Empty;
        /// <summary>
        /// Created once. clear calls dataTimeWindow.Clear instead of replacing the object, and it
        /// also zeroes busscount and empties user.
        /// </summary>
        public ZalteVexTimeWindow dataTimeWindow = new ZalteVexTimeWindow();

        public void clear()
        {
            busscount = 0;
            user = string.Empty;
            dataTimeWindow.Clear();
        }
    }
    #endregion
    #region 获取每日完成情况的数据
    public class SendInfo1640
    {
        protected int JYM = 1640;
        public string rpdate;
        public void clear()
        {
            rpdate = string.Empty;
        }
    }

    public class RecvInfo1640
    {
        public ERetCode XYM;
        public string retmsg = string.Empty;
        /// <summary>
        /// clear resets only dayReport, so XYM and retmsg carry over.
        /// </summary>
        public ZalteVexDayReport dayReport = new ZalteVexDayReport();

        public void clear()
        {
            dayReport.Clear();
        }
    }
    #endregion

    #region 1621 获取异常统计次数
    public class SendInfo1621
    {
        protected int JYM = 1621;
        public string begindate;
        public string enddate;
        public string tccname;

        public void clear()
        {
            begindate = string.Empty;
            enddate = string.Empty;
            tccname = string.Empty;
        }
    }
    public class RecvInfo1621
    {
        public ERetCode XYM;

        public int count = 0;
        public string retmsg = string.Empty;
        public CDataTopExceptionContainer container = new CDataTopExceptionContainer();
        public string by1;
        public string by2;

        /// <summary>
        /// Resets the same members as the 1612 response: count, by1, by2 and the container.
        /// </summary>
        public void clear()
        {
            count = 0;
            by1 = string.Empty;
            by2 = string.Empty;
            container.Clear();
        }
    }
    #endregion

    #region 节点 ===================================================================
    #region 2612 编译控制流 
    public class SendInfo2612
    {
        protected int JYM = 2612;
        /// <summary>
        /// clear is empty, so svrid, appid, flowid and uniqueid persist between compile requests.
        /// </summary>
        public int svrid;
        public int appid;
        public int flowid;
        public string uniqueid;

        public void clear()
        {
        }
    }

    public class RecvInfo2612
    {
        public ERetCode XYM;
        public string retmsg;
        public bool update;

        /// <summary>
        /// Sets XYM to failed instead of keeping the last result, so a reply must mark success
        /// explicitly. update goes back to false, and retmsg is kept.
        /// </summary>
        public void clear()
        {
            XYM = ERetCode.failed;
            update=false;
        }
    }
    #endregion

    #region 2613 文件导入到流程图中
    public class SendInfo2613
    {
        protected int JYM = 2613;
        public int svrid;
        public int appid;
        public int flowid;
        public string uniqueid;

        /// <summary>
        /// clear resets only archiveName, so the id fields and uniqueid stay as set.
        /// </summary>
        public string archiveName = string.Empty;
        public void clear()
        {
            archiveName = string.Empty;
        }
    }

    public class RecvInfo2613
    {
        public ERetCode XYM;
        public string retmsg;
        public string flowinfo;

        /// <summary>
        /// Empty, so flowinfo and retmsg hold the previous reply until overwritten.
        /// </summary>
        public void clear()
        {

        }
    }
    #endregion

    #region 2611 编译控制流 包括(任务间关联关系表)和(本进程周期或者单次环境变量表)
    public class SendInfo2611
    {
        protected int JYM = 2611;
        public int svrid;
        public int appid;

        /// <summary>
        /// An untyped value that clear does not reset.
        /// </summary>
        public object tag  ;
        public int records;
        /// <summary>
        /// Null until the first clear, which creates the list.
        /// </summary>
        public List<int> flowIdList;

        /// <summary>
        /// Creates the list on first use and empties it after that. If flowIdList held [4, 9] and
        /// records was 2, clear leaves an empty non-null list and records 0, while svrid, appid and
        /// tag stay.
        /// </summary>
        public void clear()
        {
            if (flowIdList == null)
            {
                flowIdList = new List<int>();
            }
            flowIdList.Clear();
            records = 0;
        }
    }

    /// <summary>
    /// Entry type for RecvInfo2611.compileInfoList, holding a flow name, a success flag, a job
    /// count and a description text.
    /// </summary>
    public class CompileInfo
    {
        public string flowName;
        public bool isSuccess;
        public int compileJobCount;
        public string compileDescription;
    }

    public class RecvInfo2611
    {
        public ERetCode XYM;
        public string retmsg;
        public int records;
        public List<CompileInfo> compileInfoList;

        /// <summary>
        /// Uses the same lazy creation as the 2611 request, so compileInfoList exists and is empty
        /// after clear. records, XYM and retmsg keep their earlier values.
        /// </summary>
        public void clear()
        {
            if (compileInfoList == null)
            {
                compileInfoList = new List<CompileInfo>();
            }
            compileInfoList.Clear();
        }
    }
    #endregion
    #endregion
}
