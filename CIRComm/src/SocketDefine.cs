using FensaNia;

namespace CIRComm
{
    public static class SocketDefine
    {
        /// <summary>
        /// 通信超时时间
        /// </summary>
        public static int M_JYCL_TIMEOUT = 120000;

        /// <summary>
        /// 最大发送尝试次数
        /// </summary>
        public static int M_JYCL_RETRY = 3;

        /// <summary>
        /// 加密类型长度
        /// </summary>
        public static int M_JYCL_ENCRYTYPELEN = 1;

        /// <summary>
        /// 申报报文头长度
        /// </summary>
        public static int M_JYCL_BODYLEN = 30;

        /// <summary>
        /// 填充空格
        /// </summary>
        public static char M_JYCL_PADCHAR = ' ';

        /// <summary>
        /// 最大报文长度
        /// </summary>
        public static int M_JYCL_PKGLEN = 102400;

        /// <summary>
        /// 错误代码
        /// </summary>
        public static int M_RET_FAILURE = -1;

        /// <summary>
        /// 返回标志长度
        /// </summary>
        public static int M_JYCL_RET_LEN = 7;

        /// <summary>
        /// 返回标志
        /// </summary>
        public static string M_JYCL_RET_FLAG = "&@RET@&";

        /// <summary>
        /// 编码长度
        /// </summary>
        public static int M_JYCL_ENCODE_LEN = 11;

        /// <summary>
        /// One instance is shared by every encrypt and decrypt call.
        /// </summary>
        private static CIREncrypt encrypter = new CIREncrypt();

        /// <summary>
        /// The methods below default to "A", not to this value, so callers must pass it explicitly
        /// for it to apply.
        /// </summary>
        public static string CurrentEncryptType = "B";

        public enum SendType
        {
            WIND2UNIX = 0,
            WIND2WIND = 1
        }

        /// <summary>
        /// 报文加密
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="encryptType"></param>
        /// <returns></returns>
        public static byte[] Encrypt(byte[] buffer, string encryptType = "A")
        {
            // Only the exact string "A" skips encryption and returns the same array; null, "a" or
            // any other value goes through the cipher.
            if (encryptType == "A")
            {
                return buffer;
            }

            return encrypter.Encrypt(buffer);
        }

        /// <summary>
        /// 报文解密
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="encryptType"></param>
        /// <returns></returns>
        public static byte[] Decrypt(byte[] buffer, string encryptType = "A")
        {
            // Must match the type used to encrypt; "A" returns the input array itself.
            if (encryptType == "A")
            {
                return buffer;
            }

            return encrypter.Decrypt(buffer);
        }
    }
}
