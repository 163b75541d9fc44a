/*
 * Records one dependency read from an import: job Self in module SelfModule waits on job Prev in
 * module PrevModule. BatchJobInfo.AddDoneRela stores these, and SetDoneLeanAttr turns one into a
 * start condition.
 */
using System;
using FensaNia;

namespace Designer.UI.DialogWindow.ImportJob
{
    public class BatchJobRela
    {
        public string SelfModule { get; private set; }
        public string Self { get; private set; }
        public string PrevModule { get; private set; }
        public string Prev { get; private set; }

        /// <summary>
        /// 是否是模块与模块之间依赖
        /// </summary>
        public bool IsOutRela { get { return !SelfModule.Equals(PrevModule); } }

        public BatchJobRela(string selfmodule, string self, string prevmodule, string prev)
        {
            // Nulls become empty strings, and surrounding quote marks are stripped before the name
            // check, so neither the check nor the stored text carries quotes.
            selfmodule = selfmodule ?? string.Empty;
            self = self ?? string.Empty;
            prevmodule = prevmodule ?? string.Empty;
            prev = prev ?? string.Empty;
            selfmodule = selfmodule.Trim('"');
            self = self.Trim('"');
            prevmodule = prevmodule.Trim('"');
            prev = prev.Trim('"');

            // Only job names get the J_ prefix, by the same rule as BatchJobInfo, so Self and Prev
            // match node names; module names are kept as given.
            if (PubBase.base_ValidateUserInput(self, 15) == false)
            {
                self = string.Format("J_{0}", self);
            }
            if (PubBase.base_ValidateUserInput(prev, 15) == false)
            {
                prev = string.Format("J_{0}", prev);
            }

            this.SelfModule = selfmodule;
            this.Self = self;
            this.PrevModule = prevmodule;
            this.Prev = prev;
        }

        public override string ToString()
        {
            return string.Format("{0}/{1}依赖{2}/{3}", SelfModule, Self, PrevModule, Prev);
        }
    }
}
