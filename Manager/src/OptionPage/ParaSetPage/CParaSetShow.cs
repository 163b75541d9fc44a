/*
 * Wraps one CData_Para record for display. ID and CtlNodeName are kept in the wrapper itself,
 * while the other properties read and write straight through to the wrapped record.
 */
using ZalteVex;
using CIRUI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Manager.OptionPage.ParaSetPage
{
    public class CParaSetShow
    {
        /// <summary>
        /// Held only in this wrapper, not in mDataPara, like mCtlNodeName.
        /// </summary>
        private int mID;
        /// <summary>
        /// 保存节点类型和名称
        /// </summary>
        private string mCtlNodeName;

        /// <summary>
        /// Shared by every pass-through property, so a set through any of them changes the record
        /// itself.
        /// </summary>
        private CData_Para mDataPara;

        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get { return mID; }
            set { mID = value; }
        }
        /// <summary>
        /// 保存节点类型和名称
        /// </summary>
        public string CtlNodeName
        {
            get { return mCtlNodeName; }
            set { mCtlNodeName = value; }
        }

        public string ParaName
        {
            get { return mDataPara.ParaName; }
            set { mDataPara.ParaName = value; }
        }

        public string ParaValue
        {
            get { return mDataPara.ParaValue; }
            set { mDataPara.ParaValue = value; }
        }

        public bool Encry
        {
            get { return mDataPara.IsEncryption; }
            set { mDataPara.IsEncryption = value; }
        }

        /// <summary>
        /// Read-only here; the text comes from the wrapped record.
        /// </summary>
        public string EncryDesc
        {
            get { return mDataPara.EncrDesc; }
        }

        public ParaType Type
        {
            get { return mDataPara.Type; }
            set { mDataPara.Type = value; }
        }

        /// <summary>
        /// Read-only here, like EncryDesc.
        /// </summary>
        public string TypeDesc
        {
            get { return mDataPara.TypeDesc; }
        }

        public CParaSetShow()
        {
            // Created up front so the pass-through properties never touch a null record.
            mDataPara = new CData_Para();
        }
    }
}
