/*
 * Encrypts and decrypts strings with DES and writes the ciphertext as hyphen-separated hex. The
 * one-argument overloads use the shared Key field. Decryption needs the same key and the same text
 * encoding that were used to encrypt.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace FensaNia
{
    public static class StringDES
    {
        /// <summary>
        /// Public and writable, so changing it affects every later call of the one-argument
        /// overloads.
        /// </summary>
        public static string Key = "CHANGEME"; //加解密秘钥

        /// <summary>
        /// 生成密钥
        /// </summary>
        /// <returns></returns>
        public static string GenerateKey()
        {
            DESCryptoServiceProvider desCrypto = (DESCryptoServiceProvider)DESCryptoServiceProvider.Create();

            // Returns the provider's randomly generated key bytes read as ASCII text.
            return ASCIIEncoding.ASCII.GetString(desCrypto.Key);
        }
        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="sInputString">原字符串</param>
        /// <returns>加密后字符串</returns>
        public static string EncryptString(string sInputString)
        {
            return EncryptString(sInputString, Key);
        }
        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="sInputString">原字符串</param>
        /// <param name="sKey">加密密钥，要求为8位</param>
        /// <returns>加密后字符串</returns>
        public static string EncryptString(string sInputString, string sKey)
        {
            byte[] data = System.Text.Encoding.Default.GetBytes(sInputString);

            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();

            // The key serves as both the DES key and the IV. DES needs exactly 8 bytes, so sKey
            // must be 8 ASCII characters or the assignment throws.
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);

            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);

            ICryptoTransform desencrypt = DES.CreateEncryptor();

            byte[] result = desencrypt.TransformFinalBlock(data, 0, data.Length);

            // With the default CBC mode and PKCS7 padding, the output is a multiple of 8 bytes;
            // for example, 5 input bytes give 8 bytes, written as 8 hex pairs joined by hyphens.
            return BitConverter.ToString(result);
        }

        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="sInputString">待解密字符串</param>
        /// <returns>解密后字符串</returns>
        public static string DecryptString(string sInputString)
        {
            return DecryptString(sInputString, Key);
        }
        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="sInputString">待解密字符串</param>
        /// <param name="sKey">解密密钥，要求为8位,和加密密钥相同</param>
        /// <returns>解密后字符串</returns>
        public static string DecryptString(string sInputString, string sKey)
        {
            // Splits on hyphens and spaces and parses each piece as one hex byte, reversing
            // BitConverter.ToString. An empty piece or a pair that is not hex makes byte.Parse
            // throw.
            string[] sInput = sInputString.Split("- ".ToCharArray());

            byte[] data = new byte[sInput.Length];

            for (int i = 0; i < sInput.Length; i++)
            {
                data[i] = byte.Parse(sInput[i], System.Globalization.NumberStyles.HexNumber);
            }

            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();

            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);

            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);

            ICryptoTransform desencrypt = DES.CreateDecryptor();

            byte[] result = desencrypt.TransformFinalBlock(data, 0, data.Length);

            return System.Text.Encoding.Default.GetString(result);
        }
    }
}
