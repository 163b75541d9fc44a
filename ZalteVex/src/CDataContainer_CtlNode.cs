/*
 * Holds the control nodes under a ZalteVex root, each with a unique name and a positive CtlID. Add
 * skips a repeated name or positive ID, and fills an ID of zero or less with the lowest free
 * number from GenCtlID. Remove takes a node out only if its name is found. Open empties the list
 * and seeds seven sample nodes only when the state was ostClose.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using FensaNia;

namespace ZalteVex
{
    [Serializable]
    public class CDataContainer_CtlNode
    {
        private List<CData_CtlNode> mList = new List<CData_CtlNode>();
        private EOptionState mOptionState;
        private ZalteVex mParent;

        /// <summary>
        /// Returns the smallest positive ID no node holds; with IDs 2 and 3 present it returns 1.
        /// </summary>
        private int GenCtlID()
        {
            int iCtlID = 1;
            while (true)
            {
                int flag = 0;

                for (int i = 0; i < mList.Count; i++)
                {
                    if (mList[i].CtlID == iCtlID)
                    {
                        flag = 1;
                        break;
                    }
                }

                if(flag == 0)
                {
                    return iCtlID;
                }

                iCtlID = iCtlID + 1;
            }
        }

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

        public List<CData_CtlNode> List
        {
            get
            {
                return mList;
            }
        }

        public List<CData_CtlNode> CtlNodes
        {
            get
            {
                // Builds a new list of MAgent, SAgent and Server nodes on each read, so adding to
                // the result does not change the container.
                return mList.FindAll(c => c.CtlNodeType == ECtlNodeType.cntMAgent || c.CtlNodeType == ECtlNodeType.cntSAgent || c.CtlNodeType == ECtlNodeType.cntServer);
            }
        }

        public CData_CtlNode GetByName(string name)
        {
            return mList.FirstOrDefault(c => c.Name == name);
        }

        public CData_CtlNode GetByID(int id)
        {
            return mList.FirstOrDefault(c => c.CtlID == id);
        }

        public void Add(CData_CtlNode ctlnode)
        {
            if (GetByName(ctlnode.Name) != null)
            {
                return;
            }

            // Parent is assigned before the ID check, so a node turned away for a taken ID still
            // points at this container.
            ctlnode.Parent = this;

            if (ctlnode.CtlID <= 0)
            {
                ctlnode.CtlID = GenCtlID();
            }
            else
            {
                if (GetByID(ctlnode.CtlID) != null)
                {
                    return;
                }
            }

            mList.Add(ctlnode);
        }

        public void Remove(CData_CtlNode ctlnode)
        {
            if (GetByName(ctlnode.Name) == null)
            {
                return;
            }

            mList.Remove(ctlnode);
            // Clearing the parameter only affects this method's copy of the reference; the
            // caller's variable is unchanged.
            ctlnode = null;
        }

        public List<CData_CtlNode> Open()
        {
            // The list is emptied on every call. Because the constructor starts in ostOpen, Open
            // on a fresh container returns an empty list. Seeded nodes bypass Add and keep a CtlID
            // of 0.
            mList.Clear();
            if (mOptionState == EOptionState.ostClose)
            {
                CData_CtlNode myCtlNode = new CData_CtlNode(this);
                myCtlNode.Name = "emnode";
                mList.Add(myCtlNode);
                myCtlNode = new CData_CtlNode(this);
                myCtlNode.Name = "server1";
                mList.Add(myCtlNode);
                myCtlNode = new CData_CtlNode(this);
                myCtlNode.Name = "server2";
                mList.Add(myCtlNode);
                myCtlNode = new CData_CtlNode(this);
                myCtlNode.Name = "magent11";
                mList.Add(myCtlNode);
                myCtlNode = new CData_CtlNode(this);
                myCtlNode.Name = "magent12";
                mList.Add(myCtlNode);
                myCtlNode = new CData_CtlNode(this);
                myCtlNode.Name = "sagent111";
                mList.Add(myCtlNode);
                myCtlNode = new CData_CtlNode(this);
                myCtlNode.Name = "sagent112";
                mList.Add(myCtlNode);
            }
            mOptionState = EOptionState.ostOpen;
            return mList;
        }

        public CDataContainer_CtlNode(ZalteVex parent)
        {
            mOptionState = EOptionState.ostOpen;
            mParent = parent;
        }
    }
}
