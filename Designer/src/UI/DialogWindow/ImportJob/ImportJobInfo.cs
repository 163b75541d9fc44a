/*
 * Holds one job row for the import path that builds CData_Job objects. The row is split by a
 * quote-aware splitter and read by header position, with the header shared through the static
 * CreateAttributs. Nodes form a tree through the public Parent and Children lists, which callers
 * fill, plus Uncles and ParallelChildren links, and Descendant walks the tree on demand. Name and
 * TypeName are recomputed from the row on every read, and SetCDataJob copies the name and
 * description onto a job.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ZalteVex;
using FensaNia;

namespace Designer.UI.DialogWindow.ImportJob
{
    /// <summary>
    /// 导入作业数据对象
    /// </summary>
    public class ImportJobInfo
    {
        /// <summary>
        /// Scratch list cleared and refilled on each Descendant read, so an earlier result changes
        /// on the next read.
        /// </summary>
        private List<ImportJobInfo> mDescendant; //保存后代节点的集合

        public List<ImportJobInfo> Uncles { get; private set; }
        public ImportJobInfo Parent { get; set; }
        public List<ImportJobInfo> Children { get; set; }

        public List<ImportJobInfo> UnifyGroup { get; private set; }
        /// <summary>
        /// Set by callers; unlike BatchJobInfo it is not derived from Parent.
        /// </summary>
        public int Depth { get; set; }
        public List<ImportJobInfo> Descendant
        {
            get
            {
                mDescendant.Clear();
                GenDescendant(this);
                return mDescendant;
            }
        }

        private void GenDescendant(ImportJobInfo parent)
        {
            if (parent.Children.Count == 0) return;
            foreach (ImportJobInfo node in parent.Children)
            {
                mDescendant.Add(node);
                GenDescendant(node);
            }
        }

        /// <summary>
        /// Skips the uncle when one of its descendants is already listed; unlike BatchJobInfo it
        /// returns nothing and adds no link back from the uncle.
        /// </summary>
        public void AddUncle(ImportJobInfo uncle)
        {
            if (!uncle.Descendant.Exists(c => Uncles.FindIndex(f => f == c) >= 0))
            {
                this.Uncles.Add(uncle);
            }
        }

        /// <summary>
        /// 直接父节点是并行块的子节点集
        /// </summary>
        public List<ImportJobInfo> ParallelChildren { get; set; }

        public CData_Job CDataJob { get; private set; }

        public string Name
        {
            get
            {
                // Recomputed on every read with the same J_ prefix rule as ImportJobRela, so names
                // and relation names match.
                string str = getValue(EJobAttribute.name.ToString());
                if (PubBase.base_ValidateUserInput(str, 15) == false)
                {
                    str = string.Format("J_{0}", str);
                }
                return str;
            }
        }

        public string TypeName
        {
            get
            {
                string typename = getValue(EJobAttribute.TypeName.ToString());
                return typename;
            }
        }

        private string[] values = new string[0];//节点属性值集合
        private static string[] attributes = new string[0];
        public ImportJobInfo(string strInfo)
        {
            this.Uncles = new List<ImportJobInfo>();
            this.Children = new List<ImportJobInfo>();
            this.UnifyGroup = new List<ImportJobInfo>();
            this.mDescendant = new List<ImportJobInfo>();
            this.ParallelChildren = new List<ImportJobInfo>();

            // Fields are split on commas outside quote marks, so a quoted field may hold a comma.
            values = SplitFields(strInfo);
        }

        /// <summary>
        /// Splits on commas outside quote marks and keeps the quotes: a,"b,c",d gives a, "b,c" and
        /// d. An empty line gives one empty field, and a trailing comma adds an empty last field.
        /// </summary>
        private static string[] SplitFields(string line)
        {
            List<string> fields = new List<string>();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            bool inQuotes = false;
            foreach (char ch in line)
            {
                // The quote character is still appended below, so quotes stay in the field until
                // getValue trims them.
                if (ch == '"') inQuotes = !inQuotes;
                if (ch == ',' && !inQuotes) { fields.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(ch);
            }
            fields.Add(sb.ToString());
            return fields.ToArray();
        }

        private string getValue(string attr)
        {
            attr = attr.ToLower();
            int index = Array.IndexOf(attributes, attr);
            // There is no guard here: a name missing from the header gives -1, a row shorter than
            // the header gives an index past the end, and both throw.
            return values[index].Trim('"');
        }

        public static void CreateAttributs(string strAttributes)
        {
            attributes = strAttributes.Split(',');
        }

        public void SetCDataJob(CData_Job job)
        {
            // A null job is ignored and leaves CDataJob unchanged.
            if (job == null) { return; }
            this.CDataJob = job;
            job.Name = this.Name;
            // The header must contain jobdesc, or getValue throws after Name has already been
            // written to the job.
            job.Desc = getValue(EJobAttribute.jobdesc.ToString());
        }
    }
}
