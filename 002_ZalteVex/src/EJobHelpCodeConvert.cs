using System;
using FensaNia;

namespace ZalteVex
{
    /// <summary>
    /// Maps a job attribute to the help topic shown for it. Related attributes share a topic, for
    /// example all four result value attributes map to jaSet.
    /// </summary>
    public class EJobHelpCodeConvert
    {
        public static SOLROLINHelpCode.JobAttr ConvertTo(EJobAttribute nodeAttribute)
        {
            switch (nodeAttribute)
            {
                case EJobAttribute.name:
                case EJobAttribute.jobdesc:
                    {
                        return SOLROLINHelpCode.JobAttr.jaName;
                    }
                case EJobAttribute.progname:
                case EJobAttribute.para:
                case EJobAttribute.exppara:
                    {
                        return SOLROLINHelpCode.JobAttr.jaProgName;
                    }
                case EJobAttribute.agentid:
                case EJobAttribute.hostuser:
                    {
                        return SOLROLINHelpCode.JobAttr.jaAgentID;
                    }
                case EJobAttribute.lean:
                    {
                        return SOLROLINHelpCode.JobAttr.jaLean;
                    }
                case EJobAttribute.ostr:
                    {
                        return SOLROLINHelpCode.JobAttr.jaOption;
                    }
                case EJobAttribute.datetype:
                case EJobAttribute.period:
                    {
                        return SOLROLINHelpCode.JobAttr.jaPeriod;
                    }
                // Error handling and the run count limit share the error delay topic.
                case EJobAttribute.errdelay:
                case EJobAttribute.ignoreerr:
                case EJobAttribute.maxnum:
                    {
                        return SOLROLINHelpCode.JobAttr.jaErrDelay;
                    }
                case EJobAttribute.monititle:
                    {
                        return SOLROLINHelpCode.JobAttr.jaMoniTitle;
                    }
                case EJobAttribute.successv:
                case EJobAttribute.warnningv:
                case EJobAttribute.errorv:
                case EJobAttribute.failedv:
                    {
                        return SOLROLINHelpCode.JobAttr.jaSet;
                    }
                case EJobAttribute.prevshell:
                case EJobAttribute.nextshell:
                    {
                        return SOLROLINHelpCode.JobAttr.jaAttachShell;
                    }
                case EJobAttribute.cycle:
                case EJobAttribute.cyclecount:
                case EJobAttribute.cycleinterval:
                case EJobAttribute.cyclebreak:
                    {
                        return SOLROLINHelpCode.JobAttr.jaCycle;
                    }
                case EJobAttribute.condition:
                    {
                        return SOLROLINHelpCode.JobAttr.jaCondition;
                    }
                case EJobAttribute.priority:
                    {
                        return SOLROLINHelpCode.JobAttr.jaPriority;
                    }
                case EJobAttribute.timingplan:
                    {
                        return SOLROLINHelpCode.JobAttr.jaTimingPlan;
                    }
                case EJobAttribute.virresource:
                    {
                        return SOLROLINHelpCode.JobAttr.jaVirResource;
                    }
                // Attributes with no topic of their own map to jaNULL. A new EJobAttribute value
                // lands here until a case is added for it.
                default:
                    {
                        return SOLROLINHelpCode.JobAttr.jaNULL;
                    }
            }
        }
    }
    /// <summary>
    /// Event data for a job attribute change. The old and new values are untyped, so handlers cast
    /// them according to JobFieldID.
    /// </summary>
    [Serializable]
	public class EventJobFieldValueChangeArgs :EventArgs
	{
		private object newvalue;
		private object oldvalue;
		private EJobAttribute mJobFieldID;
		#region 属性类
        public EJobAttribute JobFieldID 
		{
			get {return mJobFieldID;}
			set {
				mJobFieldID = value;
            }
		}
		public  object NewValue
		{
			get
			{
				return newvalue;
			}
			set
			{
				newvalue = value;
			}
		}
		public  object OldValue
		{
			get
			{
				return oldvalue;
			}
			set
			{
				oldvalue=value;
			}
		}
		#endregion
	}
    /// <summary>
    /// Event data for moving or inserting a job in the tree: the node affected, the kind of change,
    /// how it was inserted, and the source and target positions.
    /// </summary>
    [Serializable]
	public class EventRelationChangedArgs :EventArgs
	{
        public CTreeListNode<CData_Job> ChangeJobTreeNode { get; set; }
        public ERelationChangeFlag RelationChangeFlag { get; set; }
        public EJobInsertWay JobInsertWay { get; set; }
        public CTreeListNode<CData_Job> FromPos { get; set; }
        public CTreeListNode<CData_Job> ToPos { get; set; }
	}
}
