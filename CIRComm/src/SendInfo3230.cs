/*
 * Request for 3230 with a deal type string and a container of jobs; clear() empties the container
 * but leaves dealtype as it was.
 */
using FensaNia;
using ZalteVex;
using System.Xml.Serialization;

namespace CIRComm
{
    public class SendInfo3230
    {
        protected int JYM = 3230;
        /// <summary>
        /// 类型:1--禁用,2--封锁,3--解封锁
        /// </summary>
        public string dealtype = "";
        /// <summary>
        /// 作业类容器
        /// </summary>
        public CDataDisableAndLockJobContainer container = new CDataDisableAndLockJobContainer();

        public void clear()
        {
            container.Clear();
        }
    }

}
