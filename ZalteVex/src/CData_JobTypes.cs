/*
 * Describes a job type: its name, shortcut, driver modes, plugin names, default parameters, result
 * values and icons. It also answers whether a job attribute is enabled for the type in a flow or
 * timer context. CData_JobAttrEnable parses comma-separated preset text into a DataTable when it
 * is constructed. Each CData_JobType owns one such table, so CheckAttrEnable and SetAttrEnable
 * read and change only that instance's rows, keyed by the current TypeName. Setting TypeName,
 * TreePicName or RelaPicName recomputes the tree and relation icon sources. The string setters
 * trim values and silently drop over-long ones, while Description and TypeName roll back and show
 * a message when ValidateProperty throws.
 */
using System;
using System.ComponentModel;
using FensaNia;
using FensaNia.Validation;

namespace ZalteVex
{
    /// <summary>
    /// 作业属性的允许性 
    /// </summary>
    public class CData_JobAttrEnable
    {
        //模拟一个数据表(类似数据结构) 由预设数据导入
        private System.Data.DataTable table = new System.Data.DataTable();

        /// <summary>
        /// Template rows that resetEnable formats with a job type name in place of {0}: flow_custom
        /// gives the flow row and timer_custom the timer row for a type not yet in the table. Their
        /// cells are assigned by position, so they must keep the header's column order.
        /// </summary>
        private static string flow_custom = "flow,custom,{0},√,√,√,√,√,√,√,√,√,√,,√,√,,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√";
        private static string timer_custom = "timer,custom,{0},√,√,√,√,√,,√,√,√,√,,,,√,,√,√,√,√,√,√,,,,√,√,√,√,√,√,√,√";

