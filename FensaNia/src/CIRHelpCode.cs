/*
 * Groups help-topic codes into nested enums by area: general messages, system topics, job node
 * types and job attributes. Each member's Description attribute holds that topic's question or
 * title text. Its explicit number is the code it stands for, so casts and stored values depend on
 * the numbers, not on member order.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace FensaNia
{
    public static class CIRHelpCode
    {
        /// <summary>
        /// 注册界面的帮助：怎么获取更新License
        /// </summary>
        public const Message LicenceCode = Message.M_UMSG_MSGID_Remind_Licence;

        /// <summary>
        /// Message codes lie mostly between 5001 and 5201, with two members at 108 and 482. Because
        /// the numbers are spaced out, a new member must be given an unused value explicitly; one
        /// added after the last member without a value would get 483.
        /// </summary>
        public enum Message
        {
            [Description("子流程被多个流程应用，可能会带来一定应用缺陷")]		M_UMSG_MSGID_Warnning_SubFlowMuxIncl		= 5001,
			[Description("什么是流程触发设计，怎么设计流程的触发？")]		    M_UMSG_MSGID_Warnning_FlowNoTrigePlan	    = 5002,
			[Description("怎么引用子流程，以及了解更多子流程、主流程、定时器的区别？")]	M_UMSG_MSGID_Remind_SubFlowNoIncl			= 5003,
			[Description("主流程、定时器为什么需要激活，怎么激活？")]		    M_UMSG_MSGID_Remind_TCCNoStart			    = 5004,
			[Description("什么是流程的编译，为什么要编译,怎么编译？")]           M_UMSG_MSGID_Remind_FlowInfoChanged			= 5005,
			[Description("什么是流程的重载，为什么要重载，怎么重载？")]		    M_UMSG_MSGID_Remind_FlowCompiled			= 5006,
			[Description("作业日志为什么会产生乱码？")]		                    M_UMSG_MSGID_Remind_JobLogUnicode			= 5007,
			[Description("采用admin用户登录Desginer/Monitor的弊端，创建个人的BRABELIX用户账号有什么好处，怎么创建？")]M_UMSG_MSGID_Remind_TaskUserDefine=5101,
			[Description("怎么实现短信邮件实时监控功能？")]						M_UMSG_MSGID_Remind_SmsFuncApp				= 5105,
			[Description("了解Monitor有哪些高级功能，以及相应价值")]			M_UMSG_MSGID_Remind_UseAdvance				= 5106,
			[Description("怎么获取更新License？")]								M_UMSG_MSGID_Remind_Licence					= 5201,
			[Description("服务高可靠备机异常")]									M_UMSG_MSGID_Excp_MSNETERR					= 108,
			[Description("主备自动接管提醒")]                                  M_UMSG_MSGID_Remind_MSAutoChang             = 482,

        }
        /// <summary>
        /// Because this nested enum is named System, the name System inside CIRHelpCode resolves to
        /// the enum. Code in this class that needs the System namespace must therefore write
        /// global::System.
        /// </summary>
        public enum System
        {
            /// <summary>
            /// System topic codes are not contiguous, running from 2601 to 4802, so each member
            /// must keep its explicit value.
            /// </summary>
            [Description("关于服务节点如何启停？")] SVRNODE_NOT_START = 2601,
            [Description("主流程、子流程、定时器，模块的区别与用途？")] TCC_TYPE_DESC = 3200,
            [Description("流程/定时器总体说明")] TCC_ATTR_DESC = 3301,
            [Description("关于变量使用的更多说明？")] TCC_PRIVATE_VARV = 3341,
            [Description("关于作业类型与各个属性有效性问题以及对照表？")] PLUGIN_ATTR_SETTINGS = 3509,
            [Description("关于服务端无法连接如何解决？")] SVRNODE_NOT_CONN = 4101,
            [Description("客户端登录分为本地模式和服务器模式。\n了解桌面客户端两种登录模式的区别？")] LOCAL_DIFF_SERVER = 4102,
            [Description("了解如何授权，以及不同授权版本的区别？")] LICENSE_NOTIFY = 4104,
            [Description("关于流程三种启动模式的区别？")] TCC_RUN_MODE = 4420,
            [Description("关于消息订阅以及相关参数如何设置？")] MESSAGE_SUBSCRIBE = 4423,
            [Description("关于短信邮件的应用，以及如何开发相应发送接口程序？")] MESSAGE_SETTINGS = 4801,
            [Description("如何开发插件以及自定义作业类型？")] PLUGIN_SETTINGS = 4802,

        }

        /// <summary>
        /// Job node types, where each Description is the node type's help title; 3390 is the
        /// overview entry for all node types.
        /// </summary>
        public enum JobType
	    {
            [Description("各种作业（组）节点类型说明")]JoType_Desc = 3390,
                [Description("串并节点")] SERIAL_PARALLEL = 3395,
                [Description("shell脚本")] SH = 3410,
                [Description("系统命令")] EXE = 3411,
                [Description("python脚本")] PYTHON = 3412,
                [Description("java类")] JAVACLASS = 3415,
                [Description("jar包")] JAVAJAR = 3416,
                [Description("oracle存储过程")] ORAPROC = 3425,
                [Description("db2存储过程")] DB2PROC = 3426,
                [Description("netezza数据库")] NETEZZA = 3427,
                [Description("datastage")] DSJOB = 3440,
                [Description("kettle转换")] KTRJOB = 3441,
                [Description("kettle作业")] KJBJOB = 3442,
                [Description("include节点")] INCLUDE = 3450,
                [Description("流程节点")] FLOW = 3451,
                [Description("流程监控")] MONITCC = 3452,
                [Description("接收事件")] RECVEVENT = 3453,
                [Description("发送事件")] SENDEVENT = 3454,
                [Description("自定义消息")] SELFMSG = 3455,
                [Description("ftpget命令")] FTPGET = 3456,
                [Description("ftpput命令")] FTPPUT = 3457,
                [Description("修改变量")] MODIVARV = 3458,
                [Description("文件到达")] FILEWATCH = 3459,
                [Description("空节点")] NULLJOB = 3460,
                /// <summary>
                /// BEGIN and END both equal 3461, so they compare equal. A value of 3461 cannot
                /// tell which one was meant, and formatting it yields only one of the two names.
                /// </summary>
                [Description("开始、结束节点")] BEGIN = 3461,
                [Description("开始、结束节点")] END = 3461,

	    }

        /// <summary>
        /// Job attribute codes run from 3501 (the overview) and then 3510 to 3524; UNKNOWN at -1 is
        /// the only member outside that range.
        /// </summary>
        public enum JobAttr
        {
            [Description("作业属性总体说明")]JobAttr_Desc		            = 3501,
			[Description("节点名称，描述")]NAME_JOBDESC			            = 3510,
			[Description("程序路径，参数")]PROGNAME_PARA_EXPPARA			= 3511,
			[Description("执行代理，主机")]AGENTID_HOSTUSER				    = 3512,
			[Description("依赖")]LEAN                                  		= 3513,
			[Description("互斥")]OSTR								    	= 3514,
			[Description("日期计划")]PERIOD_DATETYPE							= 3515,
			[Description("容错策略")]MAXNUM_IGNOREERR_ERRDELAY					= 3516,
			[Description("标签")]MONITITLE	    							= 3517,
			[Description("返回信息")]RETURN_INFO	    						= 3518,
			[Description("循环")]CYCLE										= 3519,
			[Description("自定义条件")]CONDITION									= 3520,
			[Description("优先级")]PRIORITY										= 3521,
			[Description("时间计划")]TIMINGPLAN									= 3522,
			[Description("虚拟资源")]VIRRESOURCE	    						= 3523,
			[Description("前后置脚本")]ADDION_SHELL				    			= 3524,
			[Description("未知")]UNKNOWN										= -1,
        }
    }
}
