/*
 * Root object of the data model: it creates and owns the containers for control nodes, job types,
 * applications, compile errors, search results, groups, users and SMS users, and hands the shared
 * containers to the compiler and parser objects. Path lookups walk application → flow → module →
 * job, opening a closed container before searching it. The flat GetAllCData methods and the
 * name-only lookups read the lists as they are. Jobs are cached in a list built at construction
 * and rebuilt only on request.
 */
namespace ZalteVex
{
    using FensaNia;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    [Serializable]
    public class ZalteVex
    {
        private CDataContainer_CtlNode mDataContainer_CtlNode;
        private CDataContainer_JobType mDataContainer_JobType;
        private CDataContainer_App mDataContainer_App;
        private CDataContainer_CompileErrInfo mCDataContainer_CompileErrInfo;
        private CDataContainer_SearchResult mCDataContainer_SearchResult;
        private CDataContainer_Group mCDataContainer_Group;
        private CDataContainer_User mCDataContainer_User;
        private CDataContainer_SMSUser mCDataContainer_SMSUser;
        private CData_CompileInfo mCompileInfo;
        private string mCIRName;
        private CIRCompile mCIRCompile;
        private CIRParCTLConfig mCIRParCTLConfig;
        private CIRParFlowFile mCIRParFlowFile;
        private CIRParGroupUser mCIRParGroupUser;
        private CIRParSMSUser mCIRParSMSUser;
        private List<CData_Job> all_job_list = new List<CData_Job>();
        private bool is_all_job_loaded;

        public ZalteVex()
        {
            // Order matters: the job-type container is registered with SDataContainerJobType right
            // after it is made, and the compiler and parsers come last because they take
            // containers built above.
            this.mDataContainer_CtlNode = new CDataContainer_CtlNode(this);
            this.mDataContainer_JobType = new CDataContainer_JobType(this);
            SDataContainerJobType.SetCDataContainer(this.mDataContainer_JobType);
            this.mDataContainer_App = new CDataContainer_App(this);
            this.mCDataContainer_CompileErrInfo = new CDataContainer_CompileErrInfo();
            this.mCompileInfo = new CData_CompileInfo();
            this.mCDataContainer_SearchResult = new CDataContainer_SearchResult();
            this.mCDataContainer_Group = new CDataContainer_Group(this);
            this.mCDataContainer_User = new CDataContainer_User(this);
            this.mCDataContainer_SMSUser = new CDataContainer_SMSUser(this);
            this.mCIRCompile = new CIRCompile(this.mCDataContainer_CompileErrInfo, this.mCompileInfo, this.mDataContainer_JobType,  this.mDataContainer_CtlNode);
            this.mCIRParCTLConfig = new CIRParCTLConfig(this.mDataContainer_CtlNode, this.mDataContainer_JobType, this.mDataContainer_App);
            this.mCIRParFlowFile = new CIRParFlowFile();
            this.mCIRParGroupUser = new CIRParGroupUser(this.mCDataContainer_Group, this.mCDataContainer_User);
            this.mCIRParSMSUser = new CIRParSMSUser(this.mCDataContainer_SMSUser);
            this.mCIRName = "BRABELIX解决方案资源";

            // A snapshot of all jobs taken at construction; later changes are not seen until
            // GetAllCData_Job(true).
            this.LoadAllJob();
        }

        #region DataContainer
        public CDataContainer_CtlNode DataContainer_CtlNode
        {
            get { return this.mDataContainer_CtlNode; }
        }
        public CDataContainer_JobType DataContainer_JobType
        {
            get { return this.mDataContainer_JobType; }
        }

        public CDataContainer_CompileErrInfo DataContainer_CompileErrInfo
        {
            get { return this.mCDataContainer_CompileErrInfo; }
        }

        public CData_CompileInfo MCompileInfo
        {
            get { return this.mCompileInfo; }
        }

        public CDataContainer_SearchResult DataContainer_SearchResult
        {
            get { return this.mCDataContainer_SearchResult; }
        }

        public CDataContainer_App DataContainer_App
        {
            get { return this.mDataContainer_App; }
        }

        public CDataContainer_Group CDataContainer_Group
        {
            get { return mCDataContainer_Group; }
        }
        public CDataContainer_User CDataContainer_User
        {
            get { return mCDataContainer_User; }
        }

        public CDataContainer_SMSUser CDataContainer_SMSUser
        {
            get { return mCDataContainer_SMSUser; }
        }

        #endregion

        #region GetDataObject方法
        public CData_JobType GetDataObject_JobType(string name)
        {
            if (this.mDataContainer_JobType.OptionState == EOptionState.ostClose)
            {
                this.mDataContainer_JobType.Open();
            }

            return this.mDataContainer_JobType.GetByName(name);
        }

        public CData_CtlNode GetDataObject_SvrNode()
        {
            // Looks up the control node with ID 2 without opening the container first.
            return this.mDataContainer_CtlNode.GetByID(2);
        }

        public CData_CtlNode GetDataObject_CtlNode(string name)
        {
            if (this.mDataContainer_CtlNode.OptionState == EOptionState.ostClose)
            {
                this.mDataContainer_CtlNode.Open();
            }

            return this.mDataContainer_CtlNode.GetByName(name);
        }

        public CData_App GetDataObject_App(string name)
        {
            if (this.mDataContainer_App.OptionState == EOptionState.ostClose)
            {
                this.mDataContainer_App.Open();
            }

            return this.mDataContainer_App.GetByName(name);
        }

