/*
 * Encrypts and decrypts message bytes with DES in CBC mode. Encrypt runs DES over the buffer and
 * returns the ciphertext as Base64 text in ASCII bytes; Decrypt undoes those steps in reverse
 * order. Both go through Transform, which builds a fresh provider on each call from the shared
 * static Key.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace CIRComm
{
    /// <summary>
    /// 通讯报文加解密（加密类型"B"）：DES/CBC，密文以Base64文本传送，经Encoding.Default转换、去空格后不变
    /// </summary>
    public class CIREncrypt
    {
        /// <summary>
        /// Must be exactly 8 ASCII characters, because its bytes serve as both the DES key and the
        /// IV, and DES takes 8 bytes for each.
        /// </summary>
        public static string Key = "CIRCOMM8"; //加解密秘钥，要求为8位，服务端相同

        public byte[] Encrypt(byte[] buffer)
        {
            return Encoding.ASCII.GetBytes(Convert.ToBase64String(Transform(buffer, true)));
        }

        public byte[] Decrypt(byte[] buffer)
        {
            // The input must be valid Base64 ASCII text, or FromBase64String throws
            // FormatException.
            return Transform(Convert.FromBase64String(Encoding.ASCII.GetString(buffer)), false);
        }

        private static byte[] Transform(byte[] data, bool encrypt)
        {
            using (DESCryptoServiceProvider DES = new DESCryptoServiceProvider())
            {
                DES.Key = DES.IV = Encoding.ASCII.GetBytes(Key);
                ICryptoTransform t = encrypt ? DES.CreateEncryptor() : DES.CreateDecryptor();
                // TransformFinalBlock adds the provider's default padding (PKCS7) on encrypt and
                // strips it on decrypt, so a wrong key or corrupted data throws
                // CryptographicException.
                return t.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
