namespace CIRComm
{
    /// <summary>
    /// 获取容器信息
    /// </summary>
    public class RecvInfo1203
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
        /// 容器信息
        /// </summary>
        public string flowinfo;

        /// <summary>
        /// Does nothing, so flowinfo and retmsg keep their previous values.
        /// </summary>
        public void clear()
        {
        }

    }
}