        /// <summary>
        /// 预设数据
        /// </summary>
        private static string preset_data = "tcctype,jobgtype,jobtype,name,progname,para,exppara,jobdesc,autorun,prevshell,nextshell,monititle,agentid,hostuser,datetype,period,timingplan,lean,ostr,errdelay,ignoreerr,maxnum,issplit,splitcount,cyclecount,cycleinterval,cyclebreak,errorv,successv,failedv,warnningv,condition,timeout,priority,virresource\r\n" +
                                          "tcctype,jobgtype,jobtype,name,progname,para,exppara,jobdesc,autorun,prevshell,nextshell,monititle,agentid,hostuser,datetype,period,timingplan,lean,ostr,errdelay,ignoreerr,maxnum,issplit,splitcount,cyclecount,cycleinterval,cyclebreak,errorv,successv,failedv,warnningv,condition,timeout,priority,virresource\r\n" +
                                          "flow,custom,{0},√,√,√,√,√,√,√,√,√,√,,√,√,,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√\r\n" +
                                          "flow,system,flow,√,√,√,,√,,,,√,,,√,√,,√,√,,√,,,,,,,,,,,√,,,\r\n" +
                                          "flow,system,parallel,√,,√,√,√,,,,√,√,√,√,√,,,,√,√,√,,,,,,√,√,√,√,√,,√,√\r\n" +
                                          "flow,system,serial,√,,√,√,√,,,,√,√,√,√,√,,,,√,√,√,,,,,,√,√,√,√,√,,√,√\r\n" +
                                          "flow,system,include,√,,√,√,√,,,,√,√,√,√,√,,,,√,√,√,,,√,√,√,√,√,√,√,√,,√,√\r\n" +
                                          "flow,system,monitcc,√,,√,,√,,,,√,,,,,,,,,,,,,,,,,,,,√,,,\r\n" +
                                          "flow,system,recvevent,√,,√,,√,,,,√,,,√,√,,√,√,,,,,,,,,,,,,√,,,\r\n" +
                                          "flow,system,sendevent,√,,√,,√,,,,√,,,√,√,,√,√,,,,,,,,,,,,,√,,,\r\n" +
                                          "flow,system,selfmsg,√,,√,,√,,,,√,,,√,√,,√,√,,,,,,,,,,,,,√,,,\r\n" +
                                          "flow,system,ftpget,√,,√,,√,,,,√,√,,√,√,,√,√,√,√,√,,,,,,,,,,√,,√,√\r\n" +
                                          "flow,system,ftpput,√,,√,,√,,,,√,√,,√,√,,√,√,√,√,√,,,,,,,,,,√,,√,√\r\n" +
                                          "flow,system,scp,√,,√,,√,,,,√,√,,√,√,,√,√,√,√,√,,,,,,,,,,√,,√,√\r\n" +
                                          "flow,system,modivarv,√,,√,,√,,,,√,,,√,√,,√,√,,,,,,,,,,,,,√,,,\r\n" +
                                          "flow,system,filewatch,√,,√,,√,,,,√,√,,√,√,,√,√,,,,,,,,,,,,,√,,,\r\n" +
                                          "flow,system,donejob,√,,√,,√,,,,√,,,,,,,,,,,,,,,,,,,,,,,\r\n" +
                                          "flow,system,nulljob,√,,,,√,√,,,√,,,√,√,,√,√,,,,,,,,,,,,,√,,,\r\n" +
                                          "flow,system,begin&end,√,,,,√,,,,√,,,,,,,,,,,,,,,,,,,,,,,\r\n" +
                                          "flow,system,begin,√,,,,√,,,,√,,,,,,,,,,,,,,,,,,,,,,,\r\n" +
                                          "flow,system,end,√,,,,√,,,,√,,,,,,,,,,,,,,,,,,,,,,,\r\n" +
                                          "flow,system,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,\r\n" +
                                          "flow,custom,sh,√,√,√,,√,√,√,√,√,√,√,√,√,,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√\r\n" +
                                          "flow,custom,exe,√,√,√,,√,√,√,√,√,√,√,√,√,,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√\r\n" +
                                          "flow,custom,python,√,√,√,,√,√,√,√,√,√,√,√,√,,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√\r\n" +
                                          "flow,custom,javaclass,√,√,√,√,√,√,√,√,√,√,,√,√,,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√\r\n" +
                                          "flow,custom,javajar,√,√,√,√,√,√,√,√,√,√,,√,√,,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√\r\n" +
                                          "flow,custom,oraproc,√,√,√,√,√,√,√,√,√,√,,√,√,,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√\r\n" +
                                          "flow,custom,db2proc,√,√,√,√,√,√,√,√,√,√,,√,√,,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√\r\n" +
                                          "flow,custom,netezza,√,√,√,√,√,√,√,√,√,√,,√,√,,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√\r\n" +
                                          "flow,custom,dsjob,√,√,√,√,√,√,√,√,√,√,,√,√,,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√\r\n" +
                                          "flow,custom,ktrjob,√,√,√,√,√,√,√,√,√,√,,√,√,,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√\r\n" +
                                          "flow,custom,kjbjob,√,√,√,√,√,√,√,√,√,√,,√,√,,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√,√\r\n" +
                                          "flow,custom,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,\r\n" +
                                          "timer,custom,{0},√,√,√,√,√,,√,√,√,√,,,,√,,√,√,√,√,√,√,,,,√,√,√,√,√,√,√,√\r\n" +
                                          "timer,system,flow,√,√,√,,√,,,,√,,,,,√,,√,,√,,,,,,,,,,,√,,,\r\n" +
                                          "timer,system,parallel,√,,√,√,√,,,,√,√,√,,,√,,,√,√,√,,,,,,√,√,√,√,√,,√,√\r\n" +
                                          "timer,system,serial,√,,√,√,√,,,,√,√,√,,,√,,,√,√,√,,,,,,√,√,√,√,√,,√,√\r\n" +
                                          "timer,system,include,√,,√,√,√,,,,√,√,√,,,√,,,√,√,√,,,,,,√,√,√,√,√,,√,√\r\n" +
                                          "timer,system,monitcc,√,,√,,√,,,,√,,,,,√,,,,,,,,,,,,,,,√,,,\r\n" +
                                          "timer,system,recvevent,√,,√,,√,,,,√,,,,,√,,√,,,,,,,,,,,,,√,,,\r\n" +
                                          "timer,system,sendevent,√,,√,,√,,,,√,,,,,√,,√,,,,,,,,,,,,,√,,,\r\n" +
                                          "timer,system,selfmsg,√,,√,,√,,,,√,,,,,√,,√,,,,,,,,,,,,,√,,,\r\n" +
                                          "timer,system,ftpget,√,,√,,√,,,,√,√,,,,√,,√,√,√,√,,,,,,,,,,√,,√,√\r\n" +
                                          "timer,system,ftpput,√,,√,,√,,,,√,√,,,,√,,√,√,√,√,,,,,,,,,,√,,√,√\r\n" +
                                          "timer,system,scp,√,,√,,√,,,,√,√,,,,√,,√,√,√,√,,,,,,,,,,√,,√,√\r\n" +
                                          "timer,system,modivarv,√,,√,,√,,,,√,,,,,√,,√,,,,,,,,,,,,,√,,,\r\n" +
                                          "timer,system,filewatch,√,,√,,√,,,,√,√,,,,√,,√,,,,,,,,,,,,,√,,,\r\n" +
                                          "timer,system,donejob,√,,√,,√,,,,√,,,,,,,,,,,,,,,,,,,,,,,\r\n" +
                                          "timer,system,nulljob,√,,,,√,√,,,√,,,,,√,,√,,,,,,,,,,,,,√,,,\r\n" +
                                          "timer,system,begin&end,√,,,,√,,,,√,,,,,,,,,,,,,,,,,,,,,,,\r\n" +
                                          "timer,system,begin,√,,,,√,,,,√,,,,,,,,,,,,,,,,,,,,,,,\r\n" +
                                          "timer,system,end,√,,,,√,,,,√,,,,,,,,,,,,,,,,,,,,,,,\r\n" +
                                          "timer,system,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,\r\n" +
                                          "timer,custom,sh,√,√,√,,√,,√,√,√,√,√,,,√,,√,√,√,√,√,√,,,,√,√,√,√,√,√,√,√\r\n" +
                                          "timer,custom,exe,√,√,√,,√,,√,√,√,√,√,,,√,,√,√,√,√,√,√,,,,√,√,√,√,√,√,√,√\r\n" +
                                          "timer,custom,python,√,√,√,,√,,√,√,√,√,√,,,√,,√,√,√,√,√,√,,,,√,√,√,√,√,√,√,√\r\n" +
                                          "timer,custom,javaclass,√,√,√,√,√,,√,√,√,√,,,,√,,√,√,√,√,√,√,,,,√,√,√,√,√,√,√,√\r\n" +
                                          "timer,custom,javajar,√,√,√,√,√,,√,√,√,√,,,,√,,√,√,√,√,√,√,,,,√,√,√,√,√,√,√,√\r\n" +
                                          "timer,custom,oraproc,√,√,√,√,√,,√,√,√,√,,,,√,,√,√,√,√,√,√,,,,√,√,√,√,√,√,√,√\r\n" +
                                          "timer,custom,db2proc,√,√,√,√,√,,√,√,√,√,,,,√,,√,√,√,√,√,√,,,,√,√,√,√,√,√,√,√\r\n" +
                                          "timer,custom,netezza,√,√,√,√,√,,√,√,√,√,,,,√,,√,√,√,√,√,√,,,,√,√,√,√,√,√,√,√\r\n" +
                                          "timer,custom,dsjob,√,√,√,√,√,,√,√,√,√,,,,√,,√,√,√,√,√,√,,,,√,√,√,√,√,√,√,√\r\n" +
                                          "timer,custom,ktrjob,√,√,√,√,√,,√,√,√,√,,,,√,,√,√,√,√,√,√,,,,√,√,√,√,√,√,√,√\r\n" +
                                          "timer,custom,kjbjob,√,√,√,√,√,,√,√,√,√,,,,√,,√,√,√,√,√,√,,,,√,√,√,√,√,√,√,√\r\n" +
                                          "timer,custom,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,\r\n";

       
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public CData_JobAttrEnable()
        {
            // Builds the lookup table once per instance. The first preset line supplies the column
            // names, and each later line becomes a row. Columns 0 and 2 (tcctype and jobtype) are
            // the keys searched by checkEnable and resetEnable. Every other cell holds "√" when
            // the attribute is enabled for that pair, or nothing when it is not.
            System.Data.DataColumn column;
            string[] arrRows = preset_data.Split(new string[]{"\r\n"},StringSplitOptions.None);
            // Column names are kept as written and are all lowercase. checkEnable lowercases them
            // before comparing, and resetEnable compares them with attr as given.
            foreach(string colName in arrRows[0].Split(new char[] { ',' }))
            {
                column = new System.Data.DataColumn();
                column.ColumnName = colName;
                table.Columns.Add(column);
            }
            // Starts at 1 so the line used for column names is not added again as a row.
            for(int i=1; i<arrRows.Length;i++)
            {
                createRow(arrRows[i]);
            }
        }
        /// <summary>
        /// Appends one row parsed from a comma-separated line. The constructor and resetEnable both
        /// use it, so template and preset lines must follow the header's column order.
        /// </summary>
        private void createRow(string strRow)
        {
            System.Data.DataRow row = table.NewRow();
            // Split keeps empty entries, so an empty field between two commas stays in its own
            // column and reads as disabled. Example: "flow,system,parallel,√,,√" puts "√" in name,
            // "" in progname and "√" in para.
            string[] arrV = strRow.Split(new char[] { ',' });
            // A line with fewer fields than columns leaves the remaining cells DBNull, which
            // checkEnable also reads as disabled. A line with more fields than columns makes the
            // row indexer throw.
            for(int i=0;i<arrV.Length;i++)
            {
                row[i] = arrV[i];
            }
            table.Rows.Add(row);
        }

