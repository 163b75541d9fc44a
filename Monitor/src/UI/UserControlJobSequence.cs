/*
 * An MDI window that hosts a job sequence view. It exposes the view's current job as the selected
 * item and exposes a date parsed from the shared CommInfo.mSendInfo1639.cdate value.
 */
using System;

using ZalteVex;
using FensaNia;
using CIRComm;

namespace Monitor.UI
{
    public class UserControlJobSequence : MdiCommonWind
    {
        public override object SelectedItem
        {
            get
            {
                return mJobSequence.CurrentJob;
            }
        }

        public DateTime? SelectedDate
        {
            get
            {
                DateTime p = new DateTime();
                // The try-style call reports success through its return value, so an unparsable
                // cdate yields null instead of the default DateTime.
                if (PubBase.base_GetSvrDate(CommInfo.mSendInfo1639.cdate, out p))
                {
                    return p;
                }
                else
                {
                    return null;
                }
            }
        }

        Monitor.UI.MdiWindow.Mdi.Advanced.JobSequence.JobSequence mJobSequence
            = new Monitor.UI.MdiWindow.Mdi.Advanced.JobSequence.JobSequence();

        public UserControlJobSequence()
            : base( "作业运行时序图")
        {
            this.Content = mJobSequence;
        }
    }
}