        /// <summary>
        /// Returns null if the application or the flow is missing; each container is opened first
        /// if it is closed.
        /// </summary>
        public CData_Flow GetDataObject_Flow(string appname, string flowname)
        {
            CData_App app = this.GetDataObject_App(appname);

            if (app == null)
            {
                return null;
            }

            if (app.DataContainer_Flow.OptionState == EOptionState.ostClose)
            {
                app.DataContainer_Flow.Open();
            }

            return app.DataContainer_Flow.GetByName(flowname);
        }

        public CData_Flow GetDataObject_Flow(string flowname)
        {
            // Searches every application without opening flow containers and returns the first
            // flow with that name in application order. A name used in two applications therefore
            // resolves to the first one.
            return this.GetAllCData_Flow().FirstOrDefault(c => c.FlowName == flowname);
        }
        public CData_Modul GetDataObject_Modul(string appname, string flowname, string modulname)
        {
            CData_Flow flow = this.GetDataObject_Flow(appname, flowname);
            if (flow == null)
            {
                return null;
            }

            if (flow.DataContainer_Modul.OptionState == EOptionState.ostClose)
            {
                flow.DataContainer_Modul.Open();
            }

            return flow.DataContainer_Modul.GetByName(modulname);
        }

        public CData_Job GetDataObject_Job(string flowname, string jobname)
        {
            // Uses the same first-match rule, then finds the job by name across that flow's
            // modules.
            CData_Flow flow = this.GetAllCData_Flow().FirstOrDefault(c => c.FlowName == flowname);
            if (flow == null)
            {
                return null;
            }
            return flow.GetJobByName(jobname);
        }

        public CData_Job GetDataObject_Job(string appname, string flowname, string modulname, string jobname)
        {
            CData_Modul modul = this.GetDataObject_Modul(appname, flowname, modulname);
            if (modul == null)
            {
                return null;
            }
            return modul.DataContainer_Job.GetByName(jobname);
        }
        #endregion

        #region GetAllCData方法

        public List<CData_App> GetAllCData_App()
        {
            return this.DataContainer_App.List;
        }

        public List<CData_Flow> GetAllCData_Flow()
        {
            // Builds a new list on each call from each application's flow list as it stands,
            // without calling Open.
            List<CData_Flow> list = new List<CData_Flow>();
            this.DataContainer_App.List.ForEach(a =>
            {
                list.AddRange(a.DataContainer_Flow.List);
            });

            return list;
        }

        public List<CData_Modul> GetAllCData_Modul()
        {
            List<CData_Modul> list = new List<CData_Modul>();
            this.DataContainer_App.List.ForEach(a =>
            {
                a.DataContainer_Flow.List.ForEach(f =>
                {
                   list.AddRange(f.DataContainer_Modul.List);
                });
                
            });

            return list;
        }

        public List<CData_Job> GetAllCData_Job()
        {
            // Returns the cached list instance itself, which a later refresh clears and refills.
            return this.all_job_list;
        }
        public List<CData_Job> GetAllCData_Job(bool isrefresh)
        { 
            if(isrefresh)
            {
                LoadAllJob();
            }

            return this.all_job_list;
        }

        private void LoadAllJob()
        {
            // Clears and refills the same list instance in application, flow, module order, so
            // references handed out earlier see the new contents.
            this.all_job_list.Clear();
            this.DataContainer_App.List.ForEach(a =>
            {
                a.DataContainer_Flow.List.ForEach(f =>
                {
                    f.DataContainer_Modul.List.ForEach(m =>
                    {
                        this.all_job_list.AddRange(m.DataContainer_Job.AllNodes());
                    });
                });
            });
        }
        #endregion

        public string CIRName
        {
            get { return this.mCIRName; }
        }

        public CIRCompile CIRCompile
        {
            get { return this.mCIRCompile; }
        }

        public CIRParCTLConfig ParCTLConfig
        {
            get { return this.mCIRParCTLConfig; }
        }

        public CIRParFlowFile ParFlowFile
        {
            get { return this.mCIRParFlowFile; }
        }

        public CIRParGroupUser ParGroupUser
        {
            get { return this.mCIRParGroupUser; }
        }

        public CIRParSMSUser ParSMSUser
        {
            get { return this.mCIRParSMSUser; }
            set { mCIRParSMSUser = value; }
        }

        public bool IsAllFlowCompiledForMonitor
        {
            get 
            {
                // Once true, the result stays latched and is never recomputed; while false, each
                // read rescans all flows. With no flows at all it is true.
                if(this.mIsAllFlowCompiledForMonitor)
                {
                    return true;
                }

                this.mIsAllFlowCompiledForMonitor = !GetAllCData_Flow().Exists(c => { return c.IsCompiledForModulsXmlCode == false; });
                return this.mIsAllFlowCompiledForMonitor;
            }
        }

        private bool mIsAllFlowCompiledForMonitor;

        public void InitBaseData()
        {
            // Resets the name to the constructor's value, then opens the control-node and job-type
            // containers unconditionally, unlike the GetDataObject methods, which open them only
            // when closed.
            this.mCIRName = "BRABELIX解决方案资源";
            this.mDataContainer_CtlNode.Open();
            this.mDataContainer_JobType.Open();
        }
    }
}