        /// <summary>
        /// 是否允许起作用
        /// </summary>
        /// <param name="tcc">任务类型</param>
        /// <param name="type">作业类型</param>
        /// <param name="attr">属性</param>
        public bool checkEnable(string tcc,string type,string attr)
        {
            // The inputs are lowered, and the stored cells are trimmed and lowered, so the match
            // ignores case.
            tcc = tcc.ToLower();
            // A null argument throws on ToLower. Example: checkEnable("FLOW", "Parallel",
            // "AgentID") lowers its arguments to flow, parallel and agentid, finds the agentid
            // column and matches the flow/system/parallel row. It returns true because that row's
            // agentid cell holds "√". The same call with "progname" returns false because that
            // cell is empty.
            type = type.ToLower();
            attr = attr.ToLower();
            // Scans the columns for attr, then the rows for the tcc and type pair, and returns on
            // the first matching row. Rows are matched only on their tcctype and jobtype cells, so
            // jobgtype plays no part.
            for (int cn = 0; cn < table.Columns.Count; cn++ )
            {
                System.Data.DataColumn col = table.Columns[cn];
                if(col.ColumnName.ToLower() == attr)
                {
                    for(int rn=0; rn<table.Rows.Count;rn++)
                    {
                        // ToString turns a DBNull cell into an empty string, so a row with a
                        // missing key cell never matches a non-empty argument.
                        string srow_tcc = table.Rows[rn][0].ToString().Trim().ToLower();
                        string srow_type = table.Rows[rn][2].ToString().Trim().ToLower();
                        if(srow_tcc == tcc && srow_type == type)
                        {
                            // Any non-empty cell text means enabled; an empty or DBNull cell means
                            // disabled.
                            return string.IsNullOrEmpty(table.Rows[rn][col].ToString()) ? false : true;
                        }    
                    }
                }
            }
            // Reached when no column is named attr or no row has this tcc and type, so unknown
            // attributes and job types count as disabled.
            return false;
        }

