/*
 * Encrypts and decrypts text with AES under a key and IV fixed in the class. EnCrypt turns UTF-8
 * bytes into Base64 ciphertext and DeCrypt reverses it, both through Transform. The 32-byte key
 * gives AES-256, in Aes's default CBC mode with PKCS7 padding.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace IXVOTEC.MSRP.SystemConfig
{
    /// <summary>
    /// 密码加解密：AES 加密 UTF-8 文本，结果为 Base64 文本
    /// </summary>
    public static class MSRPCrypto
    {
        private static readonly byte[] m_Key = Encoding.ASCII.GetBytes("IXVOTEC.MSRP.SystemConfig.Crypto");
        private static readonly byte[] m_IV = Encoding.ASCII.GetBytes("MSRP.SystemConfi");

        public static string EnCrypt(string strText)
        {
            // Null is taken as empty text, which still encrypts to one 16-byte padding block, 24
            // Base64 characters.
            byte[] bText = Encoding.UTF8.GetBytes(strText ?? "");
            return Convert.ToBase64String(Transform(bText, true));
        }

        public static string DeCrypt(string strCipher)
        {
            return Encoding.UTF8.GetString(Transform(Convert.FromBase64String(strCipher ?? ""), false));
        }

        private static byte[] Transform(byte[] bInput, bool bEncrypt)
        {
            using (Aes pAes = Aes.Create())
            using (ICryptoTransform pTransform = bEncrypt ? pAes.CreateEncryptor(m_Key, m_IV) : pAes.CreateDecryptor(m_Key, m_IV))
            {
                return pTransform.TransformFinalBlock(bInput, 0, bInput.Length);
            }
        }
    }
}
