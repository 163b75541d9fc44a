/*
 * A window for editing which jobs a given job refers to. These references are stored in
 * LeanValueTran.LeanInfo as comma-separated job names. The constructor turns those names into jobs
 * from the same flow, collected in quoteCollection, and builds a tree of the flow's modules.
 * Picking a module or running a search fills jobCollection with candidate jobs. The add and remove
 * links change quoteCollection. OK writes the names back into LeanInfo, while Cancel leaves
 * LeanInfo as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using System.Collections.ObjectModel;

using ZalteVex;
using FensaNia;

namespace CIRUI
{
    /// <summary>
    /// LeanEdit.xaml 的逻辑
    /// </summary>
    public partial class LeanEdit : Window
    {
        CData_Modul moduleInfo;
        ZalteVex.ZalteVex mZalteVex;
        /// <summary>
        /// Set-only. The stored flag is also read by Hyperlink_Loaded, so links that load after
        /// this is set follow the new mode.
        /// </summary>
        public bool IsReadOnly
        {
            set
            {
                mIsReadOnly = value;

                if (mIsReadOnly)
                {
                    this.Title = "依赖属性【只读】";
                    this.btnOK.Visibility = Visibility.Hidden;
                    this.btnCancel.Content = "退出";
                }
                else
                {
                    this.Title = "依赖属性编辑器";
                    this.btnOK.Visibility = Visibility.Visible;
                    this.btnCancel.Content = "取消";
                }
            }
        }

        /// <summary>
        /// Shared with the caller. Its Job must be set before construction, because both
        /// initialisers read Job.AppName and Job.FlowName.
        /// </summary>
        LeanValueTran mLeanValueTran;
        private bool mIsReadOnly;

        /// <summary>
        /// Records jobs added through Quote_Click during this window's life. Removals take them out
        /// again.
        /// </summary>
        List<CData_Job> addList = new List<CData_Job>();
        ObservableCollection<CData_Job> jobCollection = new ObservableCollection<CData_Job>();
        ObservableCollection<CData_Job> quoteCollection = new ObservableCollection<CData_Job>();
        ObservableCollection<CData_Job> selectedQuoteCollection = new ObservableCollection<CData_Job>();

        public LeanEdit()
        {
            InitializeComponent();

            this.IsReadOnly = false;
        }

        public LeanEdit(ZalteVex.ZalteVex zalteVex, LeanValueTran leanValueTran)
        {
            InitializeComponent();

            mLeanValueTran = leanValueTran;

            // Both collections are filled before they become the DataContext of their lists, so
            // the lists show the starting data on first render.
            this.Background = new SolidColorBrush(PubBase.base_SystemButtonColor());

            mZalteVex = zalteVex;

            InitQuoteCollection();
            InitModuleTree();

            this.QuoteList.DataContext = quoteCollection;

            this.selectionModulesJobList.DataContext = jobCollection;
        }

        /// <summary>
        /// Builds one expanded root node for the flow, with one child node per module. Each child
        /// keeps its CData_Modul in Tag, and moduleItem_Selected reads it from there.
        /// </summary>
        private void InitModuleTree()
        {
            CData_Flow f = mZalteVex.GetDataObject_Flow(mLeanValueTran.Job.AppName, mLeanValueTran.Job.FlowName);

            TreeViewItem item = new TreeViewItem();
            item.Header = f.FlowName;
            item.IsExpanded = true;
            this.moduleTree.Items.Add(item);

            if (f.DataContainer_Modul.List.Count > 0)
            {
                foreach (CData_Modul m in f.DataContainer_Modul.List)
                {
                    TreeViewItem child = new TreeViewItem();
                    child.Header = m.ModulName;
                    child.Tag = m;
                    child.Selected += new RoutedEventHandler(moduleItem_Selected);
                    item.Items.Add(child);
                }
            }
        }

        /// <summary>
        /// Shows the jobs of the clicked module in the selection list and remembers that module in
        /// moduleInfo.
        /// </summary>
        void moduleItem_Selected(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = sender as TreeViewItem;
            moduleInfo = item.Tag as CData_Modul;

            List<CData_Job> jobs = moduleInfo.DataContainer_Job.AllNodes();
            CopyToCollection(jobCollection, jobs);
        }

        /// <summary>
        /// Resolves each name in LeanInfo to every job with exactly that name in any module of the
        /// flow. The edited job itself is never added. For example, "A,,B" skips the empty middle
        /// entry. A name that appears twice in LeanInfo adds its jobs twice.
        /// </summary>
        private void InitQuoteCollection()
        {
            CData_Flow f = mZalteVex.GetDataObject_Flow(mLeanValueTran.Job.AppName, mLeanValueTran.Job.FlowName);

            if (mLeanValueTran.LeanInfo != null && mLeanValueTran.LeanInfo.Trim().Length > 0)
            {
                string[] leans = mLeanValueTran.LeanInfo.Split(',');

                for (int i = 0; i < leans.Length; i++)
                {
                    var lean = leans[i];

                    if (lean.Trim().Length > 0)
                    {
                        var res = from t in f.DataContainer_Modul.List where t.DataContainer_Job.AllNodes().Where(w => w.Name == lean) != null select t;

                        if (res != null && res.ToList().Count > 0)
                        {
                            foreach (CData_Modul m in res.ToList())
                            {
                                // This per-module query is what picks out the jobs whose name
                                // equals the entry.
                                var resJob = from job in m.DataContainer_Job.AllNodes() where job.Name == lean select job;

                                foreach (CData_Job j in resJob.ToList())
                                {
                                    if (j != mLeanValueTran.Job)
                                    {
                                        quoteCollection.Add(j);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty list leaves the collection unchanged. So selecting a module with no jobs keeps
        /// the previous module's jobs on screen.
        /// </summary>
        private void CopyToCollection(ObservableCollection<CData_Job> collection, List<CData_Job> list)
        {
            if (list.Count > 0)
            {
                collection.Clear();

                foreach (CData_Job info in list)
                {
                    collection.Add(info);
                }
            }
        }

        /// <summary>
        /// Rebuilds LeanInfo from quoteCollection in display order. For example, jobs A and B give
        /// "A,B," and the trailing comma is then cut, leaving "A,B". No jobs gives an empty string.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            mLeanValueTran.LeanInfo = "";

            foreach (CData_Job job in quoteCollection)
            {
                mLeanValueTran.LeanInfo += String.Format("{0},", job.Name);
            }

            if (mLeanValueTran.LeanInfo.Length > 0)
            {
                mLeanValueTran.LeanInfo = mLeanValueTran.LeanInfo.Substring(0, mLeanValueTran.LeanInfo.Length - 1);
            }
            else
            {
                mLeanValueTran.LeanInfo = string.Empty;
            }

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Acts on the row whose link was clicked.
        /// </summary>
        private void Quote_Click(object sender, RoutedEventArgs e)
        {
            CData_Job job = (sender as Hyperlink).Tag as CData_Job;

            if (job == null)
            {
                return;
            }

            if (job == mLeanValueTran.Job)
            {
                return;
            }

            if (!this.quoteCollection.Contains(job))
            {
                this.quoteCollection.Add(job);
                this.addList.Add(job);

                // Hides the label holding the add link, so the same row cannot offer the add
                // again. Hyperlink_Loaded recomputes this when rows reload.
                Label label = ((sender as Hyperlink).Parent as Label);
                label.Visibility = Visibility.Hidden;                
            }
            else
            {
                CIRMessageBox.ShowInfo("该资源已经存在");
            }
        }

        /// <summary>
        /// Drops the reference. The add link's visibility for that job is only recomputed when its
        /// row loads again in Hyperlink_Loaded.
        /// </summary>
        private void RemoveQuote_Click(object sender, RoutedEventArgs e)
        {
            CData_Job job = (sender as Hyperlink).Tag as CData_Job;

            if (job == null)
            {
                return;
            }

            if (this.quoteCollection.Contains(job))
            {
                this.quoteCollection.Remove(job);
                this.addList.Remove(job);
            }           
            else
            {
                CIRMessageBox.ShowInfo("该资源已经移除引用");
            }
        }

        private void QuoteList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.selectedQuoteCollection.Clear();
        }

        /// <summary>
        /// Runs as each row's link is created. It disables the link in read-only mode, and hides
        /// the add label for jobs that are already referenced.
        /// </summary>
        private void Hyperlink_Loaded(object sender, RoutedEventArgs e)
        {
            Hyperlink link = sender as Hyperlink;

            if (mIsReadOnly)
            {
                link.IsEnabled = false;
            }
            else
            {
                link.IsEnabled = true;
            }

            CData_Job job = link.Tag as CData_Job;
            Label label = (link.Parent as Label);

            if (quoteCollection.Contains(job))
            {
                label.Visibility = Visibility.Hidden;
            }
            else
            {
                label.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Clears the list first, so a search with no hits shows an empty list. An empty search box
        /// matches every job, because any name contains the empty string.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            string searchContent = this.txtSearch.Text.Trim(); ;
            this.jobCollection.Clear();

            var res = from t in mZalteVex.GetDataObject_Flow(mLeanValueTran.Job.AppName, mLeanValueTran.Job.FlowName).DataContainer_Modul.List where t.DataContainer_Job.AllNodes().Where(w => w.Name.Contains(searchContent)) != null select t;
            if (res != null && res.ToList().Count > 0)
            {
                foreach (CData_Modul m in res.ToList())
                {
                    var resJob = from job in m.DataContainer_Job.AllNodes() where job.Name.Contains(searchContent) select job;
                    foreach (CData_Job j in resJob.ToList())
                    {
                        this.jobCollection.Add(j);
                    }
                }
            }
        }
    }
}
