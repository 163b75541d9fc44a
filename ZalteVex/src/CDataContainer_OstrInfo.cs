/*
 * Keeps a list of CData_OstrInfo entries, one per resource name, each holding the users of that
 * resource. A user is a triple of app, flow and job names. AddOstr looks an entry up through
 * GetByName, creates and appends one if none exists, then adds a user stamped with the container's
 * mAppName. DelUserOstr removes a matching user, and DelOstr removes an entry only when it has no
 * users left. Open fills the list through AddTestData, marks the state ostOpen and returns the
 * live list.
 */
using System;
using System.Linq;
using CIRResources;

namespace ZalteVex
{
    [Serializable]
    public class CDataContainer_OstrInfo
    {
        private string mAppName;
        EOptionState mOptionState;
        CData_CtlNode mParent;

        /// <summary>
        /// Adds four users under two resource names, so AddOstr creates two entries and attaches
        /// two users to each.
        /// </summary>
        void AddTestData()
        {
            AddOstr("ostr1", "ecifflow1", "job1");
            AddOstr("ostr1", "ecifflow1", "job3");
            AddOstr("ostr2", "ecifflow1", "job4");
            AddOstr("ostr2", "ecifflow1", "job6");
        }

        System.Collections.Generic.List<CData_OstrInfo> mList = new System.Collections.Generic.List<CData_OstrInfo>();

        public EOptionState OptionState
        {
            get
            {
                return mOptionState;
            }
        }

        public CData_CtlNode Parent
        {
            get
            {
                return mParent;
            }
        }

        private string AppName
        {
            get
            {
                return mAppName;
            }
        }

        public System.Collections.Generic.List<CData_OstrInfo> List
        {
            get { return mList; }
        }

        public CData_OstrInfo GetByName(string name)
        {
            // Linear search that returns the first entry whose OstrName equals name, or null if
            // none does. AddOstr reuses an existing entry rather than adding a second one, so
            // names stay unique.
            return (from CData_OstrInfo c in mList where c.OstrName == name select c).
                FirstOrDefault();
        }

        public CData_OstrInfo AddOstr(string ostrname, string flowname, string jobname)
        {
            CData_OstrInfo mOstr = GetByName(ostrname);
            if (mOstr == null)
            {
                mOstr = new CData_OstrInfo(this);
                mOstr.OstrName = ostrname;
                mList.Add(mOstr);
            }
            // With a null flowname the call only makes sure the entry exists and returns it,
            // without adding a user.
            if (flowname != null)
            {
                OstrUser user = new OstrUser();
                user.AppName = this.mAppName;
                user.FlowName = flowname;
                user.JobName = jobname;
                mOstr.AddUser(user);
            }
            return mOstr;
        }

        public void DelUserOstr(string ostrname, string flowname, string jobname)
        {
            CData_OstrInfo mOstr = GetByName(ostrname);
            if (mOstr == null) return;
            // Builds a probe user with the same three names. DelUser matches on those names rather
            // than on reference, so a fresh object is enough.
            OstrUser user = new OstrUser();
            user.AppName = this.mAppName;
            user.FlowName = flowname;
            user.JobName = jobname;
            mOstr.DelUser(user);
        }

        public CData_OstrInfo DelOstr(string ostrname)
        {
            CData_OstrInfo mOstr = GetByName(ostrname);
            if (mOstr == null) return null;
            // An entry that still has users is kept and null is returned, the same result as for
            // an unknown name.
            if (mOstr.OstrUserList.Count > 0) return null;
            mList.Remove(mOstr);
            return mOstr;
        }


        public System.Collections.Generic.List<CData_OstrInfo> Open()
        {
            // Each call adds the test users again, but AddUser skips users whose names already
            // match, so repeated calls do not add duplicates.
            AddTestData();
            mOptionState = EOptionState.ostOpen;
            return mList;
        }

        /// <summary>
        /// Only the parent is stored here; the option state keeps its default until Open runs.
        /// </summary>
        public CDataContainer_OstrInfo(CData_CtlNode parent)
        {
            mParent = parent;

        }
    }
}
