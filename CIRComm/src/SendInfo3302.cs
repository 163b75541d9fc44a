using FensaNia;
using ZalteVex;
namespace CIRComm
{
    /// <summary>
    /// Request 3302, which sets a job's priority within a flow.
    /// </summary>
    public class SendInfo3302
    {
        protected int JYM = 3302;
        /// <summary>
        /// 作业流编号
        /// </summary>
        public int flowid;
        /// <summary>
        /// 作业名称
        /// </summary>
        public string jobname;
        /// <summary>
        /// 优先级
        /// </summary>
        public int priority = 10;
        /// <summary>
        /// 拆分号
        /// </summary>
        public string spliteno = "1";
        /// <summary>
        /// Puts priority back to 10; spliteno keeps its value rather than returning to "1".
        /// </summary>
        public void clear()
        {
            priority = 10;

        }
    }

}
