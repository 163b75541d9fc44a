/*
 * Compiles modules and flows by handing each request to sub-compilers that are built once and kept
 * for the object's lifetime. The code-side module compilers and the flow compiler share one
 * error-info container, and the flow compiler gets the same module compiler used for code
 * compiles. Tree-side paths run the tree or second module compiler first, then the GX step, then
 * position calculation. For monitoring, a flow's module tree is walked recursively, and a flag on
 * the flow stops later calls from repeating the walk.
 */
#region

using System;
using FensaNia;

#endregion

namespace ZalteVex
{
    [Serializable]
    public class CIRCompile
    {
        CDataContainer_CompileErrInfo mErrInfoContainer = null;
        CIRFlowCompile mCIRFlowCompile = null;
        CIRModulCompile mCIRModulCompile = null;
        CIRModulCompile1 mCIRModulCompile1 = null;
        CIRMCompileGX mCIRMCompileGX = null;
        CIRMCalcPos mCIRMCalcPos = null;
        CIRMTreeCompile mCIRMTreeCompile = null;

        /// <summary>
        /// Every sub-compiler is created here. mCIRModulCompile is created before the flow
        /// compiler, because the flow compiler takes it as an argument.
        /// </summary>
        public CIRCompile(CDataContainer_CompileErrInfo container, CData_CompileInfo compileinfo, CDataContainer_JobType mjobTypeList, CDataContainer_CtlNode mctlNodeList)
        {
            mErrInfoContainer = container;
            mCIRMCompileGX = new CIRMCompileGX();
            mCIRMCalcPos = new CIRMCalcPos();
            mCIRModulCompile = new CIRModulCompile(mErrInfoContainer, compileinfo, mjobTypeList, mctlNodeList);
            mCIRModulCompile1 = new CIRModulCompile1(mErrInfoContainer, mjobTypeList, mctlNodeList);
            mCIRFlowCompile = new CIRFlowCompile(mErrInfoContainer, compileinfo, mCIRModulCompile);
            mCIRMTreeCompile = new CIRMTreeCompile();

        }

		public CIRMCalcPos MCIRMCalcPos { get { return mCIRMCalcPos; } }

		public bool CompileModul_Code(CData_Modul modul)
		{
			return mCIRModulCompile.Compile(modul);
		}

		/// <summary>
		/// Always returns true, because the results of the three steps are not checked.
		/// </summary>
		public bool CompileModul_Tree(CData_Modul modul)
        {
            mCIRMTreeCompile.Compile(modul);
            mCIRMCompileGX.CompileGX(modul);
            mCIRMCalcPos.CalcPos(modul);
            return true;
        }

        /// <summary>
        /// The tree-side steps run only when code compilation returns true. When it returns false,
        /// they are skipped and false is returned.
        /// </summary>
        public bool CompileModulCodeToTree(CData_Modul modul)
        {
            if (CompileModul_Code(modul) == true)
            {
                mCIRModulCompile1.Compile(modul);
                mCIRMCompileGX.CompileGX(modul);
                mCIRMCalcPos.CalcPos(modul);
                return true;
            }
            return false;
        }

        public void CompileModulGXAndPos(CData_Modul modul)
        {
            mCIRMCompileGX.CompileGX(modul);
            mCIRMCalcPos.CalcPos(modul);
        }
        public void CompileModulCodeForMonitor(CData_Modul modul)
        {
            mCIRModulCompile1.Compile(modul);
        }
        /// <summary>
        /// This is a pre-order depth-first walk. A node whose Data is null is not compiled, but its
        /// children are still visited.
        /// </summary>
        void _CompileOneModul(CTreeListNode<CData_Modul> modulnode)
        {
            CData_Modul modul = modulnode.Data;
            if (modul != null)
            {
                CompileModulCodeForMonitor(modul);
                modul.TotalJobRunState();
            }
            foreach (CTreeListNode<CData_Modul> node in modulnode.Children)
            {
                _CompileOneModul(node);
            }
        }


        public void CompileOneFlowForMonitor(CData_Flow flowobject)
        {//一个流程编译，负责监控画面加载时
            if (flowobject == null) return;
            // The walk runs only while the flag is false. MoniNodes is cleared before the walk, so
            // compilation starts from an empty list.
            if (false == flowobject.IsCompiledForModulsXmlCode)
            {
                flowobject.MoniNodes.Clear();
                CTreeListNode<CData_Modul> modulnode = flowobject.DataContainer_Modul.MTree.Root;
                _CompileOneModul(modulnode);
            }
            flowobject.IsCompiledForModulsXmlCode = true;
        }

        public bool CompileModulTreeToCode(CData_Modul modul)
        {
            CompileModul_Tree(modul);
            // The XML is read only after the tree pipeline has run on the module.
            string xml = mCIRMTreeCompile.GetXMLString(modul);
            modul.XMLString = xml;
            return true;
        }

        /// <summary>
        /// Returns true whatever the flow compiler does.
        /// </summary>
        public bool CompileFlow(CData_Flow flow)
        {
            mCIRFlowCompile.Compile(flow);
            return true;
        }

        public string FormatXML(string xml)
        {
            return PubBase.formatXml(xml);
        }
    }
}
