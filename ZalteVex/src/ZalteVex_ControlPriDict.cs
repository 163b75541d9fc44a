/*
 * Maps each EJobPrivilege and ETccPrivilege member name to its value, so ZalteVex_ControlPri.Load
 * can look up XML element names.
 */
using System;
using System.Collections.Generic;
namespace ZalteVex {
    public class ZalteVex_ControlPriDict {
        public static Dictionary<string, EJobPrivilege> JobPriDict {
            get {
                // A new dictionary is built on every access. Two members sharing one value would
                // produce the same name twice and make Add throw.
                Dictionary<string, EJobPrivilege> tmpJobPriDict = new Dictionary<string, EJobPrivilege>(); ;
                foreach (EJobPrivilege p in Enum.GetValues(typeof(EJobPrivilege))) {
                    tmpJobPriDict.Add(p.ToString(), p);
                }
                return tmpJobPriDict;
            }
        }

        public static Dictionary<string, ETccPrivilege> TccPriDict {
            get {
                Dictionary<string, ETccPrivilege> tmpTccPriDict = new Dictionary<string, ETccPrivilege>();;
                foreach (ETccPrivilege p in Enum.GetValues(typeof(ETccPrivilege))) {
                    tmpTccPriDict.Add(p.ToString(), p);
                }
                return tmpTccPriDict;
            }
        }
    }
}
