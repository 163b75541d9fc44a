/*
 * Holds one dependency between two job names without modules: Name depends on Prev, cleaned like
 * BatchJobRela names so they match ImportJobInfo.Name.
 */
using System;
using FensaNia;

namespace Designer.UI.DialogWindow.ImportJob
{
    public class ImportJobRela
    {
        public string Name { get; set; }
        public string Prev { get; set; }

        public ImportJobRela(string name, string prev)
        {
            // Nulls become empty strings and quotes are stripped before the J_ prefix check.
            name = name ?? string.Empty;
            prev = prev ?? string.Empty;
            name = name.Trim('"');
            prev = prev.Trim('"');

            if (PubBase.base_ValidateUserInput(name, 15) == false)
            {
                name = string.Format("J_{0}", name);
            }
            if (PubBase.base_ValidateUserInput(prev, 15) == false)
            {
                prev = string.Format("J_{0}", prev);
            }
            this.Name = name;
            this.Prev = prev;
        }

        public override string ToString()
        {
            return string.Format("{0}依赖{1}", this.Name, this.Prev);
        }
    }
}
