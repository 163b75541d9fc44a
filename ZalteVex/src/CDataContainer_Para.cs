/*
 * Holds the parameters (CData_Para) that belong to an app, a flow or another parent object, and
 * looks them up by ParaName. A container whose parent is a flow is seeded in its constructor with
 * a date-typed parameter named msystime. clear keeps that parameter and drops every other entry.
 * Add rejects a duplicate name by returning null. AppName and FlowName read through to the parent,
 * so each parameter can report where it belongs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CIRResources;
using FensaNia;

namespace ZalteVex
{
    [Serializable]
    public class CDataContainer_Para
    {

        #region 变量
        object mParent;

        EOptionState mOptionState;

        #endregion

        /// <summary>
        /// Empty, although Open still calls it when moving out of the closed state.
        /// </summary>
        void AddTestData()
        {
           
        }
        List<CData_Para> mList = new List<CData_Para>();

        public void clear()
        {
            // msystime is fetched before the list is cleared and added back afterwards, so it
            // survives; a container without it ends up empty.
            CData_Para mPara = GetByName("msystime");
            mList.Clear();
            if (mPara!=null)
                mList.Add(mPara);
        }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="parent">父对象</param>
        public CDataContainer_Para(object parent)
        {

            mParent = parent;
            // Only flow parents get the built-in msystime date parameter. Its empty ParaValue
            // never shows, because CData_Para returns the current time for that name.
            if (mParent is CData_Flow)
            {
                StructPara para = new StructPara();
                para.IsEncryption = false;
                para.ParaType = ParaType.date;
                para.ParaName = "msystime";
                para.ParaValue = "";
                para.Desc = string.Empty;
                this.Add(para);
            }
            // The constructor already sets the open state, so Open skips its closed-state branch
            // unless the state has become ostClose.
            mOptionState = EOptionState.ostOpen;

        }

        /// <summary>
        /// 父對象
        /// </summary>
        public object Parent
        {
            get
            {
                return mParent;
            }
        }

        /// <summary>
        /// 应用名称
        /// </summary>
        public string AppName
        {
            get
            {
                if (mParent == null) return null;
                if (mParent is CData_App)
                {
                    return (mParent as CData_App).AppName;
                }
                else if (mParent is CData_Flow)
                {
                    return (mParent as CData_Flow).AppName;
                }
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
                // A flow parent gives its own flow name and an app parent gives the fixed label
                // AllTcc. Any other non-null parent gives AllApp, and a null parent gives null.
                if (mParent == null) return null;
                if (mParent is CData_Flow)
                {
                    return (mParent as CData_Flow).FlowName;
                }
                else if (mParent is CData_App)
                {
                    return "AllTcc";
                }
                return "AllApp";
            }
        }

        /// <summary>
        /// 打开状态
        /// </summary>
        public EOptionState OptionState
        {
            get
            {
                return mOptionState;
            }
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        public List<CData_Para> List
        {
            get
            {
                // Each read replaces mList with a new list sorted by Type, so a list obtained
                // earlier is a separate object that later Add or Delete calls do not change.
                // OrderBy is stable, so parameters of the same type keep their insertion order.
                mList = mList.OrderBy(c=>c.Type).ToList();
                return mList;
            }
        }


        /// <summary>
        /// 根据数据名来获取对象
        /// </summary>
        /// <param name="name">数据名</param>
        /// <returns>数据对象</returns>
        public CData_Para GetByName(string name)
        {
            return (from CData_Para c in mList where c.ParaName == name select c).
                FirstOrDefault();
        }

        /// <summary>
        /// 根据名称来删除数据
        /// </summary>
        /// <param name="name">名称</param>
        public void Delete(string name)
        {
            // Removes only the first match; an unknown name is ignored without error.
            CData_Para mPara = (from CData_Para c in mList where c.ParaName == name select c).
                FirstOrDefault();
            if (mPara != null) mList.Remove(mPara);
        }


        /// <summary>
        /// 添加一个数据，返回null代表数据重名
        /// </summary>
        /// <param name="para">变量定义结构</param>
        /// <returns>变量对象</returns>
        public CData_Para Add(StructPara para)
        {
            // A name clash returns null and leaves the list unchanged; otherwise the new
            // CData_Para is created with this container as its parent.
            if (GetByName(para.ParaName) != null)
            {
                return null;
            }
            else
            {
                CData_Para mPara = new CData_Para(this, para);
                mList.Add(mPara);
                return mPara;
            }
        }



        public List<CData_Para> Open()
        {
            // Returns the live list, which the List getter replaces with a sorted copy on its next
            // read.
            if (mOptionState == EOptionState.ostClose)
            {
                AddTestData();
                mOptionState = EOptionState.ostOpen;
            }
            return mList;
        }

    }
}