        /// <summary>
        /// Sets one attribute for a job type in both its flow and timer rows, first adding those
        /// two rows from the custom templates when the type is missing. Unlike checkEnable, type
        /// and attr are compared case-sensitively. attr must therefore already be lowercase to
        /// match a column.
        /// </summary>
        public void resetEnable(string type, string attr,bool enable)
        {
            bool typeexsits = false;
            for(int rn=0; rn<table.Rows.Count;rn++)
            {
                // Equals on the cell object is an ordinal, case-sensitive string comparison
                // without trimming, so "SH" does not find the "sh" rows and gets new rows of its
                // own.
                if(table.Rows[rn][2].Equals(type))
                {
                    typeexsits = true;
                    break;
                }
            }
            if(!typeexsits)
            {
                // The new rows take every flag from the custom templates before the requested
                // attribute is overwritten below. Example: resetEnable("mytype", "timeout", false)
                // adds timer,custom,mytype,... and flow,custom,mytype,... and then clears the
                // timeout cell in both. After that, checkEnable("flow", "mytype", "timeout")
                // returns false.
                createRow(string.Format(timer_custom,type));
                createRow(string.Format(flow_custom, type));
            }
            for (int cn = 0; cn < table.Columns.Count; cn++)
            {
                System.Data.DataColumn col = table.Columns[cn];
                if (col.ColumnName.ToLower() == attr)
                {
                    for (int rn = 0; rn < table.Rows.Count; rn++)
                    {
                        // Every row with this jobtype is changed whatever its tcctype, so one call
                        // updates the flow and timer rows together. Neither can be set alone
                        // through this method.
                        if(table.Rows[rn][2].ToString().Trim() == type)
                        {
                            // "√" marks enabled and the empty string marks disabled, the same
                            // encoding the preset data uses.
                            table.Rows[rn][col] = enable ? "√" : "";
                        }
                    }
                }
            }
        }

    }


