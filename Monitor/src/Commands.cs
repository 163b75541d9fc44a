/*
 * Holds one shared instance of each command the monitor client uses in its main menu, toolbar and
 * shortcut keys. Public static fields let bindings and other commands reach the same object
 * instead of constructing their own. The field initialisers run once, before the class is first
 * used. As a result, state a command sets in its constructor, such as the graph monitor's begin
 * and end texts, exists once for the whole process. Commands also call one another through these
 * fields, as the tree-driven opener does.
 */
namespace Monitor
{
    /// <summary>
    /// 集中管理程序中使用到的Command
    /// </summary> 
    public static class Commands
    {
        #region 主菜单命令
        /// <summary>
        /// Opens a monitor for the resource tree's selected node by running CMDNewAppMoni,
        /// CMDNewFlowMoni, CMDNewModulMoni or CMDNewJobMoni according to the node's type. Those
        /// fields are declared after this one. That does no harm, because the lookup happens when
        /// the command runs, after every initialiser here has finished.
        /// </summary>
        public static NewMoniFromTreeCommand CMDNewMoniFromTree = new NewMoniFromTreeCommand();
        /// <summary>
        /// Opens the app overview only once Global.ZalteVex reports IsAllFlowCompiledForMonitor;
        /// before that it shows a wait message and opens nothing.
        /// </summary>
        public static NewAppMoniCommand CMDNewAppMoni = new NewAppMoniCommand();
        /// <summary>
        /// The flow, modul and job openers take their scope from the command parameter first and
        /// the current selection second. They then set the window's app, flow, modul or TCC filters
        /// from the narrowest scope they find.
        /// </summary>
        public static NewFlowMoniCommand CMDNewFlowMoni = new NewFlowMoniCommand();
        /// <summary>
        /// The graph opener resolves a flow, modul or job to one modul. If a window already shows
        /// that modul, it focuses that window instead of adding a duplicate; a modul whose owner is
        /// not compiled yet gets a wait message.
        /// </summary>
        public static NewGraphMoniCommand CMDNewGraphMoni = new NewGraphMoniCommand();
        public static NewModulMoniCommand CMDNewModulMoni = new NewModulMoniCommand();
        /// <summary>
        /// The title-monitor opener ignores its parameter and reads only the selected flow, app or
        /// ZalteVex.
        /// </summary>
        public static NewMoniTitleMoniCommand CMDNewMoniTitleMoni = new NewMoniTitleMoniCommand();
        public static NewJobMoniCommand CMDNewJobMoni = new NewJobMoniCommand();

        /// <summary>
        /// Both switch commands repeat their privilege check inside RunWithReport. The Designer's
        /// CanExecute uses the same check, while the Admin one also enables the command for a local
        /// login; running it then still stops at the privilege alert.
        /// </summary>
        public static MonitorToDesignerCommand CMDMonitorToDesigner = new MonitorToDesignerCommand();
        public static MonitorToAdminCommand CMDMonitorToAdmin = new MonitorToAdminCommand();

        /// <summary>
        /// The MDI window commands come from Monitor.Control and are written with that full
        /// namespace, as are most of the commands further down.
        /// </summary>
        public static Monitor.Control.MdiCloseCurrentCommand CMDMdiCloseCurrent = new Monitor.Control.MdiCloseCurrentCommand();
        public static Monitor.Control.MdiCloseAllCommand CMDMdiCloseAll = new Monitor.Control.MdiCloseAllCommand();
        public static Monitor.Control.MdiHorizontalCommand CMDMdiHorizontal = new Monitor.Control.MdiHorizontalCommand();
        public static Monitor.Control.MdiVerticalCommand CMDMdiVertical = new Monitor.Control.MdiVerticalCommand();
        public static Monitor.Control.MdiCascadeCommand CMDMdiCascade = new Monitor.Control.MdiCascadeCommand();

        public static GraphMoniLastModulCommand CMDGraphMoniLastModul = new GraphMoniLastModulCommand();
        public static GraphMoniMainModulCommand CMDGraphMoniMainModul = new GraphMoniMainModulCommand();
        public static GraphMoniNextModulCommand CMDGraphMoniNextModul = new GraphMoniNextModulCommand();
        #endregion

