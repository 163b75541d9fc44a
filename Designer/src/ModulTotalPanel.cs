/*
 * Shows a bottom-right status line with the module's flow and module name and, when IsShowCount is
 * on, the number of jobs in the module. SetText rebuilds the text whenever IsShowCount changes,
 * Refresh is called, or the module's job container raises RelationChanged or JobChanged. Dispose
 * detaches those two handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalteVex;
using System.Windows.Controls;
using System.Windows;

namespace Designer
{
    class ModulTotalPanel:TextBlock,IDisposable
    {
        bool mIsShowCount = true;

        public bool IsShowCount
        {
            get { return mIsShowCount; }
            set
            {
                mIsShowCount = value;
                SetText();
            }
        }

        private CData_Modul mModul;

        public ModulTotalPanel(CData_Modul modul)
        {
            mModul = modul;
            this.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            this.Margin = new System.Windows.Thickness(0, 0, 10, 2);

            SetText();
            if (mModul != null)
            {
                mModul.DataContainer_Job.RelationChanged += new EventHandler(DataContainer_Job_RelationChanged);
                mModul.DataContainer_Job.JobChanged += new EventHandler(DataContainer_Job_JobChanged);
            }
        }

        private void SetText()
        {
            // Text is reset first so the count is not appended twice; with IsShowCount on and
            // three jobs, the line ends in 作业数：3.
            Text = string.Format("当前位置：{0} -> {1}", mModul.FlowName, mModul.ModulName);
            if (IsShowCount)
            {
                // JobNodes is queried on each rebuild, so the count matches the container as of
                // the last rebuild.
                List<CData_Job> jobs = mModul.DataContainer_Job.JobNodes();
                Text += string.Format("       作业数：{0}", jobs.Count);
            }
        }

        void DataContainer_Job_JobChanged(object sender, EventArgs e)
        {
            SetText();
        }

        void DataContainer_Job_RelationChanged(object sender, EventArgs e)
        {
            SetText();
        }

        public void Refresh()
        {
            SetText();
        }

        public void Dispose()
        {
            // Detaches from the same job container the constructor subscribed to, so the panel
            // stops rebuilding text for this module.
            mModul.DataContainer_Job.RelationChanged -= new EventHandler(DataContainer_Job_RelationChanged);
            mModul.DataContainer_Job.JobChanged -= new EventHandler(this.DataContainer_Job_JobChanged);
            mModul = null;
        }
    }
}