    /// <summary>
    /// 定义了一个作业的对象类型
    /// </summary>
    public class CData_JobType
    {
        /// <summary>
        /// Each job type parses its own copy of the preset table, so SetAttrEnable changes only
        /// this instance's answers from CheckAttrEnable.
        /// </summary>
        private CData_JobAttrEnable JobAttrCheck = new CData_JobAttrEnable();
        /// <summary>
        /// Stays -1 until a number is assigned through TypeID.
        /// </summary>
        private int mTypeID = -1;
        private string mTypeName;
        private string mDescription;
        private string mJX;
        private JobTypeDriverMode mRunDriverMode = JobTypeDriverMode.C;
        private string mPlugName;
        private JobTypeDriverMode mStopDriverMode = JobTypeDriverMode.C;
        private string mStopPlugin;
        private string mDefaultPara;
        private string mDefaultExpPara;
        private string mSuccessV;
        private string mErrorV;
        private string mFailedV;
        private string mWarnningV;
        private int mDefaultvirres;
        private string mRelaPicName;
        private ICONAttr mTreeICON = new ICONAttr();
        private ICONAttr mJobNodeICON = new ICONAttr();
        private ICONAttr mJobRelationICON = new ICONAttr();
        private string mTreePicName;
        private string mCenterType;

        private CDataContainer_JobType mParent;
        private bool mIsSysType;
        /// <summary>
        /// tcc is passed by its enum name and lowered by checkEnable. Only members whose names
        /// lowercase to a tcctype in the table ("flow" or "timer" in the preset) can return true. A
        /// null TypeName throws inside checkEnable.
        /// </summary>
        public bool CheckAttrEnable(ETCCType tcc,string attrName)
        {
            return JobAttrCheck.checkEnable(tcc.ToString(), TypeName, attrName);
        }
        public void SetAttrEnable(string attrName,bool enable)
        {
            // attrName must be lowercase to reach a column. Rows added here stay under the current
            // name if TypeName changes later.
            JobAttrCheck.resetEnable(TypeName, attrName, enable);
        }

        #region 获取图标方式