        #region 工具栏快捷
        public static ShowMonitorTotalCommand CMDShowMonitorTotal = new ShowMonitorTotalCommand();
        public static ShowModulCodeCommand CMDShowModulCode = new ShowModulCodeCommand();
        public static ShowJobAttributeCommand CMDShowJobAttribute = new ShowJobAttributeCommand();

        public static RelationAndTreeToSelectedCommand CMDRelationAndTreeToSelected = new RelationAndTreeToSelectedCommand();
        public static RelationAndTreeToNextActiveCommand CMDRelationAndTreeToNextActive = new RelationAndTreeToNextActiveCommand();
        public static RelationAndTreeToErroItemCommand CMDRelationAndTreeToErroItem = new RelationAndTreeToErroItemCommand();

        public static ModulToResourceTreeCommand CMDModulToResourceTree = new ModulToResourceTreeCommand();
        #endregion

        #region 快捷键命令
        /// <summary>
        /// Field names and types do not always agree: CMDShowTCCAttribute holds a
        /// ShowFlowAttributeCommand, and CMDShowAppAttribute holds a type named ShowAppAttribute.
        /// Search by both names when tracing a binding.
        /// </summary>
        public static Monitor.Control.ShowFlowAttributeCommand CMDShowTCCAttribute = new Monitor.Control.ShowFlowAttributeCommand();
        public static Monitor.Control.ShowAppVariableCommand CMDShowAppVariable = new Monitor.Control.ShowAppVariableCommand();
        public static Monitor.Control.ShowTccVariableCommand CMDShowTccVariable = new Monitor.Control.ShowTccVariableCommand();
        public static Monitor.Control.ShowModulAttributeCommand CMDShowModulAttribute = new Monitor.Control.ShowModulAttributeCommand();
        public static ShowAppAttribute CMDShowAppAttribute = new ShowAppAttribute();

        public static ShowJobLogCommand CMDShowJobLog = new ShowJobLogCommand();
        public static ShowDispatchingLogCommand CMDShowDispatchingLog = new ShowDispatchingLogCommand();
        public static ApplyAdvancedCommand CMDApplyAdvanced = new ApplyAdvancedCommand();
        /// <summary>
        /// CMDGlobalMoni drops the Show prefix of its type; its command is enabled only while
        /// CIRGlobal.License.IsAdvance is ECtlBool.True.
        /// </summary>
        public static ShowGlobalMoniCommand CMDGlobalMoni = new ShowGlobalMoniCommand();   
        public static ShowCtlNodeMoniCommand CMDShowCtlNodeMoni = new ShowCtlNodeMoniCommand();     
        public static ShowTimeWindowCommand CMDShowTimeWindow = new ShowTimeWindowCommand();
        public static ShowScheduleDistributeCommand CMDShowScheduleDistribute = new ShowScheduleDistributeCommand();
        public static ShowJobSequenceCommand CMDShowJobSequence = new ShowJobSequenceCommand();
        public static ShowPerformanceCommand CMDShowPerformance = new ShowPerformanceCommand();
        public static ShowJobExceptionCommand CMDShowJobException = new ShowJobExceptionCommand();
        public static ShowTopCostCommand CMDShowTopCost = new ShowTopCostCommand();
        public static ShowDayReportCommand CMDShowDayReport = new ShowDayReportCommand();
        public static ShowMailAndSMSCommand CMDShowMailAndSMS = new ShowMailAndSMSCommand();
        public static ShowMessageCommand CMDShowMessage = new ShowMessageCommand();
        public static ShowMessagePopupCommand CMDShowMessagePopup = new ShowMessagePopupCommand();
        public static ShowJobHistoryCommand CMDShowJobHistory = new ShowJobHistoryCommand();
        public static ShowDisableAndLockJobCommand CMDShowDisableAndLockJob = new ShowDisableAndLockJobCommand();
        public static ShowOperateLogCommand CMDShowOperateLog = new ShowOperateLogCommand();
        /// <summary>
        /// These two fields are named Open… while their types are named Show….
        /// </summary>
        public static ShowMessageSubscribeCommand CMDOpenMessageSubscribe = new ShowMessageSubscribeCommand();
        public static ShowTimeWindowSetCommand CMDOpenTimeWindowSet = new ShowTimeWindowSetCommand();
        public static Monitor.Control.ShowFlowCustomCommand CMDShowFlowCustom = new Monitor.Control.ShowFlowCustomCommand(); 

