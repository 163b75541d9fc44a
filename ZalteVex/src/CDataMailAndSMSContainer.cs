/*
 * Keeps message records in one list, created in the constructor and handed out directly by List,
 * so callers can also change it without going through Add.
 */
using System.Collections.Generic;

namespace ZalteVex
{
    public class CDataMailAndSMSContainer
    {
        private List<CDataMailAndSMS> mList;

        public List<CDataMailAndSMS> List
        {
            get
            {
                return this.mList;
            }
        }

        public void Clear()
        {
            this.mList.Clear();
        }

        public void Add(CDataMailAndSMS msg)
        {
            // == is reference equality for this class, so only the very same instance is skipped.
            if (this.mList.Exists((CDataMailAndSMS c) => c == msg))
                return;
            this.mList.Add(msg);
        }

        public CDataMailAndSMSContainer()
        {
            this.mList = new List<CDataMailAndSMS>();
        }
    }
}
