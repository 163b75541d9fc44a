namespace CIRComm
{
    /// <summary>
    /// 加密类型
    /// </summary>
    public class EncryptType
    {
        /// <summary>
        /// 未加密
        /// </summary>
        public const string unencrypted = "A";

        /// <summary>
        /// 加密类型1
        /// </summary>
        public const string encrypted1 = "B";
    }
}