        public static Monitor.Control.FlowPauseCommand CMDFlowPause = new Monitor.Control.FlowPauseCommand();
        public static Monitor.Control.FlowReloadCommand CMDFlowReload = new Monitor.Control.FlowReloadCommand();
        public static Monitor.Control.FlowResetCommand CMDFlowReset = new Monitor.Control.FlowResetCommand();
        public static Monitor.Control.FlowUnPauseCommand CMDFlowUnPause = new Monitor.Control.FlowUnPauseCommand();
        public static Monitor.Control.FlowStartCommand CMDFlowStart = new Monitor.Control.FlowStartCommand();
        public static Monitor.Control.FlowStopCommand CMDFlowStop = new Monitor.Control.FlowStopCommand();
        public static Monitor.Control.FlowParallelCommand CMDFlowParallel = new Monitor.Control.FlowParallelCommand();
        public static Monitor.Control.FlowAllReloadCommand CMDFlowAllReload = new Monitor.Control.FlowAllReloadCommand(); 
        public static Monitor.Control.JobAnalyseCommand CMDJobAnalyse = new Monitor.Control.JobAnalyseCommand();
        /// <summary>
        /// JobLineageCommand and JobEventRelation are referenced without the Monitor.Control
        /// prefix, and JobEventRelation has no Command suffix.
        /// </summary>
        public static JobLineageCommand CMDJobLineage = new JobLineageCommand();
        public static JobEventRelation CMDJobEventRelation = new JobEventRelation();
        public static Monitor.Control.JobBreakCommand CMDJobBreak = new Monitor.Control.JobBreakCommand();
        public static Monitor.Control.JobBreakCycleCommand CMDJobBreakCycle = new Monitor.Control.JobBreakCycleCommand();
        public static Monitor.Control.JobBreakPointAddCommand CMDJobBreakPointAdd = new Monitor.Control.JobBreakPointAddCommand();
        public static Monitor.Control.JobBreakPointRemoveCommand CMDJobBreakPointRemove = new Monitor.Control.JobBreakPointRemoveCommand();
        public static Monitor.Control.JobDisableOnceCommand CMDJobDisableOnce = new Monitor.Control.JobDisableOnceCommand();
        public static Monitor.Control.JobDisableCommand CMDJobDisable = new Monitor.Control.JobDisableCommand();
        public static Monitor.Control.JobEnableCommand CMDJobEnable = new Monitor.Control.JobEnableCommand();
        public static Monitor.Control.JobPeriodDisableCommand CMDJobPeriodDisable = new Monitor.Control.JobPeriodDisableCommand();
        public static Monitor.Control.JobPeriodEnableCommand CMDJobPeriodEnable = new Monitor.Control.JobPeriodEnableCommand();
        public static Monitor.Control.JobLockCancelCommand CMDJobLockCancel = new Monitor.Control.JobLockCancelCommand();
        public static Monitor.Control.JobLockCommand CMDJobLock = new Monitor.Control.JobLockCommand();      
        public static Monitor.Control.JobReRunCommand CMDJobReRun = new Monitor.Control.JobReRunCommand();
        public static Monitor.Control.JobReRunForLeanCommand CMDJobReRunForLean = new Monitor.Control.JobReRunForLeanCommand(); 
        public static Monitor.Control.JobSkipCommand CMDJobSkip = new Monitor.Control.JobSkipCommand(); 
        /// <summary>
        /// CMDPriorityTop and CMDPriorityModify leave out the Job part of their type names, and
        /// CMDDoneJobToGraphMoni holds JobToGraphMoniForDoneJobCommand.
        /// </summary>
        public static Monitor.Control.JobPriorityTopCommand CMDPriorityTop = new Monitor.Control.JobPriorityTopCommand();
        public static Monitor.Control.JobPriorityModifyCommand CMDPriorityModify = new Monitor.Control.JobPriorityModifyCommand(); 
        public static Monitor.Control.JobToGraphMoniCommand CMDJobToGraphMoni = new Monitor.Control.JobToGraphMoniCommand();
        public static Monitor.Control.JobToGraphMoniForDoneJobCommand CMDDoneJobToGraphMoni = new Monitor.Control.JobToGraphMoniForDoneJobCommand();
       
