/*
 * Records the privileges forbidden on one Tcc and converts them to and from a tccps XML element.
 * Each forbidden privilege appears there as a child named after its enum member, with the text
 * off. CDataContainer_ControlPri loads these entries from XML and writes them back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using FensaNia;

namespace ZalteVex
{
    public class ZalteVex_ControlPri:IDisposable
    {
        string tccName;

        public string TccName {
            get { return tccName; }
            set { tccName = value; }
        }

        public List<ETccPrivilege> forbidden_tccpri;
        public List<EJobPrivilege> forbidden_jobpri;



        public ZalteVex_ControlPri() {             forbidden_tccpri = new List<ETccPrivilege>();
            forbidden_jobpri  = new List<EJobPrivilege>();
        }

        public string ToXml() {
            StringBuilder sb_pri = new StringBuilder();
            // Element names are the enum names lower-cased, so a member named Stop would become
            // <stop>off</stop>. Tcc privileges are written before job privileges.
            forbidden_tccpri.ForEach(c=>{
                sb_pri.AppendLine(string.Format(@"<{0}>off</{0}>",c.ToString().ToLower()));
            });
            forbidden_jobpri.ForEach(c=>{
                sb_pri.AppendLine(string.Format(@"<{0}>off</{0}>", c.ToString().ToLower().ToString()));
            });
                       
            return string.Format(
@"<tccps>
                                        <tccname>{0}</tccname>{1}
                                   </tccps>",
                tccName,
                sb_pri
                );
        }
        /// <summary>
        /// After this both lists are null, so ToXml or the container's Count checks throw.
        /// </summary>
        public void Dispose() {
            forbidden_tccpri.Clear();
            forbidden_tccpri = null;
            forbidden_jobpri.Clear();
            forbidden_jobpri = null;
        }

        internal static ZalteVex_ControlPri Load(XmlNode tccps_node) {
            // Returns null when there is no non-empty tccname child, and the container then drops
            // the entry.
            if (tccps_node == null) { return null; }
            var tccnames = tccps_node.SelectSingleNode(@"tccname");
            if (tccnames == null || string.IsNullOrEmpty(tccnames.InnerText)) { return null; }

            ZalteVex_ControlPri controlPri = new ZalteVex_ControlPri();
            controlPri.TccName = tccnames.InnerText;
            foreach (XmlNode node in tccps_node.ChildNodes) {
                            // The upper-cased element name must equal an enum member name exactly,
                            // so only members spelled entirely in capitals can match. The tccname
                            // element goes through the same test and is skipped unless some enum
                            // has a TCCNAME member.
                            string name = node.Name.ToUpper();
                            // The value is compared lower-cased, so OFF and Off also count.
                            string pri = node.InnerText.ToLower();
                            //理论只有off值
                            if (ZalteVex_ControlPriDict.TccPriDict.ContainsKey(name) && pri == "off") {
                                // The Tcc dictionary is checked first, so a name found in both
                                // dictionaries lands here. A repeated element adds the same
                                // privilege twice.
                                controlPri.forbidden_tccpri.Add(ZalteVex_ControlPriDict.TccPriDict[name]);
                            }
                            else if (ZalteVex_ControlPriDict.JobPriDict.ContainsKey(name) && pri == "off") {
                                controlPri.forbidden_jobpri.Add(ZalteVex_ControlPriDict.JobPriDict[name]);
                            }
            }
            
            return controlPri;
        }
    }
}
