/*
 * Checks how MoniStateConvert maps raw job run states to the Monitor's grouped states and back,
 * and how a refresher reply is copied into a CData_Job. ConvertJobStateToMoniState puts each raw
 * state into one group, and a code outside the enum falls to Norun. GetCtlJobState goes from a
 * group back to the comma-joined raw codes a query filters on, and gives an empty string for
 * AllState. ZalteVexRefresherJob wraps the job it updates: TryToSetAsyncJob copies a full record,
 * and TryToSetRunState copies only the run state. None of these tests touch CommInfo or the
 * adapters.
 */
using System;
using Monitor;
using ZalteVex;
using Xunit;

namespace CIR.Tests
{
    // Monitor's windows and its refresher loop hold WPF types; reached here is the state conversion every
    // monitor count and state query rests on.
    public class MonitorTests
    {
        [Fact]
        public void RawStatesFallIntoTheMonitorStatesTheCountsUse()
        {
            Assert.Equal(EMoniJobStateType.Norun, MoniStateConvert.ConvertJobStateToMoniState(EJobRunState.jrsNetErr));
            Assert.Equal(EMoniJobStateType.Norun, MoniStateConvert.ConvertJobStateToMoniState(EJobRunState.jrsREDO));
            // 999 is not a defined state, and like the network error and redo states it maps to
            // Norun.
            Assert.Equal(EMoniJobStateType.Norun, MoniStateConvert.ConvertJobStateToMoniState((EJobRunState)999));
            Assert.Equal(EMoniJobStateType.WaitingUser, MoniStateConvert.ConvertJobStateToMoniState(EJobRunState.jrsWAITMANRUN));
            Assert.Equal(EMoniJobStateType.Waiting, MoniStateConvert.ConvertJobStateToMoniState(EJobRunState.jrsSYSBUSS));
            Assert.Equal(EMoniJobStateType.Running, MoniStateConvert.ConvertJobStateToMoniState(EJobRunState.jrsCYCLE));
            Assert.Equal(EMoniJobStateType.Error, MoniStateConvert.ConvertJobStateToMoniState(EJobRunState.jrsBRKERR));
            Assert.Equal(EMoniJobStateType.Fail, MoniStateConvert.ConvertJobStateToMoniState(EJobRunState.jrsFAILED));
            Assert.Equal(EMoniJobStateType.OutOfPeriodOk, MoniStateConvert.ConvertJobStateToMoniState(EJobRunState.jrsOKPERIOD));
            Assert.Equal(EMoniJobStateType.CycleBreakOk, MoniStateConvert.ConvertJobStateToMoniState(EJobRunState.jrsBRKCYCLE));
        }

        [Fact]
        public void MonitorStateGivesTheRawStateCodesOfAQueryAndAllStatesNoFilter()
        {
            // The strings are compared exactly, so the order of the codes and their commas matter;
            // AllState gives an empty string, meaning no state filter.
            Assert.Equal("-1,-2,-3,-4,-5,-7,-8,-9,-10,-90,-100,1", MoniStateConvert.GetCtlJobState(EMoniJobStateType.Norun));
            Assert.Equal("20,25", MoniStateConvert.GetCtlJobState(EMoniJobStateType.Error));
            Assert.Equal("46", MoniStateConvert.GetCtlJobState(EMoniJobStateType.ConditionOk));
            Assert.Equal("", MoniStateConvert.GetCtlJobState(EMoniJobStateType.AllState));
        }
    

        [Fact]
        public void RefresherCopiesAJobRecordOfTheStateReplyIntoTheJob()
        {
            // The reply is built around this job, and TryToSetAsyncJob copies the reply's fields
            // into it.
            var job = new CData_Job { RunState = EJobRunState.jrsINIT };
            var start = new DateTime(2024, 5, 1, 8, 0, 0);
            var reply = new ZalteVexRefresherJob(job)
            {
                EJobRunState = EJobRunState.jrsRUNNING, StartTime = start, EndTime = start.AddMinutes(5), AvgCostTime = 40, LastCostTime = 30,
                ReNum = 2, OkNum = 7, IsPeriodEnb = true, IsPause = true, IsEnable = EJobEnable.OnceDisable,
                CtlBatch = "20240501", RunMsg = "ok", LastRunState = EJobRunState.jrsSUCCESS, Priority = 80, RunAgent = "agent1"
            };

            Assert.True(reply.TryToSetAsyncJob());

            Assert.Equal(EJobRunState.jrsRUNNING, job.RunState);
            Assert.Equal(start, job.StartTime);
            Assert.Equal(start.AddMinutes(5), job.EndTime);
            Assert.Equal(new[] { 40, 30, 2, 7 }, new[] { job.AvgCostTime, job.LastCostTime, job.ReNum, job.OkNum });
            Assert.True(job.IsPeriodEnb && job.IsPause);
            Assert.Equal(EJobEnable.OnceDisable, job.IsEnable);
            Assert.Equal(EJobRunState.jrsSUCCESS, job.LastRunState);
            Assert.Equal("ok", job.RunMsg);
            Assert.Equal("agent1", job.RunAgent);
            // Priority holds a value and a flag; the copy sets value 80 and flags it vfSelf.
            Assert.Equal(80, job.Priority.value);
            Assert.Equal(EValueFlag.vfSelf, job.Priority.vflag);
        }

        [Fact]
        public void InitialLiteRecordChangesOnlyTheRunState()
        {
            var end = new DateTime(2024, 5, 1, 9, 0, 0);
            var job = new CData_Job { RunState = EJobRunState.jrsINIT, EndTime = end, RunMsg = "kept" };

            // The lite copy returns true but leaves EndTime and RunMsg unchanged, even though the
            // reply carries a new RunMsg.
            Assert.True(new ZalteVexRefresherJob(job) { EJobRunState = EJobRunState.jrsERR, RunMsg = "new" }.TryToSetRunState());

            Assert.Equal(EJobRunState.jrsERR, job.RunState);
            Assert.Equal(end, job.EndTime);
            Assert.Equal("kept", job.RunMsg);
        }
    }
}
