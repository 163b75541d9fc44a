/*
 * Lists the shared icons as one enum. No member is given an explicit value, so members take
 * consecutive int values from 0 in declaration order. The comment lines only group members and add
 * no gaps. The last member, endvalue, therefore equals the number of members before it, 189, and
 * can serve as an exclusive upper bound when looping over the icons. Adding, removing or moving
 * any member shifts the value of every later member.
 */
namespace CIRResources
{
    public enum ECommonICON
    {
        /// <summary>
        /// BMMonitor is 0, which is the default value of any ECommonICON field or array slot that
        /// was never set.
        /// </summary>
        BMMonitor,
        BMAdmin,
        BMDesigner,
        BMAboutLogo,
        MainBackground,
        CanvasBackground,

        //Resource
        BMResourceNodeCIR,
        BMResourceNodeApp,
        BMResourceNodeFlow,
        BMResourceNodeTimer,
        BMResourceNodeSubFlow,
        BMResourceNodeFlowCheckOut,
        BMResourceNodeTimerCheckOut,
        BMResourceNodeSubFlowCheckOut,
        BMResourceNodeFlowVariable,
        BMResourceNodeModule,
        /// <summary>
        /// BMFolderClosed is 16 and BMFolderClosed1 is 18, so they are separate values; the opened
        /// pair are 17 and 19.
        /// </summary>
        BMFolderClosed,
        BMFolderOpened,
        BMFolderClosed1,
        BMFolderOpened1,
        /// <summary>
        /// Refresh is 20 and BMResourceRefresh is 22, so the two are distinct values, not aliases.
        /// </summary>
        Refresh,

        BMResourceProperty,
        BMResourceRefresh,
        BMResourceExpand,
        BMResourceCollapse,
        BMResourceSearch,
        
        //模块流程设计
        BMLastModul,
        BMMainModule,
        BMShowDesc,
        BMShowLineage,
        BMRelationPictureForm,
        BMRelationTreeForm,
        BMRelationCurrItem,
        BMRelationNextActive,
        BMRelationErroItem,
        BMSave,
        BMSaveAll,
        BMNewModul,
        BMNewFlow,
        BMDeleteFlow,
        BMDeleteModul,
        BMCompileFlow,
        BMPublishFlow,
        BMArchive,
        BMFlowCheckIn,
        BMFlowCheckOut,
        //TextEdit
        BMTextEditorCut,
        BMTextEditorCopy,
        BMTextEditorPlast,
        BMTextEditorRepeal,
        BMTextEditorRedo,
        BMTextEditorAllSelect,
        BMTextEditorDelete,
        BMTextEditorSearchAndReplace,

        BMProperty,
        BMTreeProperty,
        BMCompile,
        BMSearch,

        ToSmall,
        ToBig,

        BMTip24,
        BMAllProperty,
        BMModulCode,
        BMModulJobRelation,
        BMModulDesigner,
        BMNodeBox,
        BMResourceTree,
        BMSearchFromFile,
        BMModulCodeErrorList,
        BMModulCodeSearchResultList,
        BMModulCodeCompileOutput,

        //MainForm
        BMDockSplit,
        BMDockFloat,
        BMDockRely,
        BMDockTabbedRely,
        BMDockAutoHide,
        BMDockHide,
        BMShowDockFormListDialog,

        MsgError,
        MsgWarnning,
        MsgMessage,
        MsgMsgClear,
        MsgAutoNewLine,

        CodeSplite,
        CodeUnSpite,
        DragBottom,
        DragTop,
        //监控
        BMMdiFirstPage,
        BMMdiGoBack,
        BMMdiGoForward,
        BMMdiAutoMonitor,
        BMMdiRefreshMonitor,
        BMMdiShowTotalPanel,
        BMPagerLastPage,
        BMPagerNextPage,
        BMPagerPrevPage,
        BMPagerFirstPage,
        BMPagerRefresh,

        AutoMoni,
        MoniRefresh,
        HideTotalPanel,
        MaximizedClose,
        MaximizedMinimize,
        MaximizedRestore,

        /// <summary>
        /// BMNewMoniWin is 104, and the 41 members through BMJobStickyPriority run up to 144.
        /// </summary>
        BMNewMoniWin,
        BMAppMonitor,
        BMFlowMonitor,
        BMModuleMonitor,
        BMMoniTitleMonitor,
        BMRelationMonitor,
        BMJobMonitor,
        BMClose,
        BMCloseAll,
        BMSysQuit,
        BMFlowStart,
        BMFlowStop,
        BMFlowPause,
        BMFlowUnPause,
        BMFlowReload,
        BMFlowReset,
        BMFlowParallel,
        BMTreeFlowRunning,
        BMTreeFlowPause,
        BMTreeFlowEnd,
        BMTreeTimerRunning,
        BMTreeTimerPause,
        BMTreeTimerEnd,
        BMTreeSubFlowRunning,
        BMTreeSubFlowPause,
        BMTreeSubFlowEnd,
        BMJobAutoRun,
        BMJobLock,
        BMJobLockCancel,
        BMJobEnable,
        BMJobDisable,
        BMJobBreakPointAdd,
        BMJobBreakPointRemove,
        BMJobPeriodEnable,
        BMJobPeriodDisable,
        BMJobSkip,
        BMJobReRun,
        BMJobBreak,
        BMJobAnalyse,
        BMJobLineage,
        BMJobStickyPriority,
        
        BMAppAttribute,
        BMFlowAttribute,
        BMFlowVariable,
        BMModulAttribute,
        BMJobAttribute,
        BMJobLog,
        BMDispatchingLog,
        BMHistory,
        BMFilter,

        BMUserList,
        BMRelogin,
        BMLoginout,
        BMSysLoginin,
        //工具栏设定菜单
        BMToolBar,
        BMStatusBar,
        BMWindowsList,
        BMToolSetting,
        //MDI菜单
        BMMdiCascade,
        BMMdiVertical,
        BMMdiHorizontal,
        //帮助菜单
        BMHelpIndex,
        BMUseHelp,
        BMHelpGuide,
        BMSysAbout,

        BMNewItem,
        BMDelelteItem,
        BMEditItem,
        BMSaveItem,
        BMCancelItem,
        BMServerStart,
        BMServerStop,

        BMOutput,
        BMInput,
        BMReset,


        /// <summary>
        /// WindowsListSelected is 179 and WindowsListNotSelected is 180.
        /// </summary>
        WindowsListSelected,
        WindowsListNotSelected,

        /// <summary>
        /// 不存在的资源
        /// </summary>
        NULLICON
        ,
        /// <summary>
        /// NULLICON is 181 and is not the last member: NewMessage follows at 182 and the list runs
        /// on to Mail at 188. The commas on their own lines do not affect any value.
        /// </summary>
        NewMessage
        ,
        chevron_small_expand
        ,
        chevron_small
        ,
        BMQuestion
        ,
        magnifier
        ,
        BMHome
        ,
        Mail
        ,
        /// <summary>
        /// endvalue is 189, one past Mail. Casting 189 or any larger int to ECommonICON still
        /// compiles and runs, giving a value with no name that Enum.IsDefined reports as undefined.
        /// </summary>
        endvalue
    }
}
