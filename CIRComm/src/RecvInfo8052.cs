using FensaNia;
using ZalteVex;
namespace CIRComm
{
    /// <summary>
    /// 获取单一用户详细信息 返回包
    /// </summary>
    public class RecvInfo8052
    {
        public string userInfoXML;
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
        /// <summary>
        /// 返回信息
        /// </summary>
        public string retmsg;
    }
}
