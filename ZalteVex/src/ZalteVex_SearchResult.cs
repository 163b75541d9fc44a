/*
 * One search hit: a message and a line number tied to a module, with the app, flow and module
 * names read from that module when asked. Because the names are read each time, renaming the
 * module changes what an existing result reports.
 */
using System;
using FensaNia;

namespace ZalteVex
{
    [Serializable]
    public class ZalteVex_SearchResult
    {
        private int mLineNo;
        private string mMessage;
        private CData_Modul mModul;

        /// <summary>
        /// 应用类名称
        /// </summary>
        public string AppName
        {
            get
            {
                // A result without a module, as built by the parameterless constructor, reports
                // null for all three names.
                if (mModul != null) return mModul.AppName;
                return null;
            }
        }

        /// <summary>
        /// 流程类名称
        /// </summary>
        public string FlowName
        {
            get
            {
                if (mModul != null) return mModul.FlowName;
                return null;
            }
        }

        /// <summary>
        /// 模块名称
        /// </summary>
        public string ModulName
        {
            get
            {
                if (mModul != null) return mModul.ModulName;
                return null;
            }
        }

        /// <summary>
        /// 行号
        /// </summary>
        public int LineNo
        {
            get
            {
                return mLineNo;
            }
            set
            {
                mLineNo = value;
            }
        }

        /// <summary>
        /// 信息
        /// </summary>
        public string Message
        {
            get
            {
                return mMessage;
            }
            set
            {
                mMessage = value;
            }
        }
        /// <summary>
        /// 构遗程摘要
        /// </summary>
        public ZalteVex_SearchResult()
        {
        }


        /// <summary>
        /// CDataContainer_SearchResult.Add uses this constructor to build a result from its three
        /// arguments.
        /// </summary>
        public ZalteVex_SearchResult(CData_Modul modul, int line, string msg)
        {
            mModul = modul;
            mLineNo = line;
            mMessage = msg;
        }
    }
}
