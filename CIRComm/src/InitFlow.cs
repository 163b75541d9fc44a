namespace CIRComm
{
    /// <summary>
    /// 初始化容器
    /// </summary>
    public class InitFlow
    {
        /// <summary>
        /// 数据中心
        /// </summary>
        ZalteVex.ZalteVex mZalteVex;

        /// <summary>
        /// 初始化容器
        /// </summary>
        public void initFlow()
        {

        }

        /// <summary>
        /// Keeps the shared data center passed in; initFlow currently does nothing.
        /// </summary>
        public InitFlow(ZalteVex.ZalteVex zaltevex)
        {
            mZalteVex = zaltevex;
        }
    }
}
