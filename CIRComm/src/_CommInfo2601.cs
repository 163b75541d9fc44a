/*
 * Request and reply for transaction 2601. The request lists flow IDs of a project with a record
 * count and an untyped tag; the reply returns a count and a CompileInfo list.
 */
using FensaNia;
using System.Collections.Generic;

namespace CIRComm
{
    public class SendInfo2601
    {
        protected int JYM = 2601;	// 交易码	9(4)
        public int svrid;// 服务器id
        public int appid;// 工程ID
        public int records; // 记录数
        public List<int> flowIdList;//流程ID
        public object tag;

        /// <summary>
        /// 清空操作
        /// </summary>
        public void clear()
        {
            //清空
            if (flowIdList == null)
            {
                // After clear the list is never null, so callers can add IDs without checking.
                flowIdList = new List<int>();
            }

            flowIdList.Clear(); 

            // The tag field is not reset.
            records = 0;
        }
    }
    
    public class RecvInfo2601
    {
        public ERetCode XYM;// 响应码
        public string retmsg;	// 响应文本
        public int records;// 流程数
        public List<CIRComm.CompileInfo> compileInfoList; //流程编译返回的信息集合

        /// <summary>
        /// 清空操作
        /// </summary>
        public void clear()
        {
            //清空
            if (compileInfoList == null) 
            {
                compileInfoList = new List<CompileInfo>(); 
            }

            // Empties the list but keeps records, XYM and retmsg from the previous use.
            compileInfoList.Clear();            
        }
    }

}
