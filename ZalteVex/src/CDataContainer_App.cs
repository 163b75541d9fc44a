/*
 * Keeps the list of applications under a ZalteVex root and gives each a numeric ID. Add drops an
 * app whose name or positive ID is already present, and gives an app with an ID of zero or less
 * the lowest unused positive ID from GenAppID before linking it to this container. Open clears the
 * list and seeds two sample apps only when the state is ostClose, then marks the container open.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using FensaNia;

namespace ZalteVex
{
    [Serializable]
    public class CDataContainer_App
    {
        //泛型链表List<T> 相当于ArrayList，但其包含的元素值是同一得数据类型
        private List<CData_App> mList;
        private EOptionState mOptionState;
        private ZalteVex mParent;

        /// <summary>
        /// Counts up from 1 and returns the first value no app uses; with IDs 1, 2 and 4 taken it
        /// returns 3.
        /// </summary>
        private int GenAppID()
        {
            int iAppID = 1;
            while (true)
            {
                int flag = 0;
                for (int i = 0; i < mList.Count; i++)
                {
                    if (mList[i].AppID == iAppID)
                    {
                        flag = 1;
                        break;
                    }
                }
                //如果flag==0，说明存在的appid不包含iAppID的值，直接返回iAppID的值
                if (flag == 0)
                {
                    return iAppID;
                }
                iAppID = iAppID + 1;

            }
        }

        //状态
        public EOptionState OptionState
        {
            get
            {
                return mOptionState;
            }
        }
        public ZalteVex Parent
        {
            get
            {
                return mParent;
            }
        }
        public List<CData_App> List
        {
            get
            {
                return mList;
            }
        }

        public CData_App GetByName(string name)
        {
            return mList.FirstOrDefault(c => c.AppName == name);
        }

        public CData_App GetByID(int id)
        {
            return mList.FirstOrDefault(c => c.AppID == id);
        }

        //将引出不重复的app 放入链表mList中
        public void Add(CData_App app)
        {
            // A duplicate is dropped without notice, so callers cannot tell from the call whether
            // the app was stored.
            if (GetByName(app.AppName) != null)
            {
                return;
            }

            //设置appid
            if (app.AppID <= 0)
            {
                // An ID of zero or less means unassigned, including the -1 every new CData_App
                // starts with.
                app.AppID = GenAppID();
            }
            else
            {
                if (GetByID(app.AppID) != null)
                {
                    return;
                }
            }

            //设置链表的parent
            app.Parent = this;
            mList.Add(app);
        }

        //打开 找到列表
        public List<CData_App> Open()
        {
            if (mOptionState == EOptionState.ostClose)
            {
                // The seeded apps bypass Add, so they keep their default AppID of -1 instead of
                // getting a generated one.
                mList.Clear();
                CData_App app1 = new CData_App(this);
                app1.AppName = "OCRM";
                mList.Add(app1);
                CData_App app2 = new CData_App(this);
                app2.AppName = "ECIF";
                mList.Add(app2);
                mOptionState = EOptionState.ostOpen;
            }

            return mList;
        }

        public CDataContainer_App(ZalteVex parent)
        {
            mList = new List<CData_App>();
            mOptionState = EOptionState.ostOpen;
            mParent = parent;
        }
    }
}
