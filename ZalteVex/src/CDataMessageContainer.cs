/*
 * Holds a list of message subscriptions that ignores repeats: Add skips an entry already present
 * according to ==. Clear empties the list in place, so a reference taken from List stays valid.
 */
namespace ZalteVex
{
    using FensaNia;
    using System.Collections.Generic;

    public class CDataMessageContainer
    {
        private List<CDataMessageSubscribe> mList;

        public CDataMessageContainer()
        {
            this.mList = new List<CDataMessageSubscribe>();
        }

        public List<CDataMessageSubscribe> List
        {
            get { return this.mList; }
        }

        public void Clear()
        {
            this.mList.Clear();
        }

        public void Add(CDataMessageSubscribe msg)
        {
            if (this.mList.Exists(c => c == msg)) 
            {
                return;
            }
            this.mList.Add(msg);
        }
    }
}
