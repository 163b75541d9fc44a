/*
 * CanExecute enables this command only for send-event and receive-event jobs, taken from the
 * parameter or else the selected job. RunWithReport resolves the job the same way and shows an
 * alert when there is none.
 */
using System;
using Monitor.UI;
using ZalteVex;
using System.Threading;
using FensaNia;
using CIRComm;

namespace Monitor
{
   public class JobEventRelation:CommandBase
    {
       public override void RunWithReport(object param)
       {
           // A parameter that is null or not a CData_Job falls back to SelectedJob.
           CData_Job tmpCData_Job = param as CData_Job ?? SelectedJob;
           if (tmpCData_Job == null)
           {
               CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
               return;
           }
       }

       public override bool CanExecute(object parameter)
       {
           CData_Job tmpCData_Job = parameter as CData_Job ?? SelectedJob;
           if (tmpCData_Job == null)
           {
               return false;
           }
           // The check is a case-sensitive ordinal match of TypeName against the type names held
           // in the job-type container.
           if (tmpCData_Job.TypeName.Equals(Global.ZalteVex.DataContainer_JobType.Sendevent.TypeName))
           {
               return true;
           }
           if (tmpCData_Job.TypeName.Equals(Global.ZalteVex.DataContainer_JobType.Recvevent.TypeName))
           {
               return true;
           }
           return false;
       }
    }
}
