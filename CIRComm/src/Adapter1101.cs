/*
 * Adapter for request 1101 that overrides both message hooks of AdapterBase but only forwards each
 * one to the base, adding no body of its own.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 1101.调度层连接数据库通讯适配器
    /// </summary>
    public class Adapter1101 : AdapterBase
    {
        /// <summary>
        /// 从服务端获取返回信息中请求组合有效的信息，该方法由子类复写以完成对方法的扩展
        /// </summary>
        protected override void GetRemotoRecvInfo()
        {
            // Only the base receive handling runs, so nothing specific to 1101 is read into
            // CommInfo.
            base.GetRemotoRecvInfo();
        }

        /// <summary>
        /// 向服务端更新请求的发送信息
        /// </summary>
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
        }

        #region 构造函数
        /// <summary>
        /// 1101.调度层连接数据库通讯适配器构造函数
        /// </summary>
        /// <param name="localDeal">本地事务处理接口</param>
        public Adapter1101(ILocalDeal localDeal)
            : base(localDeal)
        { }
        #endregion
    }
}
