/*
 * Keeps failure records, adding each object only once, and builds a ten-step chart axis from the
 * largest ErrCount. Clear and List work directly on the single stored list.
 */
using System.Collections.Generic;
using System.Linq;
using CIRResources;

namespace ZalteVex
{
    /// <summary>
    /// 异常作业统计 容器.
    /// </summary>
    public class CDataTopExceptionContainer
    {
        private List<CDataTopException> mList;

        public int[] ValueRange
        {
            get 
            {
                if (mList.Count == 0)
                    return new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

                // Example: a max of 12 gives header 2, count 2, inthead 20 and step 2, so 2 to 20.
                // A max of 95 gives header 10, count 3, inthead 100, so 10 to 100. A single-digit
                // max from 0 to 8 gives an inthead that is not divisible by 10, so the result is 1
                // to 10.
                int max = mList.Max(c => c.ErrCount);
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
                    return new int[]{1, 2, 3, 4, 5, 6, 7, 8, 9, 10};
            }
        }

        public List<CDataTopException> List
        {
            get { return mList; }
        }

        public void Clear()
        {
            mList.Clear();
        }

        public void Add(CDataTopException msg)
        {
            if (mList.Exists(c => c == msg))
                return;
            mList.Add(msg);
        }

        public CDataTopExceptionContainer()
        {
            mList = new List<CDataTopException>();
        }
    }
}
