/*
 * Checks one flow after compiling each of its modules. CIRModulCompile compiles the modules in
 * order, and their jobs are gathered into one list. The start module, job name uniqueness and
 * include jobs are then checked against that list, with errors and warnings going to the shared
 * error container and progress lines to the compile info log. The include checks mark each
 * referenced module through its LastModul field, which the module pass resets first, so the steps
 * in _Compile must keep their order. The run ends by counting the errors and warnings recorded
 * under this flow's app and flow name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FensaNia;
using System.Windows;
using CIRResources;

namespace ZalteVex
{
    [Serializable]
    public class CIRFlowCompile
    {
        #region 变量属性
        /// <summary>
        /// Jobs from all modules of the current flow, refilled on each compile; entries may be
        /// null, and every check skips them.
        /// </summary>
        List<CData_Job> mFlowAllJobList = new List<CData_Job>();
        CDataContainer_CompileErrInfo mErrInfoContainer;
        CData_CompileInfo mCompileInfo;
        CIRModulCompile mCIRModulCompile;
        CData_Flow mFlow;
        CTreeList<CData_Job> mFlowTree;
        #endregion
        public CIRFlowCompile(CDataContainer_CompileErrInfo errinfo, CData_CompileInfo mdataCompileInfo, CIRModulCompile mcIRModulCompile)
        {
            this.mErrInfoContainer = errinfo;
            this.mCIRModulCompile = mcIRModulCompile;
            this.mCompileInfo = mdataCompileInfo;
            this.mFlowTree = new CTreeList<CData_Job>();
        }

        private void CompileModul()
        {
            mFlowAllJobList.Clear();
            for (int i = 0; i < mFlow.DataContainer_Modul.List.Count; i++)
            {
                this.mCompileInfo.Add(mFlow.FlowName,"开始编译模块" + mFlow.DataContainer_Modul.List[i].ModulName,EDebugLevel.InfoEx2);
                this.mCIRModulCompile.Compile(mFlow.DataContainer_Modul.List[i]);
                // The jobs are collected right after the module's Compile, so the list holds that
                // module's jobs.
                mFlowAllJobList.AddRange(this.mCIRModulCompile.GetJobList());
                // Clearing LastModul drops include marks left by an earlier compile;
                // CheckIncludeNode relies on it being null for every module at the start.
                mFlow.DataContainer_Modul.List[i].LastModul = null;
            }

        }
        /// <summary>
        /// Compares each pair once (j starts at i + 1) with ordinal string equality. The error goes
        /// on the earlier job and names the later job's module and line, so three jobs sharing a
        /// name give three errors, one per pair.
        /// </summary>
        private void CheckName()
        {
            for (int i = 0; i < mFlowAllJobList.Count; i++)
            {
                CData_Job szJ1 = mFlowAllJobList[i];
                if (szJ1 != null)
                {
                    for (int j = i + 1; j < mFlowAllJobList.Count; j++)
                    {
                        CData_Job szJ2 = mFlowAllJobList[j];
                        if (szJ2 != null)
                        {
                            if (szJ1.Name == szJ2.Name)
                            {
                                this.mErrInfoContainer.Add(szJ1.ModulObject, szJ1.Lineno, EComileInfoType.Error, "节点" + szJ1.Name + "与模块" + szJ2.ModulObject.ModulName + "中" + szJ2.Lineno.ToString() + "行作业Name重复");
                            }
                        }
                    }
                }
            }
        }
        private void CheckIncludeNode()
        {
            for (int i = 0; i < mFlowAllJobList.Count; i++)
            {
                if (mFlowAllJobList[i] != null)
                {
                    if (mFlowAllJobList[i].TypeName == "include")
                    {
                        // An include job's Name is looked up as a module name within this flow.
                        CData_Modul szm = mFlow.DataContainer_Modul.GetByName(mFlowAllJobList[i].Name);
                        if (szm == null)
                        {
                            mErrInfoContainer.Add(mFlowAllJobList[i].ModulObject,mFlowAllJobList[i].Lineno,EComileInfoType.Error,"作业为Include节点，但不存在相应的引用子模块"  );
                        }
                        else
                        {
                            if (szm == mFlowAllJobList[i].ModulObject)
                            {
                                this.mErrInfoContainer.Add(mFlowAllJobList[i].ModulObject, mFlowAllJobList[i].Lineno, EComileInfoType.Error, "作业为Include节点，不能应用自身模块");
                                // continue skips the marking, so a module that only includes
                                // itself still counts as unused.
                                continue;
                            }
                            // A second include of the same module reports multiple use, naming the
                            // first includer and the current one; LastModul keeps the first.
                            if (szm.LastModul != null)
                            {
                                this.mErrInfoContainer.Add(szm, 0, EComileInfoType.Error, "模块" + szm.ModulName + "被" + szm.LastModul.ModulName + "、" + mFlowAllJobList[i].ModulObject.ModulName + "等模块多重引用");
                            }
                            else
                            {
                                szm.LastModul = mFlowAllJobList[i].ModulObject;
                            }
                        }
                    }
                }
            }
            // Any module that no include reached, other than the start module, gets a warning;
            // with no start module set, that covers every module not included.
            for (int i = 0; i < mFlow.DataContainer_Modul.List.Count; i++)
            {
                CData_Modul szm = mFlow.DataContainer_Modul.List[i];
                if (szm.LastModul == null && szm != mFlow.StartModul)
                {
                    this.mErrInfoContainer.Add(szm, 0, EComileInfoType.Warnning, "该模块已定义，但未使用");
                }
            }
        }
        private void CheckMainModul()
        {

            if (mFlow.StartModul == null)
            {
                ZalteVex_CompileErrInfo szErrInfo = new ZalteVex_CompileErrInfo();
                szErrInfo.DataObject = mFlow;
                szErrInfo.AppName = mFlow.AppName;
                szErrInfo.FlowName = mFlow.FlowName;
                szErrInfo.InfoType = EComileInfoType.Error;
                szErrInfo.Message = "未设置启动模块";
                this.mErrInfoContainer.Add(szErrInfo);
                // Returning here also skips the loop below, where an include naming no module
                // would match a null start module.
                return;
            }
            for (int i = 0; i < mFlowAllJobList.Count; i++)
            {
                if (mFlowAllJobList[i] != null)
                {
                    if (mFlowAllJobList[i].TypeName == "include")
                    {
                        CData_Modul szm = mFlow.DataContainer_Modul.GetByName(mFlowAllJobList[i].Name);
                        if (szm == mFlow.StartModul)
                        {
                            mErrInfoContainer.Add(mFlowAllJobList[i].ModulObject, mFlowAllJobList[i].Lineno, EComileInfoType.Error, "作业为Include节点，不能引用主模块");
                        }
                    }
                }
            }
        }
        private void _Compile()
        {
            // Removes the entries recorded against this flow object before the checks add new
            // ones.
            this.mErrInfoContainer.ClearByDataObject(mFlow);
           this.mCompileInfo.Add(mFlow.FlowName, "------准备编译控制容器" + mFlow.FlowName + "-------", EDebugLevel.Info); ;
            this.mFlowTree.Clear();
            this.CompileModul();
            this.CheckMainModul();
            this.CheckName();
            this.CheckIncludeNode();
            // Counts every container entry whose AppName and FlowName match this flow, whoever
            // recorded it.
            int num = (from j in this.mErrInfoContainer.List
                       where  j.AppName == this.mFlow.AppName && j.FlowName == this.mFlow.FlowName && j.InfoType == EComileInfoType.Error
                       select j).ToList<ZalteVex_CompileErrInfo>().Count;
            int num2 = (from j in this.mErrInfoContainer.List
                        where  j.AppName == this.mFlow.AppName && j.FlowName == this.mFlow.FlowName && j.InfoType == EComileInfoType.Warnning 
                        select j).ToList<ZalteVex_CompileErrInfo>().Count;
            this.mCompileInfo.Add(mFlow.FlowName, "-------------------------------------------------------------");
            this.mCompileInfo.Add(mFlow.FlowName, "   控制容器" + this.mFlow.FlowName + "编译完成 -- " + num.ToString() + "个错误，" + num2.ToString() + "个警告");
            this.mCompileInfo.Add(mFlow.FlowName, "-------------------------------------------------------------");
            this.mCompileInfo.Add(mFlow.FlowName, "", EDebugLevel.InfoEx3);
        }
        public void Compile(CData_Flow flow)
        {
            // A null flow does nothing beyond leaving mFlow null.
            this.mFlow = flow;
            if (this.mFlow != null)
            {
                this._Compile();
            }
        }


    }
}
