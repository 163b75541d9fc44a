/*
 * Groups job attributes into help topics through one static switch, and defines two serializable
 * event argument types that carry job changes to handlers. ConvertTo keeps no state, so it needs
 * no instance and can be called in any order. EventJobFieldValueChangeArgs pairs a changed
 * attribute with its old and new values. EventRelationChangedArgs describes a change to a job
 * node's place in a tree: a flag, an insert way, and source and target nodes. The three types
 * share no state.
 */
using System;
using FensaNia;

namespace ZalteVex
{
    /// <summary>
    /// Maps a job attribute to the help topic shown for it. Related attributes share a topic, for
    /// example all four result value attributes map to RETURN_INFO.
    /// </summary>
    public class EJobHelpCodeConvert
    {
        /// <summary>
        /// Pure lookup: the same attribute always yields the same topic. Each group returns
        /// directly, so no case can run on into another group. Example: cyclebreak sits in the
        /// cycle group and returns CYCLE, and exppara returns PROGNAME_PARA_EXPPARA.
        /// </summary>
        public static CIRHelpCode.JobAttr ConvertTo(EJobAttribute nodeAttribute)
        {
            switch (nodeAttribute)
            {
                case EJobAttribute.name:
                case EJobAttribute.jobdesc:
                    {
                        return CIRHelpCode.JobAttr.NAME_JOBDESC;
                    }
                case EJobAttribute.progname:
                case EJobAttribute.para:
                case EJobAttribute.exppara:
                    {
                        return CIRHelpCode.JobAttr.PROGNAME_PARA_EXPPARA;
                    }
                case EJobAttribute.agentid:
                case EJobAttribute.hostuser:
                    {
                        return CIRHelpCode.JobAttr.AGENTID_HOSTUSER;
                    }
                case EJobAttribute.lean:
                    {
                        return CIRHelpCode.JobAttr.LEAN;
                    }
                case EJobAttribute.ostr:
                    {
                        return CIRHelpCode.JobAttr.OSTR;
                    }
                case EJobAttribute.datetype:
                case EJobAttribute.period:
                    {
                        return CIRHelpCode.JobAttr.PERIOD_DATETYPE;
                    }
                case EJobAttribute.errdelay:
                case EJobAttribute.ignoreerr:
                case EJobAttribute.maxnum:
                    {
                        return CIRHelpCode.JobAttr.MAXNUM_IGNOREERR_ERRDELAY;
                    }
                case EJobAttribute.monititle:
                    {
                        return CIRHelpCode.JobAttr.MONITITLE;
                    }
                case EJobAttribute.successv:
                case EJobAttribute.warnningv:
                case EJobAttribute.errorv:
                case EJobAttribute.failedv:
                    {
                        return CIRHelpCode.JobAttr.RETURN_INFO;
                    }
                case EJobAttribute.prevshell:
                case EJobAttribute.nextshell:
                    {
                        return CIRHelpCode.JobAttr.ADDION_SHELL;
                    }
                case EJobAttribute.cycle:
                case EJobAttribute.cyclecount:
                case EJobAttribute.cycleinterval:
                case EJobAttribute.cyclebreak:
                    {
                        return CIRHelpCode.JobAttr.CYCLE;
                    }
                case EJobAttribute.condition:
                    {
                        return CIRHelpCode.JobAttr.CONDITION;
                    }
                case EJobAttribute.priority:
                    {
                        return CIRHelpCode.JobAttr.PRIORITY;
                    }
                case EJobAttribute.timingplan:
                    {
                        return CIRHelpCode.JobAttr.TIMINGPLAN;
                    }
                case EJobAttribute.virresource:
                    {
                        return CIRHelpCode.JobAttr.VIRRESOURCE;
                    }
                // Attributes with no topic of their own map to UNKNOWN. A new EJobAttribute value
                // lands here until a case is added for it.
                default:
                    {
                        return CIRHelpCode.JobAttr.UNKNOWN;
                    }
            }
        }
    }
    /// <summary>
    /// Marked Serializable, so an instance can be serialized with its attribute id and both values.
    /// The objects held in NewValue and OldValue must then be serializable too.
    /// </summary>
    [Serializable]
	public class EventJobFieldValueChangeArgs :EventArgs
	{
		/// <summary>
		/// Values are stored as object, so handlers must cast them to the type that fits
		/// JobFieldID. Value types arrive boxed.
		/// </summary>
		private object newvalue;
		private object oldvalue;
		private EJobAttribute mJobFieldID;
		#region 属性类
        /// <summary>
        /// The setter stores the id without checking it. A handler can pass it to ConvertTo to find
        /// the matching help topic.
        /// </summary>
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
    [Serializable]
	public class EventRelationChangedArgs :EventArgs
	{
        /// <summary>
        /// The job node whose relation changed. FromPos and ToPos use the same node type.
        /// </summary>
        public CTreeListNode<CData_Job> ChangeJobTreeNode { get; set; }
        public ERelationChangeFlag RelationChangeFlag { get; set; }
        public EJobInsertWay JobInsertWay { get; set; }
        public CTreeListNode<CData_Job> FromPos { get; set; }
        public CTreeListNode<CData_Job> ToPos { get; set; }
	}
}
