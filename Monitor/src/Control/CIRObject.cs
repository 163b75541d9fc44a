/*
 * Holds four plain values for one record, an integer Type and three name strings, each behind a
 * get/set property with no checks, so any value, including null, is accepted.
 */
using System;

namespace Monitor.Control
{
    public class CIRObject
    {
        private int type;
        private string appname;
        private string tccname;
        private string modulname;
        public int Type
        {
            get { return type; }
            set { type = value; }
        }
        public string Appname
        {
            get { return appname; }
            set { appname = value; }
        }

        public string Tccname
        {
            get { return tccname; }
            set { tccname = value; }
        }

        public string Modulname
        {
            get { return modulname; }
            set { modulname = value; }
        }
    }
}
