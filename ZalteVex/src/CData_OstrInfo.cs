/*
 * Describes one named resource and the users that refer to it, each user being an app, flow and
 * job name triple. AddUser and DelUser compare users by those three names rather than by
 * reference. As a result a duplicate is not added twice, and a freshly built probe object can
 * remove a stored user.
 */
using System;
using System.Collections.Generic;
using CIRResources;

namespace ZalteVex
{
    [Serializable]
    public class CData_OstrInfo
    {
        private string mOstrName;

        /// <summary>
        /// 资源名
        /// </summary>
        public string OstrName
        {
            get { return mOstrName; }
            set { mOstrName = value; }
        }

        private EOstrUserFlag mOstrUserFlag;

        public EOstrUserFlag OstrUserFlag
        {
            get { return mOstrUserFlag; }
            set { mOstrUserFlag = value; }
        }

        CDataContainer_OstrInfo mParent;

        private List<OstrUser> mOstrUserList = new List<OstrUser>();

        /// <summary>
        /// 资源使用者
        /// </summary>
        public List<OstrUser> OstrUserList
        {
            get { return mOstrUserList; }
        }

        public CData_OstrInfo(CDataContainer_OstrInfo parent)
        {
            mParent = parent;
        }

        #region Ostr
        /// <summary>
        /// 通过资源名添加资源
        /// </summary>
        /// <param name="user">资源使用者</param>
        public void AddUser(OstrUser user)
        {
            // Adding a new user sets the flag to useed; DelUser leaves the flag as it is.
            if (!(mOstrUserList.Exists(c => c.AppName == user.AppName && c.FlowName == user.FlowName && c.JobName == user.JobName)))
            {
                mOstrUserFlag = EOstrUserFlag.useed;
                mOstrUserList.Add(user);
            }
        }

        /// <summary>
        /// 通过资源名删除资源
        /// </summary>
        /// <param name="user">资源使用者</param>
        public void DelUser(OstrUser user)
        {
            // Removes only the first match; AddUser keeps the triples unique, so at most one user
            // can match.
            OstrUser mUser = mOstrUserList.Find(c => c.AppName == user.AppName && c.FlowName == user.FlowName && c.JobName == user.JobName);
            if (mUser != null)
            {
                mOstrUserList.Remove(mUser);
            }
        }
        #endregion
    }
}