        public static Monitor.Control.ResourceTreeRefreshCommand CMDResourceTreeRefresh = new Monitor.Control.ResourceTreeRefreshCommand();
        public static Monitor.Control.ResourceTreeExpandAllCommand CMDResourceTreeExpandAll = new Monitor.Control.ResourceTreeExpandAllCommand();
        public static Monitor.Control.ResourceTreeCollapseAllCommand CMDResourceTreeCollapseAll = new Monitor.Control.ResourceTreeCollapseAllCommand();
        public static Monitor.Control.ResourceTreeTextSearchCommand CMDResourceTreeTextSearch = new Monitor.Control.ResourceTreeTextSearchCommand();
        public static Monitor.Control.ShowResourceQueryCommand CMDShowResourceQuery = new Monitor.Control.ShowResourceQueryCommand();
        public static Monitor.Control.SystemReLoginCommand CMDSystemReLogin = new Monitor.Control.SystemReLoginCommand();
        public static Monitor.Control.SystemLoginoffCommand CMDSystemLoginoff = new Monitor.Control.SystemLoginoffCommand();
        public static Monitor.Control.SystemCloseCommand CMDSystemClose = new Monitor.Control.SystemCloseCommand();
        public static Monitor.Control.SystemFullscreenCommand CMDSystemFullscreen = new Monitor.Control.SystemFullscreenCommand();
        public static Monitor.Control.SystemFullscreenExitCommand CMDSystemFullscreenExit = new Monitor.Control.SystemFullscreenExitCommand();

        public static Monitor.Control.ShowModuleToolBarCommand CMDShowModuleToolBar = new Monitor.Control.ShowModuleToolBarCommand();
        public static Monitor.Control.ShowModuleStatusBarCommand CMDShowModuleStatusBar = new Monitor.Control.ShowModuleStatusBarCommand();
        public static Monitor.Control.ShowModuleFlowResourceCommand CMDShowModuleFlowResource = new Monitor.Control.ShowModuleFlowResourceCommand();
        public static Monitor.Control.ShowModuleWindowsListCommand CMDShowModuleWindowsList = new Monitor.Control.ShowModuleWindowsListCommand(); 

        public static Monitor.Control.ShowToolSettingCommand CMDShowToolSetting = new Monitor.Control.ShowToolSettingCommand();

        /// <summary>
        /// Unlike the other fields, these four help and about fields keep the Command suffix in
        /// their names, for example CMDShowHelpIndexCommand.
        /// </summary>
        public static Monitor.Control.ShowHelpIndexCommand CMDShowHelpIndexCommand = new Monitor.Control.ShowHelpIndexCommand(); 
        public static Monitor.Control.ShowUseHelpCommand CMDShowUseHelpCommand = new Monitor.Control.ShowUseHelpCommand(); 
        public static Monitor.Control.ShowHelpGuideCommand CMDShowHelpGuideCommand = new Monitor.Control.ShowHelpGuideCommand();
        public static Monitor.Control.ShowSysAboutCommand CMDShowSysAboutCommand = new Monitor.Control.ShowSysAboutCommand();
        /// <summary>
        /// These two account commands are referenced without the Monitor.Control prefix.
        /// </summary>
        public static ShowAlterPasswordCommand CMDShowAlterPassword = new ShowAlterPasswordCommand();
        public static ShowRegisterCommand CMDShowRegister = new ShowRegisterCommand();
        #endregion
    }
}
