/*
 * Answers client requests locally, standing in for a server, and simulates flow runs in memory.
 * Each ILocalDeal class reads its request from a CommInfo send object and writes a result code and
 * reply data into the matching receive object. Several handlers only report success, while the
 * message-subscription handlers read and rewrite the messages etc XML. SimulateDataCtl loads apps,
 * flows and modules from local files into the shared ZalteVex model. A timer then drives queued
 * flow commands through a state machine that advances flow and job states over time. LocalDeal3101
 * queues start commands into LocalDealCmd, the timer thread moves them into its running list, and
 * both sides lock that same object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

using FensaNia;
using ZalteVex;

namespace CIRComm
{
    #region 模拟的中心端交易 8xxx
    
    //job托管前的模块迁移
    public class LocalDeal8055 : ILocalDeal
    {
        /// <summary>
        /// Answers the request by setting only the success code; nothing from the send object is
        /// read.
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo8055.XYM = ERetCode.success;
        }
    }
    //job托管保存为文件
    public class LocalDeal8056 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo8056.XYM = ERetCode.success;
        }
    }
    /// <summary>
    /// Follows the same pattern as the handlers around it: success with no other reply data.
    /// </summary>
    public class LocalDeal8058 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo8058.XYM = ERetCode.success;
        }
    }
    public class LocalDeal8059 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo8059.XYM = ERetCode.success;
        }
    }
    
    //kettle
    public class LocalDeal8057 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo8057.XYM = ERetCode.success;
        }
    }
    //任务拖拽生成SQL
    public class LocalDeal8063 : ILocalDeal
    {
        public void run()
        {
            // A fresh container replaces any earlier result, so repeated calls don't accumulate
            // entries.
            CommInfo.mRecvInfo8063.MessageContainer = new CDataMessageContainer();
            // Each msg element under a types element of messages.xml becomes one entry, in
            // document order.
            foreach (XElement type in LocalIOControl.ReadEtcXml("messages").Elements("types").Elements("msg"))
            {
                CommInfo.mRecvInfo8063.MessageContainer.Add(Load(type));
            }
            CommInfo.mRecvInfo8063.XYM = ERetCode.success;
        }

        //messages.xml的消息类型：<msg id type range level weixin mobile email>描述</msg>，渠道Y/N
        public static CDataMessageSubscribe Load(XElement type)
        {
            // The id, type, range and level attributes go through XAttribute's explicit int
            // conversion, which throws when an attribute is absent or not an integer, so one
            // malformed msg element ends the whole run. The element text becomes the description
            // and the three channel flags become the defaults; the Define flags and Issubscribe
            // are not set here.
            return new CDataMessageSubscribe { Msgid = (EMsgID)(int)type.Attribute("id"), Msgtype = (EMsgType)(int)type.Attribute("type"), Msgrange = (EMsgRange)(int)type.Attribute("range"),
                Msglevel = (EMsgLevel)(int)type.Attribute("level"), Msgdesc = type.Value, Default_weixin = Flag(type, "weixin"), Default_mobile = Flag(type, "mobile"), Default_email = Flag(type, "email") };
        }

        public static ECtlBool Flag(XElement msg, string channel)
        {
            // Only an exact, case-sensitive "Y" gives True; an absent attribute casts to null and,
            // like "y" or "N", gives False.
            return (string)msg.Attribute(channel) == "Y" ? ECtlBool.True : ECtlBool.False;
        }
    }
    //读取 MetaData中POS子集的内容
    public class LocalDeal8064 : ILocalDeal
    {
        /// <summary>
        /// 各消息类型及用户自定的渠道（messages.xml的subscribes/user）：自定的Issubscribe为False
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo8064.MessageContainer = new CDataMessageContainer();
            XElement messages = LocalIOControl.ReadEtcXml("messages");
            // Takes the first user element whose name attribute equals the requested username;
            // when there is none, every message keeps its defaults only.
            XElement user = messages.Elements("subscribes").Elements("user").FirstOrDefault(c => (string)c.Attribute("name") == CommInfo.mSendInfo8064.username);
            foreach (XElement type in messages.Elements("types").Elements("msg"))
            {
                CDataMessageSubscribe msg = LocalDeal8063.Load(type);
                // Ids are compared as attribute strings, so "07" in a user entry does not match
                // "7" under types.
                XElement own = user == null ? null : user.Elements("msg").FirstOrDefault(c => (string)c.Attribute("id") == (string)type.Attribute("id"));
                if (own != null)
                {
                    // Issubscribe False marks an entry that carries the user's own channels;
                    // LocalDeal8065 writes back exactly the entries with this value.
                    msg.Issubscribe = ECtlBool.False;
                    msg.Define_weixin = LocalDeal8063.Flag(own, "weixin");
                    msg.Define_mobile = LocalDeal8063.Flag(own, "mobile");
                    msg.Define_email = LocalDeal8063.Flag(own, "email");
                }
                CommInfo.mRecvInfo8064.MessageContainer.Add(msg);
            }
            CommInfo.mRecvInfo8064.XYM = ERetCode.success;
        }
    }

    public class LocalDeal8067 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo8067.XYM = ERetCode.success;
        }
    }

    public class LocalDeal8068 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo8068.XYM = ERetCode.success;
        }
    }
    
    //用户自定的消息渠道存入messages.xml（替换该用户原有的）；未送清单即清空
    public class LocalDeal8065 : ILocalDeal
    {
        public void run()
        {
            // Clears the result first; if SaveEtcXml below returns false, nothing sets XYM
            // afterwards.
            CommInfo.mRecvInfo8065.clear();
            XElement messages = LocalIOControl.ReadEtcXml("messages");
            // Removes every user element with this name under every subscribes element, so
            // duplicates left by earlier saves go too.
            messages.Elements("subscribes").Elements("user").Where(c => (string)c.Attribute("name") == CommInfo.mSendInfo8065.username).Remove();
            // The new user element goes under the first subscribes element, which is created when
            // none exists.
            if (messages.Element("subscribes") == null)
                messages.Add(new XElement("subscribes"));
            XElement user = new XElement("user", new XAttribute("name", CommInfo.mSendInfo8065.username));
            messages.Element("subscribes").Add(user);
            // A null container leaves an empty user element, which erases the user's choices. Only
            // entries with Issubscribe False are written, each with its id as the enum's integer
            // and the three Define flags as Y or N.
            if (CommInfo.mSendInfo8065.MessageContainer != null)
                user.Add(CommInfo.mSendInfo8065.MessageContainer.List.Where(m => m.Issubscribe == ECtlBool.False).Select(m => new XElement("msg", new XAttribute("id", (int)m.Msgid),
                    new XAttribute("weixin", m.Define_weixin == ECtlBool.True ? "Y" : "N"), new XAttribute("mobile", m.Define_mobile == ECtlBool.True ? "Y" : "N"), new XAttribute("email", m.Define_email == ECtlBool.True ? "Y" : "N"))));
            // Success is set only when the save reports true.
            if (LocalIOControl.SaveEtcXml("messages", messages))
                CommInfo.mRecvInfo8065.XYM = ERetCode.success;
        }
    }
    #endregion

    #region 服务器端的容器模拟运行

    /// <summary>
    /// One flow control command: which app and flow, what was asked, and the command's own progress
    /// state and times as tracked by the simulator.
    /// </summary>
    public class FlowCmd
    {
        /// <summary>
        /// The ids are filled only by the start request; the probe commands built in StopFlow and
        /// ResetFlow leave them 0 and are matched by names.
        /// </summary>
        public int appid;
        public int flowid;
        public string appname;
        public string flowname;
        public EFlowCtlCmd cmd; //操作命令状态
        public EFlowState state;  //容器当前运行状态
        public DateTime starttime; //命令开始时间
        public DateTime endtime;   //命令结束时间
    }

    /// <summary>
    /// Holds the command lists shared by request handlers and the simulation timer; the instance
    /// itself is the lock object for both sides.
    /// </summary>
    public class LocalDealCmd
    {
        /// <summary>
        /// Pending commands added by requests; SimulateDispatch moves them into mFlow on its next
        /// tick.
        /// </summary>
        List<FlowCmd> mFlowCmd = new List<FlowCmd>();
        public List<FlowCmd> mFlow = new List<FlowCmd>();  //正在处理的命令

        public void Add(FlowCmd fcmd)
        {
            // Locks this instance, the same one SimulateDispatch and LocalDeal3101 lock, so an add
            // never interleaves with a dispatch tick.
            lock (this)
            mFlowCmd.Add(fcmd);
        }

        /// <summary>
        /// Returns the live pending list rather than a copy; SimulateDispatch reads it while
        /// holding the lock on this instance.
        /// </summary>
        public List<FlowCmd> List
        {
            get 
            {
                return this.mFlowCmd;
            }
        }

        /// <summary>
        /// Removes only the first pending command with the same app name and flow name, whatever
        /// its cmd. Monitor locks are reentrant, so calling this from inside SimulateDispatch's
        /// lock does not block.
        /// </summary>
        public void Delete(FlowCmd fcmd)
        {
            lock (this)
            for (int i = 0; i < mFlowCmd.Count; i++)
            {
                if (fcmd.appname == mFlowCmd[i].appname &&
                    fcmd.flowname == mFlowCmd[i].flowname)
                {
                    mFlowCmd.RemoveAt(i);
                    break;
                }
            }
        }

        //按照工程名 容器名 命令 删除容器
        public void DeleteByCmd(FlowCmd fcmd)
        {
            // Matches app name, flow name and cmd in the running list and removes at most one
            // entry. Ids are not compared, so the name-only probe commands in StopFlow and
            // ResetFlow still match.
            lock (this)
            for (int i = 0; i < mFlow.Count; i++)
            {
                if (fcmd.appname == mFlow[i].appname &&
                    fcmd.flowname == mFlow[i].flowname &&
                    fcmd.cmd == mFlow[i].cmd)
                {
                    mFlow.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Copies the state and both times onto the first running entry with the same app, flow and
        /// cmd. It takes no lock; every caller in this file runs inside SimulateDispatch's lock.
        /// </summary>
        public void Update(FlowCmd fcmd)
        {
            for (int i = 0; i < mFlow.Count; i++)
            {
                if (fcmd.appname == mFlow[i].appname &&
                    fcmd.flowname == mFlow[i].flowname &&
                    fcmd.cmd == mFlow[i].cmd)
                {
                    mFlow[i].state = fcmd.state;
                    mFlow[i].starttime = fcmd.starttime;
                    mFlow[i].endtime = fcmd.endtime;
                    break;
                }
            }
        }

        /// <summary>
        /// Writes one debug line per running command, giving its index, names, command and state.
        /// </summary>
        public void LogCmdInfo()
        {
            for (int i = 0; i < mFlow.Count; i++)
            {
                CIRLogger.Debug("命令编号: " + i.ToString() + " 工程: " + mFlow[i].appname + " 容器: " + mFlow[i].flowname
                    + " 命令: " + mFlow[i].cmd.ToString() + " 状态: " + mFlow[i].state.ToString());
            }
        }
    }


    /// <summary>
    /// Loads the simulation model from local files and runs a timer that advances queued flow
    /// commands and their jobs through simulated states.
    /// </summary>
    public class SimulateDataCtl
    { 
        /// <summary>
        /// Kept in a field so the timer stays referenced for as long as this object is.
        /// </summary>
        Timer SimuTimer;

        private ZalteVex.ZalteVex mZalteVex;  //缓存当前ZalteVex

        private LocalDealCmd mLocalCmd = new LocalDealCmd();   //用于存储按应用容器划分的模拟运行命令;

        /// <summary>
        /// Exposes the command store so request handlers can queue commands and lock the same
        /// instance the timer locks.
        /// </summary>
        public LocalDealCmd MLocalCmdManager 
        {
            get { return mLocalCmd; }
        }
        
        //初始化机制
        public void InitSimulateData()
        {
            //读取控制文件信息
            string xmlDoc = LocalIOControl.ReadCtlConf();
            // When there is no control file yet, an empty taskctl-cir root is saved so later reads
            // find one; both system types take this same step.
            if (xmlDoc == null)
            {
                if (LocalDealGlobal.MCIRSysType == ECIRSysType.Admin)
                {
                    xmlDoc = "<taskctl-cir></taskctl-cir>";
                    LocalIOControl.SaveCtlConf(xmlDoc);
                }
                else
                {
                    xmlDoc = "<taskctl-cir></taskctl-cir>";
                    LocalIOControl.SaveCtlConf(xmlDoc);
                }
            }
            // The control XML is parsed into the global model, and the loop below reads its app
            // list from that same model.
            LocalDealGlobal.ZalteVex.ParCTLConfig.ConvertFromXML(xmlDoc);

            for (int i = 0; i < LocalDealGlobal.ZalteVex.DataContainer_App.List.Count; i++)
            {
                CData_App dataApp = LocalDealGlobal.ZalteVex.DataContainer_App.List[i];
                //根据工程名查询DBIO 容器文件列表
                List<string> flowNameList = LocalIOControl.GetFlowNameList(dataApp.AppName).Split(new char[] { '|' }).ToList<string>();
                CData_Flow dataflow = null;
                // The flow list arrives as a '|'-separated string of flow ids. For "3|5|" the
                // split gives "3", "5" and "": the empty entry is skipped, and every other entry
                // must parse as an int or int.Parse throws out of this method.
                for (int j = 0; j < flowNameList.Count; j++)
                {
                    if (string.IsNullOrEmpty(flowNameList[j])) continue;
                    string xmlFlowDoc = LocalIOControl.ReadFlowConf(dataApp.AppName, int.Parse(flowNameList[j]));
                    // Parsing and compiling use the ZalteVex passed to the constructor, while the
                    // apps and control config come from LocalDealGlobal.ZalteVex. A null parse
                    // result skips that flow without adding it.
                    dataflow = mZalteVex.ParFlowFile.ConvertFromXML(xmlFlowDoc);
                    if (dataflow == null) continue;
                    dataApp.DataContainer_Flow.Add(dataflow);
                    //对应起来 取出对应容器的模块，然后编译成树
                    for (int k = 0; k < dataflow.DataContainer_Modul.List.Count; k++)
                    {
                        // Each module's XML is read by app name, flow id and module name, stored
                        // on the module, then compiled to a tree; the flow itself is compiled only
                        // after all of its modules.
                        string prjXmlModul = LocalIOControl.ReadModule(dataApp.AppName, dataflow.FlowID , dataflow.DataContainer_Modul.List[k].ModulName);
                        dataflow.DataContainer_Modul.List[k].XMLString = prjXmlModul;
                        mZalteVex.CIRCompile.CompileModulCodeToTree(dataflow.DataContainer_Modul.List[k]);
                    }
                    mZalteVex.CIRCompile.CompileFlow(dataflow);
                }
            }

            // GetAllCData_Job() is a cached list, so it is reloaded once the flows are in.
            mZalteVex.GetAllCData_Job(true);
            //初始化数据状态
            InitSimulateDataState(LocalDealGlobal.MCIRSysType);
            
        }

        /// <summary>
        /// Monitor mode sets every flow to fstQuit and every job to jrsINIT; Admin and any other
        /// type keep the loaded states.
        /// </summary>
        private void InitSimulateDataState(ECIRSysType mCIRSysType)
        {
            //把所有容器置成停止，JOB置成等待
            if (mCIRSysType == ECIRSysType.Monitor)
            {
                foreach (CData_Flow flow in mZalteVex.GetAllCData_Flow())
                {
                    flow.State = EFlowState.fstQuit;
                }
                foreach (CData_Job job in mZalteVex.GetAllCData_Job())
                {
                    job.RunState = EJobRunState.jrsINIT;
                }
            }
            else if (mCIRSysType == ECIRSysType.Admin)
            {
            }
        }

        public SimulateDataCtl(ZalteVex.ZalteVex zaltevex)
        {
            this.mZalteVex = zaltevex;
            // The timer first fires 5000 ms after construction and then every 3000 ms; each tick
            // runs SimulateDispatch on a thread-pool thread, so the command lists are touched from
            // that thread as well as from the request handlers; both sides lock the LocalDealCmd.
            this.SimuTimer = new Timer(SimulateDispatch, this, 5000, 3000);
        }

        //启动监视线程，扫描配置文件
        void SimulateDispatch(object obj)
        {
            // The whole tick holds the store's lock, so handlers calling Add or DeleteByCmd wait
            // until it ends. An exception inside is caught and logged and ends only this tick.
            lock (mLocalCmd)
            try
            {
                //1 把缓存中的命令移到正在运行的队列
                for (int i = 0; i < mLocalCmd.List.Count; i++)
                {
                    // A moved command starts at fstBeginning with starttime now; the stop, pause
                    // and recovery delays count from this time. It is added to mFlow before Delete
                    // drops the first pending entry with the same names.
                    FlowCmd FCMD = mLocalCmd.List[i];
                    FCMD.state = EFlowState.fstBeginning;
                    FCMD.starttime = DateTime.Now;
                    mLocalCmd.mFlow.Add(FCMD);
                    mLocalCmd.Delete(FCMD);
                }

                //2 分析正在运行的命令
                for (int i = 0; i < mLocalCmd.mFlow.Count; i++)
                {
                    FlowCmd FCMD = mLocalCmd.mFlow[i];

                    // A start command keeps advancing the flow on every tick until StartFlow
                    // records fstEnd on it.
                    if (FCMD.cmd == EFlowCtlCmd.start && FCMD.state != EFlowState.fstEnd)
                    {
                        StartFlow(FCMD);
                    }
                    else if (FCMD.cmd == EFlowCtlCmd.start && FCMD.state == EFlowState.fstEnd)
                    {
                        PassDayFlow(FCMD);
                    }
                    else if (FCMD.cmd == EFlowCtlCmd.stop && FCMD.state != EFlowState.fstQuit)
                    {
                        // Stop keeps running until StopFlow records fstQuit. Pause, recovery and
                        // reset likewise stop being dispatched once they reach fstPause, fstEnd
                        // and fstEnd, but they stay in mFlow.
                        StopFlow(FCMD);
                    }
                    else if (FCMD.cmd == EFlowCtlCmd.pause && FCMD.state != EFlowState.fstPause)
                    {
                        PauseFlow(FCMD);
                    }
                    else if (FCMD.cmd == EFlowCtlCmd.recovery && FCMD.state != EFlowState.fstEnd)
                    {
                        RecoveryFlow(FCMD);
                    }
                    else if (FCMD.cmd == EFlowCtlCmd.reset && FCMD.state != EFlowState.fstEnd)
                    {
                        ResetFlow(FCMD);
                    }
                }
            }
            catch (Exception e)
            {
                CIRLogger.Debug("运行异常" + e.ToString());
            }
        }

        /// <summary>
        /// Moves one job at most one step per call: from waiting to running once its dependencies
        /// have succeeded, and from running to success after a delay.
        /// </summary>
        private void DealOneJob(CData_Job job)
        {
            if (job.RunState == EJobRunState.jrsINIT)
            {
                //判断所有依赖的job是否成功
                bool ok = true;
                // GXLean holds comma-separated ids of jobs in the same parent container. For
                // "3,,7" the empty piece is skipped, jobs 3 and 7 must both be jrsSUCCESS, and the
                // first one that isn't ends the check; a null or empty GXLean means no
                // dependencies.
                if (!string.IsNullOrEmpty(job.GXLean))
                {
                    string[] gxjobid = job.GXLean.Split(',');
                    for (int i = 0; i < gxjobid.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(gxjobid[i]))
                        {
                            int id = int.Parse(gxjobid[i]);
                            if (job.Parent.GetByID(id).RunState != EJobRunState.jrsSUCCESS)
                            {
                                ok = false;
                                break;
                            }
                        }
                    }
                }

                if (ok)
                {
                    job.RunState = EJobRunState.jrsRUNNING;
                    job.StartTime = DateTime.Now;
                    CIRLogger.Debug("容器: " + job.FlowName + " 模块: [" + job.ModulName + "] JOB: [" + job.Name + "] 开始运行");
                }
            }
            else if (job.RunState == EJobRunState.jrsRUNNING)
            {
                //判断是否应该运行成功,根据系统时间控制
                if (job.TypeName != "include" && (DateTime.Now - job.StartTime).Seconds > 20)
                {
                    // Reached when the job's type is not "include" and the Seconds component of
                    // the elapsed TimeSpan exceeds 20, for example 25 s elapsed gives 25. Jobs of
                    // type "include" are not completed here and stay running until something else
                    // sets them, such as DealModul's final step.
                    job.RunState = EJobRunState.jrsSUCCESS;
                    job.EndTime = DateTime.Now;
                    CIRLogger.Debug("容器: " + job.FlowName + " 模块: [" + job.ModulName + "] JOB: [" + job.Name + "] 运行成功 启动时间为: " + job.StartTime.ToString() + " 结束时间为: " + job.EndTime.ToString());
                }
            }
        }

        /// <summary>
        /// Steps a module's jobs only while the job named after this module inside the previous
        /// module is running; that job then serves as the module's end marker.
        /// </summary>
        private void DealModul(CData_Modul modul)
        {
            //判断上个模块是否运行结束
            CData_Job lastModuleEndJob = null;
            if (modul.LastModul != null)
            {
                lastModuleEndJob = modul.LastModul.DataContainer_Job.GetByName(modul.ModulName);
                // Returns while that marker job is still waiting; once it has succeeded it is no
                // longer running either, so the module is not stepped again.
                if (lastModuleEndJob.RunState != EJobRunState.jrsRUNNING) return; //上个模块运行结束前面模块名字的job才开始进入等待
            }

            // Every job not yet successful is stepped. ok stays true only when all of them were
            // already successful before this call, so the marker turns successful one tick after
            // the last job finishes.
            List<CData_Job> jobList = modul.DataContainer_Job.AllNodes();
            bool ok = true;
            for (int i = 0; i < jobList.Count; i++)
            {
                if (jobList[i].RunState != EJobRunState.jrsSUCCESS)
                {
                    ok = false;
                    DealOneJob(jobList[i]);
                }
            }
            //如果都运行成功。置保底job成功
            if(ok && lastModuleEndJob !=null)
            {
                lastModuleEndJob.RunState = EJobRunState.jrsSUCCESS;
                lastModuleEndJob.EndTime = DateTime.Now;
            }

        }

        /// <summary>
        /// Timer flows do not walk their modules. After more than 5 seconds, every job gets a
        /// random result in one draw. Other flows step every module, and the flow counts as
        /// finished when the last child of the start module's root is OK.
        /// </summary>
        private void StartFlow(FlowCmd FCMD)
        {
            // Looks the flow up by names in the global model; an unknown flow leaves the command
            // untouched, so it is tried again on every tick.
            CData_Flow Flow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(FCMD.appname, FCMD.flowname);
            if (Flow == null) return;
            // Locked, paused or stopping flows freeze: the command keeps its state, so progress
            // resumes once the flow state changes, for example after RecoveryFlow sets fstRunning.
            if (Flow.State == EFlowState.fstLock || Flow.State == EFlowState.fstPause || Flow.State == EFlowState.fstQuitting)
            {
                return;
            }
            // Timer flows never move their command to fstEnd, so all their jobs are drawn again on
            // every later tick that passes the check below.
            if (Flow.MFlowType == ETCCType.Timer)
            {
                Flow.State = EFlowState.fstRunning;
                // Elapsed time counts from when the command left the queue, and the check uses the
                // TimeSpan's Seconds component; 8 s elapsed gives 8 > 5, so the draw happens.
                if ((System.DateTime.Now - FCMD.starttime).Seconds > 5)
                {
                    List<CData_Job> AllJob = Flow.GetAllJob();
                    // A new Random is created per call. Next(3) returns 0, 1 or 2, giving success,
                    // ignored error or error with equal odds, and RunMsg and LastRunState follow
                    // the drawn state.
                    Random rnd = new Random();
                    foreach (CData_Job job in AllJob)
                    {
                        int ret = rnd.Next(3);
                        if (ret == 0)
                        {
                            job.RunMsg = string.Format("本次自动运行成功");
                            job.RunState = EJobRunState.jrsSUCCESS;
                            job.LastRunState = EJobRunState.jrsSUCCESS;
                        }
                        else if (ret == 1)
                        {
                            job.RunMsg = string.Format("本次运行结果已忽略");
                            job.RunState = EJobRunState.jrsIGNOREERR;
                            job.LastRunState = EJobRunState.jrsIGNOREERR;
                        }
                        else if (ret == 2)
                        {
                            job.RunMsg = string.Format("本次自动运行失败");
                            job.RunState = EJobRunState.jrsERR;
                            job.LastRunState = EJobRunState.jrsERR;
                        }
                        else
                        {
                            job.StartTime = job.EndTime;
                            job.EndTime = DateTime.Now;
                        }
                    }
                }
                return;
            }

            //准实时 批处理模式

            //检查每个Modul的运行情况
            for (int i = 0; i < Flow.DataContainer_Modul.List.Count; i++)
            {
                // Modules are stepped in list order on each tick, so a module can start in the
                // same pass in which an earlier module set its marker job running.
                DealModul(Flow.DataContainer_Modul.List[i]);
            }
            
            // A start module without a root job ends the tick here without changing any state.
            CTreeListNode<CData_Job> RootNode = Flow.StartModul.DataContainer_Job.RootNode();
            if (RootNode == null) return;
            // The first and last children of the root decide the flow state: the first leaving
            // jrsINIT marks the flow running, and the last succeeding ends it.
            CTreeListNode<CData_Job> FirstNode = Flow.StartModul.DataContainer_Job.FirstChildNode(RootNode);
            CTreeListNode<CData_Job> EndNode = Flow.StartModul.DataContainer_Job.TailChildNode(RootNode);

            if (FirstNode.Data.RunState != EJobRunState.jrsINIT) //当开始结点不为等待的时候
            {
                Flow.State = EFlowState.fstRunning;
            }

            // Finishing the last child moves both the flow and its start command to
            // fstEnd. The dispatcher then routes that command to PassDayFlow.
            if (EndNode.Data.RunState == EJobRunState.jrsSUCCESS)
            {
                Flow.State = EFlowState.fstEnd;
                CIRLogger.Debug("===================容器： " + Flow.FlowName + "运行结束=====================");
                FCMD.state = EFlowState.fstEnd;
                FCMD.endtime = DateTime.Now;
                mLocalCmd.Update(FCMD);
            }
        }

        /// <summary>
        /// Stopping takes two phases. The flow is marked fstQuitting at once, which also freezes
        /// StartFlow, and it becomes fstQuit after the delay.
        /// </summary>
        private void StopFlow(FlowCmd FCMD)
        {
            CData_Flow Flow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(FCMD.appname, FCMD.flowname);
            if (Flow == null) return;
            if (Flow.State != EFlowState.fstQuitting)
            {
                Flow.State = EFlowState.fstQuitting;
                CIRLogger.Debug("容器: " + Flow.FlowName + " 正在停止..............");
            }

            // Uses the Seconds component of the time since the command left the queue; with 12 s
            // elapsed, 12 > 10 completes the stop. The stop command itself stays in the list with
            // state fstQuit.
            if ((System.DateTime.Now - FCMD.starttime).Seconds > 10)
            {
                FCMD.state = EFlowState.fstQuit;
                FCMD.endtime = DateTime.Now;
                mLocalCmd.Update(FCMD);
                Flow.State = EFlowState.fstQuit;
                CIRLogger.Debug("容器: " + Flow.FlowName + " 停止成功");

                //停止之后把操作队列中的命令去掉

                FlowCmd FCmdTemp = new FlowCmd();
                // A name-only probe: DeleteByCmd matches by app, flow and cmd, so each call below
                // drops at most one running command of that kind for this flow, this flow's start
                // command included.
                FCmdTemp.appname = FCMD.appname;
                FCmdTemp.flowname = FCMD.flowname;

                FCmdTemp.cmd = EFlowCtlCmd.start;
                mLocalCmd.DeleteByCmd(FCmdTemp);
                FCmdTemp.cmd = EFlowCtlCmd.pause;
                mLocalCmd.DeleteByCmd(FCmdTemp);
                FCmdTemp.cmd = EFlowCtlCmd.recovery;
                mLocalCmd.DeleteByCmd(FCmdTemp);
                FCmdTemp.cmd = EFlowCtlCmd.reset;
                mLocalCmd.DeleteByCmd(FCmdTemp);
            }
        }

        private void PauseFlow(FlowCmd FCMD)
        {
            CData_Flow Flow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(FCMD.appname, FCMD.flowname);
            if (Flow == null) return;
            // Pause takes effect only after the delay; until then the flow state is unchanged and
            // StartFlow keeps advancing it.
            if ((System.DateTime.Now - FCMD.starttime).Seconds > 10)
            {
                Flow.State = EFlowState.fstPause;
                CIRLogger.Debug("容器: " + Flow.FlowName + " 暂停成功");
                FCMD.state = EFlowState.fstPause;
                FCMD.endtime = DateTime.Now;
                mLocalCmd.Update(FCMD);
            }
        }

        /// <summary>
        /// Recovery sets the flow running again after more than 5 seconds. The command is marked
        /// fstEnd so the dispatcher skips it afterwards.
        /// </summary>
        private void RecoveryFlow(FlowCmd FCMD)
        {
            CData_Flow Flow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(FCMD.appname, FCMD.flowname);
            if (Flow == null) return;
            // Setting fstRunning lifts StartFlow's early return, so a start command still in the
            // list goes on from wherever the jobs were left.
            if ((System.DateTime.Now - FCMD.starttime).Seconds > 5)
            {
                Flow.State = EFlowState.fstRunning;
                CIRLogger.Debug("容器: " + Flow.FlowName + " 恢复成功");
                FCMD.state = EFlowState.fstEnd;
                FCMD.endtime = DateTime.Now;
                mLocalCmd.Update(FCMD);
            }
        }
        /// <summary>
        /// Reset works on the same tick: it puts every job back to READY and stops the flow, then
        /// drops every other command for this flow, the stop command included. This reset command
        /// is kept, marked fstEnd.
        /// </summary>
        private void ResetFlow(FlowCmd FCMD)
        {
            CData_Flow dataflow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(FCMD.appname, FCMD.flowname);
            if (dataflow == null) return;
            ResetFlowInfo(dataflow);
            dataflow.State = EFlowState.fstQuit;

            FlowCmd FCmdTemp = new FlowCmd();
            FCmdTemp.appname = FCMD.appname;
            FCmdTemp.flowname = FCMD.flowname;

            FCmdTemp.cmd = EFlowCtlCmd.start;
            mLocalCmd.DeleteByCmd(FCmdTemp);
            FCmdTemp.cmd = EFlowCtlCmd.pause;
            mLocalCmd.DeleteByCmd(FCmdTemp);
            FCmdTemp.cmd = EFlowCtlCmd.recovery;
            mLocalCmd.DeleteByCmd(FCmdTemp);
            FCmdTemp.cmd = EFlowCtlCmd.reset;
            mLocalCmd.DeleteByCmd(FCmdTemp);
            FCmdTemp.cmd = EFlowCtlCmd.stop;
            mLocalCmd.DeleteByCmd(FCmdTemp);
            
            FCMD.endtime = DateTime.Now;
            FCMD.state = EFlowState.fstEnd;
            mLocalCmd.Update(FCMD);
            CIRLogger.Debug("容器: " + FCMD.flowname + " 重置成功");
        }

        //翻牌过程
        private void PassDayFlow(FlowCmd FCMD)
        {
            // Waits until the Seconds component of the time since the flow ended exceeds 20. It
            // then resets every job and sets the command back to fstInit with a new starttime, so
            // the next tick hands it to StartFlow and the flow runs another round.
            if ((System.DateTime.Now - FCMD.endtime).Seconds > 20)
            {
                CIRLogger.Debug("容器: " + FCMD.flowname + " 翻牌成功!!! ");

                CData_Flow dataflow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(FCMD.appname, FCMD.flowname);

                ResetFlowInfo(dataflow);
                FCMD.state = EFlowState.fstInit;
                FCMD.starttime = DateTime.Now;
                mLocalCmd.Update(FCMD);
            }
        }

        /// <summary>
        /// Puts the flow in fstInit and every job of every module back to jrsINIT with the default
        /// message. AllNodes() is called again for each job, so this relies on it returning the
        /// same order on each call.
        /// </summary>
        private void ResetFlowInfo(CData_Flow flow)
        {
            flow.State = EFlowState.fstInit;
            for (int j = 0; j < flow.DataContainer_Modul.List.Count; j++)
            {
                for (int k = 0; k < flow.DataContainer_Modul.List[j].DataContainer_Job.AllNodes().Count; k++)
                {
                    CData_Job job = flow.DataContainer_Modul.List[j].DataContainer_Job.AllNodes()[k];
                    job.RunState = EJobRunState.jrsINIT;
                    job.RunMsg = "无信息";
                }
            }
        }
        
    }

    #endregion


    #region 模拟的服务器的交易
    //实时监控起到的交易
     
    #region 8xxx配置类交易
 
    //模块文件信息
    public class LocalDeal1204 : ILocalDeal
    {
        /// <summary>
        /// Replies with the module's XMLString, found by app, flow and module name in the global
        /// model; an unknown module gives a failure with a message.
        /// </summary>
        public void run()
        {
            string appname = CommInfo.mSendInfo1204.appname;
            string flowname = CommInfo.mSendInfo1204.flowname;
            string modulename = CommInfo.mSendInfo1204.modulename;
            CData_Modul modulObject = LocalDealGlobal.ZalteVex.GetDataObject_Modul(appname,flowname,modulename);
            if (modulObject == null)
            {
                CommInfo.mRecvInfo1204.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1204.retmsg = "后台未找到相关模块对象";
                return;
            }
            else
            {
                string modulMsg = modulObject.XMLString;
                CommInfo.mRecvInfo1204.XYM = ERetCode.success;
                CommInfo.mRecvInfo1204.moduleinfo = modulMsg;
            }
        }
    }
    #endregion

    #region 3xxx系统类交易

    //流程容器启动
    public class LocalDeal3101 : ILocalDeal
    {
        /// <summary>
        /// Builds a start command from the request's app and flow ids and resolves the names
        /// through the global model; an unknown app or an unknown flow fails with the same message.
        /// </summary>
        public void run()
        {
            //查询是否已经启动

            #region 查询是否已启动
            FlowCmd FCMD = new FlowCmd();
            FCMD.appid = CommInfo.mSendInfo3101.appid;
            FCMD.flowid = CommInfo.mSendInfo3101.flowid;
            FCMD.cmd = EFlowCtlCmd.start;

            CData_App capp = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(FCMD.appid);
            if (capp == null)
            {
                CommInfo.mRecvInfo3101.retmsg = "处理命令出错";
                CommInfo.mRecvInfo3101.XYM = ERetCode.failed;
                return;
            }
            FCMD.appname = capp.AppName;
            CData_Flow dataflow = capp.DataContainer_Flow.GetByID(FCMD.flowid);
            if (dataflow == null)
            {
                CommInfo.mRecvInfo3101.retmsg = "处理命令出错";
                CommInfo.mRecvInfo3101.XYM = ERetCode.failed;
                return;
            }
            FCMD.flowname = dataflow.FlowName;

            //查询容器是否在缓存队列中
            lock (LocalDealGlobal.SimulateCtl.MLocalCmdManager)
            for (int i = 0 ; i < LocalDealGlobal.SimulateCtl.MLocalCmdManager.mFlow.Count ; i++)
            {
                // The state checks run only when a running-list entry has the same ids. A locked
                // or paused flow is refused, and a flow in any state other than fstEnd, fstQuit or
                // fstInit counts as already started.
                if (FCMD.appid == LocalDealGlobal.SimulateCtl.MLocalCmdManager.mFlow[i].appid &&
                    FCMD.flowid == LocalDealGlobal.SimulateCtl.MLocalCmdManager.mFlow[i].flowid)
                {
                    //判断当前容器是否存在两个队列中 存在则不响应请求
                    if (dataflow.State == EFlowState.fstLock)
                    {
                        CommInfo.mRecvInfo3101.XYM = ERetCode.failed;
                        CommInfo.mRecvInfo3101.retmsg = "容器" + FCMD.flowname + "已经锁定,请解锁";
                        return;
                    }
                    if (dataflow.State == EFlowState.fstPause)
                    {
                        CommInfo.mRecvInfo3101.XYM = ERetCode.failed;
                        CommInfo.mRecvInfo3101.retmsg = "容器" + FCMD.flowname + "已经暂停，请恢复";
                        return;
                    }
                    if (dataflow.State != EFlowState.fstEnd &&
                        dataflow.State != EFlowState.fstQuit &&
                        dataflow.State != EFlowState.fstInit)
                    {
                        CommInfo.mRecvInfo3101.XYM = ERetCode.failed;
                        CommInfo.mRecvInfo3101.retmsg = "容器" + FCMD.flowname + "已经启动";
                        return;
                    }
                }
            }

            #region 清空对应容器的所有交易 然后推到缓存队列
            
            // The lock above covers only the loop. Removing an earlier start entry for this flow
            // from the running list and queuing the new one each take the store's lock on their
            // own, and the timer moves the new command over on its next tick.
            LocalDealGlobal.SimulateCtl.MLocalCmdManager.DeleteByCmd(FCMD);
            LocalDealGlobal.SimulateCtl.MLocalCmdManager.Add(FCMD);

            #endregion


            CommInfo.mRecvInfo3101.XYM = ERetCode.success;
            CommInfo.mRecvInfo3101.retmsg = "容器" + FCMD.flowname + "启动成功";

            // The flow is marked running at once, before the timer picks up the command, and the
            // run mode comes from the request.
            dataflow.State = EFlowState.fstRunning;
            dataflow.RunMode = CommInfo.mSendInfo3101.runmode;
            CommInfo.mRecvInfo3101.flowstate = EFlowState.fstRunning;

            #endregion
        }
    }
    #endregion

    #region 1xxx交易日志类交易
    public class LocalDeal1105 : ILocalDeal
    {
        public void run()
        {
            List<JobInfo> list = new List<JobInfo>();
            string appname = CommInfo.mSendInfo1105.appname;
            string flowname = CommInfo.mSendInfo1105.flowname;
            string groupname = CommInfo.mSendInfo1105.groupname;
            EDataEnvFlag dataenvflag = CommInfo.mSendInfo1105.DataEnvFlag;

            // Returns every job in the model with its names, type, state, times, queue time,
            // attribute, id and comment; an empty model gives an empty list and still reports
            // success.
            List<CData_Job> joblist = LocalDealGlobal.ZalteVex.GetAllCData_Job();
            JobInfo jobInfo;
            for (int i = 0; i < joblist.Count; i++)
            {
                CData_Job job = joblist[i];
                jobInfo = new JobInfo();
                jobInfo.appname = job.AppName;
                jobInfo.flowname = job.FlowName;
                jobInfo.modulename = job.ModulName;
                jobInfo.jobname = job.Name;
                jobInfo.jobtype = job.TypeName;
                jobInfo.runstate = job.RunState;
                jobInfo.starttime = job.StartTime;
                jobInfo.endtime = job.EndTime;
                jobInfo.inquetime = job.InQueTime;
                jobInfo.jobattr = job.NodeAttr.ToString();
                jobInfo.jobid = job.NodeID;
                jobInfo.jobdesc = job.Comment;

                list.Add(jobInfo);
            }

            CommInfo.mRecvInfo1105.list = list;
            CommInfo.mRecvInfo1105.XYM = ERetCode.success;
            CommInfo.mRecvInfo1105.retmsg = "查询成功";
        }
    }

    public class LocalDeal1205 : ILocalDeal
    {
        public void run()
        {
            List<JobInfo> list = new List<JobInfo>();
            string appname = CommInfo.mSendInfo1205.appname;
            string flowname = CommInfo.mSendInfo1205.flowname;
            string groupname = CommInfo.mSendInfo1205.groupname;
            EDataEnvFlag dataenvflag = CommInfo.mSendInfo1205.DataEnvFlag;
            JobInfo jobInfo;
            List<CData_Job> joblist = LocalDealGlobal.ZalteVex.GetAllCData_Job();
            for (int i = 0; i < joblist.Count; i++)
            {
                CData_Job job = joblist[i];
                jobInfo = new JobInfo();
                jobInfo.appname = job.AppName;
                jobInfo.flowname = job.FlowName;
                // Filters by flow name only, so a job from another app whose flow has the same
                // name is included too. Unlike 1105, inquetime is not filled, and no match fails
                // instead of returning an empty list.
                if (job.FlowName != flowname) continue;
                jobInfo.modulename = job.ModulName;
                jobInfo.jobname = job.Name;
                jobInfo.jobtype = job.TypeName;
                jobInfo.runstate = job.RunState;
                jobInfo.starttime = job.StartTime;
                jobInfo.endtime = job.EndTime;
                jobInfo.jobattr = job.NodeAttr.ToString();
                jobInfo.jobid = job.NodeID;
                jobInfo.jobdesc = job.Comment;

                list.Add(jobInfo);
            }
            if (list.Count <= 0) {
                CommInfo.mRecvInfo1205.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1205.retmsg = "没有满足条件的记录信息";
                return;
            }
            CommInfo.mRecvInfo1205.list = list;
            CommInfo.mRecvInfo1205.XYM = ERetCode.success;
            CommInfo.mRecvInfo1205.retmsg = "查询成功";
        }
    }
    #endregion

    #region 上海特色的配置交易

    //保存配置
    public class LocalDeal8001 : ILocalDeal
    {
        public void run()
        {
            string emname = CommInfo.mSendInfo8001.emname;
            //选择控制文件存储路径
            if (!LocalIOControl.SaveCtlConf(CommInfo.mSendInfo8001.ctlconfxml))
            {
                CommInfo.mRecvInfo8001.XYM = ERetCode.failed;
                CommInfo.mRecvInfo8001.retmsg = "后台配置信息保存失败";
                return;
            }

            //重新初始化zaltevex
            LocalDealGlobal.SimulateCtl.InitSimulateData();

            // InitSimulateData rereads the saved control file and reloads flows and modules before
            // success is reported; if it throws, no success is written.
            CommInfo.mRecvInfo8001.XYM = ERetCode.success;
            CommInfo.mRecvInfo8001.retmsg = "保存成功";
        }
    }

    //查询服务器端设置
    public class LocalDeal8002 : ILocalDeal
    {
        /// <summary>
        /// 启停控制节点：flag 1 启动，2 停止，改模拟模型中节点的状态
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo8002.clear();
            CData_CtlNode node = LocalDealGlobal.ZalteVex.DataContainer_CtlNode.GetByID(CommInfo.mSendInfo8002.ctlnodeid);
            if (node == null)
            {
                CommInfo.mRecvInfo8002.XYM = ERetCode.failed;
                CommInfo.mRecvInfo8002.retmsg = "未找到控制节点";
                return;
            }
            // Any flag other than 1, for example 0 or 2, sets the node to stopped; the reply
            // carries the new state and a message built from the node name.
            node.State = CommInfo.mSendInfo8002.flag == 1 ? ECtlNodeState.cnsRun : ECtlNodeState.cnsStop;
            CommInfo.mRecvInfo8002.state = node.State;
            CommInfo.mRecvInfo8002.info = "节点" + node.Name + (CommInfo.mSendInfo8002.flag == 1 ? "启动成功" : "停止成功");
            CommInfo.mRecvInfo8002.XYM = ERetCode.success;
        }
    }

     #endregion
    #region 1122和1123文件交易
    public class LocalDeal1123 : ILocalDeal
    {
        public void run()
        {
            // Replies with a fixed sample log text, whatever the request asks for.
            CommInfo.mRecvInfo1123.XYM = ERetCode.success;
            CommInfo.mRecvInfo1123.filemsg = "2012/5/7 20:36:59 流程: Flow_test 模块: [Flow_main] JOB: [Flow_rootnode] 开始运行\r\n" +
                "2012/5/7 20:36:59 流程: Flow_test 模块: [Flow_main] JOB: [Flow_beginjob] 开始运行\r\n" +
                "2012/5/7 20:36:59 流程: Flow_test 模块: [Flow_main] JOB: [Flow_main_ParallelNode0] 开始运行\r\n" +
                "2012/5/7 20:37:20 流程: Flow_test 模块: [Flow_main] JOB: [Flow_rootnode] 运行成功 启动时间为: 2012/5/7 20:36:59 结束时间为: 2012/5/7 20:37:20\r\n" +
                "2012/5/7 20:37:20 流程: Flow_test 模块: [Flow_main] JOB: [Flow_beginjob] 运行成功 启动时间为: 2012/5/7 20:36:59 结束时间为: 2012/5/7 20:37:20\r\n" +
                "2012/5/7 20:37:20 流程: Flow_test 模块: [Flow_main] JOB: [Flow_main_JobNode0] 开始运行\r\n" +
                "2012/5/7 20:37:20 流程: Flow_test 模块: [Flow_main] JOB: [Flow_main_ParallelNode0] 运行成功 启动时间为: 2012/5/7 20:36:59 结束时间为: 2012/5/7 20:37:20\r\n" +
                "2012/5/7 20:37:41 流程: Flow_test 模块: [Flow_main] JOB: [Flow_main_JobNode0] 运行成功 启动时间为: 2012/5/7 20:37:20 结束时间为: 2012/5/7 20:37:41\r\n" +
                "2012/5/7 20:37:41 流程: Flow_test 模块: [Flow_main] JOB: [Flow_main_JobNode1] 开始运行\r\n" +
                "2012/5/7 20:38:02 流程: Flow_test 模块: [Flow_main] JOB: [Flow_main_JobNode1] 运行成功 启动时间为: 2012/5/7 20:37:41 结束时间为: 2012/5/7 20:38:02\r\n" +
                "2012/5/7 20:38:02 流程: Flow_test 模块: [Flow_main] JOB: [Flow_test_Modul0] 开始运行\r\n" +
                "2012/5/7 20:38:02 流程: Flow_test 模块: [Flow_main] JOB: [Flow_test_Modul1] 开始运行";
        }
    }
    public class LocalDeal1122 : ILocalDeal
    {
        /// <summary>
        /// 作业日志：按模拟模型中作业的运行情况写出，行格式与模拟运行的日志相同
        /// </summary>
        public void run()
        {
            // An unknown flow and an unknown job both give the not-found reply naming the job.
            CData_Flow flow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(CommInfo.mSendInfo1122.appname, CommInfo.mSendInfo1122.flowname);
            CData_Job job = flow == null ? null : flow.GetJobByName(CommInfo.mSendInfo1122.jobname);
            if (job == null)
            {
                CommInfo.mRecvInfo1122.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1122.retmsg = "未找到作业" + CommInfo.mSendInfo1122.jobname;
                return;
            }
            string head = " 流程: " + job.FlowName + " 模块: [" + job.ModulName + "] JOB: [" + job.Name + "] ";
            string log = "作业尚未运行";
            // A waiting job yields a fixed not-run text. A started job gives a line with its start
            // time, and once it is neither waiting nor running, a second line with its end time,
            // state and RunMsg; a job failed by a timer draw, for example, shows jrsERR.
            if (job.RunState != EJobRunState.jrsINIT)
            {
                log = job.StartTime.ToString() + head + "开始运行";
                if (job.RunState != EJobRunState.jrsRUNNING)
                {
                    log += "\r\n" + job.EndTime.ToString() + head + "运行结束 状态: " + job.RunState.ToString() + " " + job.RunMsg;
                }
            }
            CommInfo.mRecvInfo1122.XYM = ERetCode.success;
            CommInfo.mRecvInfo1122.filemsg = log;
        }
    }

    #endregion

    #region  用户权限交易

    public class LocalDeal8030 : ILocalDeal
    {
        public void run()
        {
            //当前占时写死
            CommInfo.mRecvInfo8030.ctlconf = LocalIOControl.ReadCtlConf();
            // The reply carries the control file text as ReadCtlConf returns it, a generated id,
            // the advanced license flag, full channel rights and a fixed user list holding one
            // admin group and one admin user.
            CommInfo.mRecvInfo8030.uniqueid = GenUniqueID();
            CommInfo.mRecvInfo8030.license.IsAdvance = ECtlBool.True;
            //本地登录的用户即下面的admin（admin_pri=Y），与服务端登录时admin一样拥有全部通道权限
            CommInfo.mRecvInfo8030.privilege.loadChannelPrivilege("YYY");
            CommInfo.mRecvInfo8030.XYM = ERetCode.success;
            CommInfo.mRecvInfo8030.retmsg = "交易成功";
            CommInfo.mRecvInfo8030.userinfo = "<groupuser>\r\n" +
                                                  "                                                  <groups>\r\n" +
                                                    "                                                    <group>\r\n" +
                                                      "                                                      <groupname>admin</groupname>\r\n" +
                                                      "                                                      <desc>超级用户组</desc>\r\n" +
                                                      "                                                      <apps_pri>\r\n" +
                                                      "                                                      </apps_pri>\r\n" +
                                                    "                                                    </group>\r\n" +
                                                  "                                                  </groups>\r\n" +
                                                  "                                                  <users>\r\n" +
                                                    "                                                    <user>\r\n" +
                                                      "                                                      <username>admin</username>\r\n" +
                                                      "                                                      <userxm>超级用户</userxm>\r\n" +
                                                      "                                                      <admin_pri>Y</admin_pri>\r\n" +
                                                      "                                                      <groupnames>\r\n" +
                                                        "                                                        <groupname>admin</groupname>\r\n" +
                                                      "                                                      </groupnames>\r\n" +
                                                    "                                                    </user>\r\n" +
                                                  "                                                  </users>\r\n" +
                                                "                                                </groupuser>";
        }
        
        //用户ID
        private string GenUniqueID()
        {
            // Today's date rendered with a custom pattern, followed by a random number below 99999
            // left-padded with zeros to ten characters, so 123 becomes 0000000123; a new Random is
            // created per call.
            Random mRandom = new Random();
            return DateTime.Today.ToString("yyyyMMddhh24mmss") + mRandom.Next(99999).ToString().PadLeft(10, '0');
        }
    }
    #endregion
}

#endregion
