using System.Collections.Generic;
using FensaNia;
using ZalteVex;
using System.Xml.Serialization;

namespace CIRComm
{
    //本地处理
    public class LocalDeal1104 : ILocalDeal
    {
        #region ILocalDeal 成员
        /// <summary>
        /// Answers 1104 locally with an empty list and success, without contacting the server.
        /// </summary>
        public void run()
        {
            List<StructPara> l = new List<StructPara>();
            CommInfo.mRecvInfo1104.list = l;
            CommInfo.mRecvInfo1104.XYM = ERetCode.success;
        }
        #endregion
    }
}
