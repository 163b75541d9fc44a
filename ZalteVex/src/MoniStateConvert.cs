/*
 * Maps job run states to the coarser monitor states used for counting and display, and back again.
 * ConvertJobStateToMoniState folds many run states into one monitor state. GetCtlJobState gives
 * the comma-separated numeric codes for a monitor state. ConvertJobStateToImageState first
 * converts a job's run state, then picks an image state from the result.
 * CData_Modul.TotalJobRunState relies on the first mapping for its counts, so changing a case here
 * changes those counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CIRResources;
using FensaNia;

namespace ZalteVex
{
    [Serializable]
    public static class MoniStateConvert
    {
        /// <summary>
        /// JOB状态转换成工作态
        /// </summary>
        /// <param name="mjobRunState"></param>
        /// <returns></returns>
        public static EMoniJobStateType ConvertJobStateToMoniState(EJobRunState mjobRunState)
        {
            EMoniJobStateType mNeedMoniState;
            // Twelve listed run states, plus any value not listed, fall into Norun. A run state
            // without its own case is therefore counted as not run.
            switch (mjobRunState)
            {
                case EJobRunState.jrsOTHER:
                case EJobRunState.jrsNONETINFO:
                case EJobRunState.jrsROUTEERR:
                case EJobRunState.jrsNOISSUE:
                case EJobRunState.jrsSYSOERR:
                case EJobRunState.jrsMSGERR:
                case EJobRunState.jrsCTLNODEERR:
                case EJobRunState.jrsNOPLUGIN:
                case EJobRunState.jrsNOCOMMFILE:
                case EJobRunState.jrsREDO:
                case EJobRunState.jrsNetErr:
                case EJobRunState.jrsINIT:
                    mNeedMoniState = EMoniJobStateType.Norun;
                    break;
                case EJobRunState.jrsWAITMANRUN:
                    mNeedMoniState = EMoniJobStateType.WaitingUser;
                    break;
                case EJobRunState.jrsSYSBUSS:
                    mNeedMoniState = EMoniJobStateType.Waiting;
                    break;
                case EJobRunState.jrsRUNNING:
                // Cycling jobs count as running.
                case EJobRunState.jrsCYCLE:
                    mNeedMoniState = EMoniJobStateType.Running;
                    break;
                case EJobRunState.jrsERR:
                // Both jrsERR and jrsBRKERR map to Error.
                case EJobRunState.jrsBRKERR:
                    mNeedMoniState = EMoniJobStateType.Error;
                    break;
                case EJobRunState.jrsFAILED:
                    mNeedMoniState = EMoniJobStateType.Fail;
                    break;
                case EJobRunState.jrsSUCCESS:
                    mNeedMoniState = EMoniJobStateType.Success;
                    break;
                case EJobRunState.jrsOKPERIOD:
                    mNeedMoniState = EMoniJobStateType.OutOfPeriodOk;
                    break;
                case EJobRunState.jrsIGNOREERR:
                    mNeedMoniState = EMoniJobStateType.IgnoreErr;
                    break;
                case EJobRunState.jrsBRKCYCLE:
                    mNeedMoniState = EMoniJobStateType.CycleBreakOk;
                    break;
                case EJobRunState.jrsIGNCONDITION:
                    mNeedMoniState = EMoniJobStateType.ConditionOk;
                    break;
                case EJobRunState.jrsDISABLE:
                    mNeedMoniState = EMoniJobStateType.DisTaskOk;
                    break;
                case EJobRunState.jrsFORCEOK:
                    mNeedMoniState = EMoniJobStateType.ForceOk;
                    break;
                default:
                    mNeedMoniState = EMoniJobStateType.Norun;
                    break;
            }

            return mNeedMoniState;
        }
        /// <summary>
        /// 工作态转换成JOB状态
        /// </summary>
        /// <param name="jstype"></param>
        /// <returns></returns>
        public static string GetCtlJobState(EMoniJobStateType jstype)
        {
            // Codes are collected in order and joined with commas; for example, Error gives 20,25
            // and Success gives 40.
            List<int> mList= new List<int>();
            switch (jstype)
            {
                // Norun expands to twelve codes, giving -1,-2,-3,-4,-5,-7,-8,-9,-10,-90,-100,1.
                case EMoniJobStateType.Norun:
                    mList.Add(-1);
                    mList.Add(-2);
                    mList.Add(-3);
                    mList.Add(-4);
                    mList.Add(-5);
                    mList.Add(-7);
                    mList.Add(-8);
                    mList.Add(-9);
                    mList.Add(-10);
                    mList.Add(-90);
                    mList.Add(-100);
                    mList.Add(1);
                    break;
                case EMoniJobStateType.WaitingUser:
                    mList.Add(2);
                    break;
                case EMoniJobStateType.Waiting:
                    mList.Add(5);
                    break;
                case EMoniJobStateType.Running:
                    mList.Add(10);
                    break;
                case EMoniJobStateType.Error:
                    mList.Add(20);
                    mList.Add(25);
                    break;
                case EMoniJobStateType.Fail:
                    mList.Add(29);
                    break;
                case EMoniJobStateType.Success:
                    mList.Add(40);
                    break;
                case EMoniJobStateType.OutOfPeriodOk:
                    mList.Add(41);
                    break;
                case EMoniJobStateType.IgnoreErr:
                    mList.Add(42);
                    break;
                case EMoniJobStateType.DisTaskOk:
                    mList.Add(43);
                    break;
                case EMoniJobStateType.ConditionOk:
                    mList.Add(46);
                    break;
                case EMoniJobStateType.ForceOk:
                    mList.Add(44);
                    break;
                case EMoniJobStateType.CycleBreakOk:
                    mList.Add(45);
                    break;
                // AllState and unmatched states return an empty string straight away, without
                // joining.
                case EMoniJobStateType.AllState:
                    return "";
                default:
                    return "";
            }
            return String.Join(",", mList);
        }

        public static EJobImageState ConvertJobStateToImageState(CData_Job mJob)
        {
            // Init is the starting value, so Norun, AllState and unmatched states all end as Init.
            EJobImageState mImageState = EJobImageState.Init;
            switch (ConvertJobStateToMoniState(mJob.RunState))
            {
                case EMoniJobStateType.Norun:
                    mImageState = EJobImageState.Init;
                    break;
                case EMoniJobStateType.WaitingUser:
                    mImageState = EJobImageState.WaitingUser;
                    break;
                case EMoniJobStateType.Waiting:
                    mImageState = EJobImageState.Waiting;
                    break;
                case EMoniJobStateType.Running:
                    mImageState = EJobImageState.Running;
                    break;
                case EMoniJobStateType.Error:
                    mImageState = EJobImageState.Error;
                    break;
                case EMoniJobStateType.Fail:
                    mImageState = EJobImageState.Failed;
                    break;
                case EMoniJobStateType.Success:
                    mImageState = EJobImageState.Success;
                    break;
                case EMoniJobStateType.OutOfPeriodOk:
                    mImageState = EJobImageState.OutOfPeriod;
                    break;
                case EMoniJobStateType.IgnoreErr:
                    // IgnoreErr is shown with the Warnning image state.
                    mImageState = EJobImageState.Warnning;
                    break;
                case EMoniJobStateType.ConditionOk:
                    mImageState = EJobImageState.ConditionOk;
                    break;
                case EMoniJobStateType.DisTaskOk:
                    mImageState = EJobImageState.DisTaskOk;
                    break;
                case EMoniJobStateType.ForceOk:
                    mImageState = EJobImageState.ForceOk;
                    break;
                case EMoniJobStateType.CycleBreakOk:
                    mImageState = EJobImageState.CycleBreakOk;
                    break;
                case EMoniJobStateType.AllState:
                    break;
                default:
                    break;
            }
            return mImageState;
        }

    }
}
