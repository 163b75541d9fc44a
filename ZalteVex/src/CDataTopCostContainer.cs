/*
 * Stores job-duration records, adding each object only once, and derives ten evenly spaced axis
 * values from the largest CurrTC.
 */
using System.Collections.Generic;
using System.Linq;
using CIRResources;

namespace ZalteVex
{
    /// <summary>
    /// 作业耗时统计 容器.
    /// </summary>
    public class CDataTopCostContainer
    {
        private List<CDataTopCost> mList;

        /// <summary>
        /// Rounds the largest value up by raising its leading digit and padding the rest with
        /// zeros, then returns ten steps of a tenth of that. Example: a max of 347 gives header 4,
        /// count 3, inthead 400 and step 40, so 40 to 400. A max of 9 gives inthead 10 and step 1.
        /// An empty list, or a single-digit max from 0 to 8 (5 gives 6, which is not divisible by
        /// 10), falls back to 1 to 10. A negative max makes int.Parse("-") throw.
        /// </summary>
        public int[] ValueRange
        {
            get 
            {
                if (mList.Count == 0)
                    return new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

                int max = mList.Max(c => c.CurrTC);
                string maxstr = max.ToString();
                int header = int.Parse(maxstr.Substring(0, 1)) + 1;
                int count = maxstr.Length + header.ToString().Length - 1;
                int inthead = int.Parse(header.ToString().PadRight(count, '0'));
                if (inthead % 10 == 0)
                {
                    int sd = inthead / 10;
                    return new int[] { sd, 2*sd, 3*sd, 4*sd, 5*sd, 6*sd, 7*sd, 8*sd, 9*sd, 10*sd };
                }
                else
                    return new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            }
        }

        public List<CDataTopCost> List
        {
            get { return mList; }
        }

        public void Clear()
        {
            mList.Clear();
        }

        public void Add(CDataTopCost msg)
        {
            if (mList.Exists(c => c == msg))
                return;
            mList.Add(msg);
        }

        public CDataTopCostContainer()
        {
            mList = new List<CDataTopCost>();
        }
    }
}