        /// <summary>
        /// Tree icon image, recomputed by the TreePicName setter and also settable directly through
        /// TreeICONSource.
        /// </summary>
        System.Windows.Media.ImageSource _IS;
        public System.Windows.Media.ImageSource TreeICONSource
        {
            get
            {
                return _IS;
            }
            set
            {
                _IS = value;
            }
        }
        /// <summary>
        /// Picks the tree image. An exact, case-sensitive match of mTypeName against the built-in
        /// names returns that name's built-in image, and TreePicName is then ignored. Any other
        /// name uses the image registered under TreePicName, or under "default" when TreePicName is
        /// null or empty.
        /// </summary>
        private System.Windows.Controls.Image GetTreeImageDefault()
        {
            if (mTypeName == "flow")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.Flow);
            }
            else if (mTypeName == "nulljob")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.NullJob);
            }
            else if (mTypeName == "begin")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.Begin);
            }
            else if (mTypeName == "end")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.End);
            }
            else if (mTypeName == "include")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.Include);
            }
            else if (mTypeName == "selfmsg")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.SelfMsg);
            }
            else if (mTypeName == "filewatch")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.FileWatch);
            }
            else if (mTypeName == "donejob")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.DoneJob);
            }
            else if (mTypeName == "modivarv")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.ModiVarV);
            }
            else if (mTypeName == "sendevent")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.SendEvent);
            }
            else if (mTypeName == "recvevent")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.RecvEvent);
            }
            else if (mTypeName == "ftpget")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.FTPGet);
            }
            else if (mTypeName == "ftpput")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.FTPPut);
            }
            else if (mTypeName == "monitcc")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.MoniTCC);
            }
            else if (mTypeName == "ftmsget")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.FTMSGet);
            }
            else if (mTypeName == "ftmsput")
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageDefault(CIRResources.EJobNodeImageType.FTMSPut);
            }
            else if (!string.IsNullOrEmpty(this.TreePicName))
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageUserDefine(this.TreePicName);
            }
            else
            {
                return CIRResources.SImageManager.ImageManager.GetJobTreeImageUserDefine("default");
            }
        }

        /// <summary>
        /// Same selection as GetTreeImageDefault but for relation images, falling back to
        /// RelaPicName and then to "default".
        /// </summary>
        private System.Windows.Controls.Image GetRelationDefault()
        {
            if (mTypeName == "flow")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.Flow);
            }
            else if (mTypeName == "nulljob")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.NullJob);
            }
            else if (mTypeName == "begin")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.Begin);
            }
            else if (mTypeName == "end")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.End);
            }
            else if (mTypeName == "include")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.Include);
            }
            else if (mTypeName == "selfmsg")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.SelfMsg);
            }
            else if (mTypeName == "filewatch")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.FileWatch);
            }
            else if (mTypeName == "donejob")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.DoneJob);
            }
            else if (mTypeName == "modivarv")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.ModiVarV);
            }
            else if (mTypeName == "sendevent")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.SendEvent);
            }
            else if (mTypeName == "recvevent")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.RecvEvent);
            }
            else if (mTypeName == "ftpget")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.FTPGet);
            }
            else if (mTypeName == "ftpput")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.FTPPut);
            }
            else if (mTypeName == "monitcc")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.MoniTCC);
            }
            else if (mTypeName == "ftmsget")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.FTMSGet);
            }
            else if (mTypeName == "ftmsput")
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageDefault(CIRResources.EJobNodeImageType.FTMSPut);
            }
            else if (!string.IsNullOrEmpty(this.RelaPicName))
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageUserDefine(this.RelaPicName);
            }
            else
            {
                return CIRResources.SImageManager.ImageManager.GetJobRelationImageUserDefine("default");
            }
        }
        /// <summary>
        /// Relation icon image, recomputed whenever RelaPicName is set.
        /// </summary>
        System.Windows.Media.ImageSource _RIS;
        public System.Windows.Media.ImageSource RelationICONSource
        {
            get
            {
                return _RIS;
            }
            set
            {
                _RIS = value;
            }
        }

        #endregion

        /// <summary>
        /// 作业类型的描述
        /// </summary>
        [MaxLength(300)]
        public string Description
        {
            get
            {
                return this.mDescription;
            }
            set
            {
                // The new value is stored before ValidateProperty runs. If ValidateProperty
                // throws, the previous value is put back and the message is shown, so the
                // exception is not passed on to the caller.
                string temp = this.mDescription;
                this.mDescription = value;
                try
                {
                    this.ValidateProperty("Description");
                }
                catch (Exception ex)
                {
                    this.mDescription = temp;
                    CIRMessageBox.ShowError(ex.Message);
                }
            }
        }
        /// <summary>
        /// 当前作业类型的快捷键
        /// </summary>
        public string JX
        {
            get
            {
                // With no shortcut set, the type name serves as the shortcut. Example: TypeName
                // "sh" with JX unset or set to "" gives "sh".
                if (string.IsNullOrEmpty(this.mJX))
                {
                    return this.TypeName;
                }
                else
                {
                    return this.mJX;
                }
            }
            set
            {
                this.mJX = value;
            }

        }

        /// <summary>
        /// 运行时的驱动类型
        /// </summary>
        public JobTypeDriverMode RunDriverMode
        {
            get
            {
                return this.mRunDriverMode;
            }
            set
            {
                this.mRunDriverMode = value;
            }

        }

        /// <summary>
        /// 驱动插件名字
        /// </summary>
        public string PlugName
        {
            get
            {
                return this.mPlugName;
            }
            set
            {
                // Null or empty is stored as given; any other value is trimmed and stored only if
                // 200 characters or fewer remain. Example: "  plug  " is stored as "plug", and a
                // whitespace-only string becomes "". A value still longer than 200 after trimming
                // is dropped without notice, and the old name stays.
                if (string.IsNullOrEmpty(value))
                {
                    this.mPlugName = value;
                }
                else
                {
                    string temp = value.Trim();
                    if (temp.Length > 200)
                    {
                        return;
                    }
                    else
                    {
                        this.mPlugName = temp;
                    }
                }
            }
        }

        /// <summary>
        /// 停止时的驱动类型
        /// </summary>
        public JobTypeDriverMode StopDriverMode
        {
            get
            {
                return this.mStopDriverMode;
            }
            set
            {
                this.mStopDriverMode = value;
            }
        }

        /// <summary>
        /// 驱动插件名字
        /// </summary>
        public string StopPlugin
        {
            get
            {
                return this.mStopPlugin;
            }
            set
            {
                // Same rule as PlugName: the value is trimmed and ignored without notice when it
                // is longer than 200 characters.
                if (string.IsNullOrEmpty(value))
                {
                    this.mStopPlugin = value;
                }
                else
                {
                    string temp = value.Trim();
                    if (temp.Length > 200)
                    {
                        return;
                    }
                    else
                    {
                        this.mStopPlugin = temp;
                    }
                }
            }
        }
        /// <summary>
        /// 此类型的对应编号
        /// </summary>
        public int TypeID
        {
            get
            {
                return this.mTypeID;
            }
            set
            {
                this.mTypeID = value;
            }
        }

        /// <summary>
        /// 这一项要跟当前类型对应的命令程序的参数走
        /// </summary>
        public string DefaultPara
        {
            get
            {
                return this.mDefaultPara;
            }
            set
            {
                // Trimmed, and kept only when it fits in 300 characters; a longer value leaves the
                // previous parameters in place.
                if (string.IsNullOrEmpty(value))
                {
                    this.mDefaultPara = value;
                }
                else
                {
                    string temp = value.Trim();
                    if (temp.Length > 300)
                    {
                        return;
                    }
                    else
                    {
                        this.mDefaultPara = temp;
                    }
                }
            }

        }

        /// <summary>
        /// 这一项要跟当前类型对应的命令程序的参数走
        /// </summary>
        public string DefaultExpPara
        {
            get
            {
                return this.mDefaultExpPara;
            }
            set
            {
                // Same 300-character limit and trimming as DefaultPara.
                if (string.IsNullOrEmpty(value))
                {
                    this.mDefaultExpPara = value;
                }
                else
                {
                    string temp = value.Trim();
                    if (temp.Length > 300)
                    {
                        return;
                    }
                    else
                    {
                        this.mDefaultExpPara = temp;
                    }
                }
            }

        }

        /// <summary>
        /// SuccessV, ErrorV, FailedV and WarnningV share one rule. Null or empty is stored as is;
        /// anything else is trimmed and silently ignored if longer than 50 characters.
        /// </summary>
        public string SuccessV
        {
            get
            {
                return this.mSuccessV;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.mSuccessV = value;
                }
                else
                {
                    string temp = value.Trim();
                    if (temp.Length > 50)
                    {
                        return;
                    }
                    else
                    {
                        this.mSuccessV = temp;
                    }
                }
            }

        }
        public string ErrorV
        {
            get
            {
                return this.mErrorV;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.mErrorV = value;
                }
                else
                {
                    string temp = value.Trim();
                    if (temp.Length > 50)
                    {
                        return;
                    }
                    else
                    {
                        this.mErrorV = temp;
                    }
                }
            }

        }
        public string FailedV
        {
            get
            {
                return this.mFailedV;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.mFailedV = value;
                }
                else
                {
                    string temp = value.Trim();
                    if (temp.Length > 50)
                    {
                        return;
                    }
                    else
                    {
                        this.mFailedV = temp;
                    }
                }
            }

        }
        public string WarnningV
        {
            get
            {
                return this.mWarnningV;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.mWarnningV = value;
                }
                else
                {
                    string temp = value.Trim();
                    if (temp.Length > 50)
                    {
                        return;
                    }
                    else
                    {
                        this.mWarnningV = temp;
                    }
                }
            }

        }
        /// <summary>
        /// The serial, parallel, include and flow types report 0 whatever was stored. Other types
        /// report the stored value when it is positive and 10 otherwise. Example: a new "sh" type
        /// with nothing set gives 10, after setting 25 it gives 25, and after setting -3 it gives
        /// 10 again. The setter stores any value unchanged.
        /// </summary>
        public int Defaultvirres
        {
            get
            {
                if (this.TypeName == "serial"
                    || this.TypeName == "parallel"
                    || this.TypeName == "include"
                    || this.TypeName == "flow")
                {
                    return 0;
                }
                else if (this.mDefaultvirres <= 0)
                {
                    return 10;
                }
                else
                {
                    return this.mDefaultvirres;
                }
            }
            set
            {
                this.mDefaultvirres = value;
            }
        }

        public string RelaPicName
        {
            get
            {
                return this.mRelaPicName;
            }
            set
            {
                this.mRelaPicName = value;
                // Recomputed on every assignment, even of the same name, because the choice also
                // depends on the current type name.
                this.RelationICONSource = this.GetRelationDefault().Source;
            }
        }

        public string TreePicName
        {
            get
            {
                return this.mTreePicName;
            }
            set
            {
                this.mTreePicName = value;
                // As with RelaPicName, the tree icon is rebuilt from the current type name and
                // this picture name.
                this.TreeICONSource = this.GetTreeImageDefault().Source;
            }
        }

        public string CenterType
        {
            get
            {
                return this.mCenterType;
            }
            set
            {
                this.mCenterType = value;
            }
        }

        /// <summary>
        /// 用于索引编号减少编码的计算量
        /// </summary>
        public int HelpCode
        {
            // Converts the type name to upper case and returns the numeric value of the
            // CIRHelpCode.JobType member with that name. Enum.Parse also accepts a numeric string
            // and returns that number. Any failure, including a name with no such member or a null
            // TypeName, is swallowed and gives -1.
            get
            {
                int code = -1;
                try
                {
                    code = (int)System.Enum.Parse(typeof(CIRHelpCode.JobType), this.TypeName.ToUpper());
                }
                catch
                {

                }
                return code;
            }
        }

        /// <summary>
        /// Used by the TypeName setter to reject a name the container already returns for another
        /// type; without a parent, no duplicate check runs.
        /// </summary>
        public CDataContainer_JobType Parent
        {
            get
            {
                return this.mParent;
            }
            set
            {
                this.mParent = value;
            }

        }

        [MaxLength(10), CustomInput(EInputMode.NAME)]
        public string TypeName
        {
            get
            {
                return this.mTypeName;
            }
            set
            {
                // Assigning the current value returns before any check. When the parent already
                // finds a type by the new name, an alert is shown and the old name stays.
                // Otherwise the name is stored and ValidateProperty runs; if it throws, the old
                // name is restored and the error is shown.
                string temp = mTypeName;
                if (temp == value)
                {
                    return;
                }
                else if (this.mParent != null && this.mParent.GetByName(value) != null)
                {
                    CIRMessageBox.ShowAlert("平台内已有重名作业类型");
                    return;
                }
                this.mTypeName = value;
                try
                {
                    this.ValidateProperty("TypeName");
                }
                catch (Exception ex)
                {
                    this.mTypeName = temp;
                    CIRMessageBox.ShowError(ex.Message);
                    return;
                }
                // Reassigning both picture names to themselves reruns the icon selection, which
                // depends on mTypeName, so this must come after the new name is stored.
                // CheckAttrEnable also looks up rows by the new name from now on.
                this.TreePicName = this.TreePicName;
                this.RelaPicName = this.RelaPicName;
            }
        }

        public bool IsSysType
        {
            get
            {
                return this.mIsSysType;
            }
            set
            {
                this.mIsSysType = value;
            }

        }

        /// <summary>
        /// Leaves the parent, both picture names and both icon sources null until they are set.
        /// </summary>
        public CData_JobType()
        {
        }
        /// <summary>
        /// Setting both picture names to "default" computes the first icons. mTypeName is still
        /// null here, so no built-in branch matches and both icons use the images registered under
        /// "default".
        /// </summary>
        public CData_JobType(CDataContainer_JobType parent)
        {
            this.mParent = parent;
            this.RelaPicName = "default";
            this.TreePicName = "default";
        }
    }
}
