/*
 * An MDI window that hosts a job exception chart view. It turns the view's filter strings into
 * dates with PubBase.base_GetSvrDate and maps the chart selection to a job object looked up by
 * flow and job name.
 */
using System;

using ZalteVex;
using FensaNia;

namespace Monitor.UI
{
    public class UserControlJobException : MdiCommonWind
    {
        public DateTime BeginDate
        {
            get { return PubBase.base_GetSvrDate(jobException.filter.Q_BeginDate); }
        }
        public DateTime EndDate
        {
            get { return PubBase.base_GetSvrDate(jobException.filter.Q_EndDate); }
        }

        public override object SelectedItem
        {
            get
            {
                // With no chart selection this returns null; otherwise it looks up the job by the
                // selection's TccName and JobName.
                var p = jobException.chartRange.SelectedItem;
                if (p == null)
                {
                    return null;
                }
                else
                {
                    return Global.ZalteVex.GetDataObject_Job(p.Data.TccName, p.Data.JobName);
                }
            }
        }

        /// <summary>
        /// This field initializer runs before the constructor body, so the view already exists when
        /// it is assigned to Content and when Refresh runs.
        /// </summary>
        Monitor.UI.MdiWindow.Mdi.Advanced.JobException.JobException jobException
            = new Monitor.UI.MdiWindow.Mdi.Advanced.JobException.JobException();

        public UserControlJobException()
            : base("异常作业统计")
        {
            this.Content = jobException;
            Refresh();
        }
    }

}
