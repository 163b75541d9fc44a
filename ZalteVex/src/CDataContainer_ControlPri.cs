/*
 * Holds one group's per-Tcc control privileges, each entry naming a Tcc and the privileges
 * forbidden on it. LoadControlPris replaces the list from XML with an allps root, keeping only
 * entries whose Tcc name matches a flow known to the owning ZalteVex. ToXml writes the list back
 * in the same shape.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using FensaNia;
namespace ZalteVex {
    public class CDataContainer_ControlPri : IDisposable {
        private List<ZalteVex_ControlPri> mList;
        private CData_Group mParent;
        public CDataContainer_ControlPri(CData_Group _parent) {
            mParent = _parent;
            mList = new List<ZalteVex_ControlPri>();
        }


        public ZalteVex_ControlPri Find(string tccname) {
            // Ordinal, case-sensitive match that returns the first entry; a null tccname throws.
            return mList.Find(c => tccname.Equals(c.TccName));
        }

        public void NewTccPri(ZalteVex_ControlPri controlPri) {
            mList.Add(controlPri);
        }

        /// <summary>
        /// Neither overload checks for an existing entry with the same name, so Find keeps
        /// returning the older one.
        /// </summary>
        public ZalteVex_ControlPri NewTccPri(string flowName) {
            ZalteVex_ControlPri newPri = new ZalteVex_ControlPri();
            newPri.TccName = flowName;
            mList.Add(newPri);
            return newPri;
        }

        
        private CData_Flow findTcc(string tccname) {
            // Walks from group to group container to ZalteVex, so the owning group must sit in a
            // container that has a parent.
            return this.mParent.Parent.Parent.GetAllCData_Flow().Find(c => c.FlowName == tccname);
        }

        public bool LoadControlPris(string xmlPri) {
            // The list is cleared first, so if parsing throws part-way, false is returned with
            // only the entries read so far.
            mList.Clear();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try {
                xmlDoc.LoadXml(xmlPri);
                // Only a document element named allps matches, so any other root makes the method
                // return false.
                XmlNodeList allps_nodes = xmlDoc.SelectNodes(@"allps");
                if (allps_nodes.Count != 1) {
                    return false;
                }
                XmlNode allps_node = allps_nodes[0];
                if (allps_node.ChildNodes.Count > 0) {
                    foreach (XmlNode node in allps_node.ChildNodes) {
                        ZalteVex_ControlPri controlPri = ZalteVex_ControlPri.Load(node);
                        CData_Flow tcc = controlPri != null ? findTcc(controlPri.TccName) : null;
                        if (controlPri != null&&tcc!=null) {
                            mList.Add(controlPri);
                        }
                    }
                }
            }
            catch (Exception) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 返回分组的管控权限
        /// </summary>
        /// <returns></returns>
        public string ToXml() {
            StringBuilder sb_list = new StringBuilder();

            foreach (var item in mList) {
                // Entries with nothing forbidden are left out, so they do not survive a save and
                // reload.
                if (item.forbidden_jobpri.Count != 0 || item.forbidden_tccpri.Count != 0) {
                    sb_list.AppendLine(item.ToXml());
                }
            }
            return PubBase.formatXml(string.Format(
@"<allps>
                                       {0}
                                   </allps>",
sb_list));
        }

        /// <summary>
        /// After this the list is null and every other member throws.
        /// </summary>
        public void Dispose() {
            mList.Clear();
            mList = null;
        }


        public void Clear() {
            mList.Clear();
        }
    }
}
