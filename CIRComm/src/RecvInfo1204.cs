namespace CIRComm
{
    /// <summary>
    /// 获取模块信息
    /// </summary>
    public class RecvInfo1204
    {
        /// <summary>
        /// 结果码
        /// </summary>
        public ERetCode XYM;

        /// <summary>
        /// 返回信息
        /// </summary>
        public string retmsg;

        /// <summary>
        /// 模块信息
        /// </summary>
        public string moduleinfo;

        /// <summary>
        /// Does nothing, so moduleinfo and retmsg keep their previous values.
        /// </summary>
        public void clear()
        {
        }

    }
}
