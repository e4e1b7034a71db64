/*
 * Hashes a byte array with MD5 and returns the digest as uppercase hex text.
 */
using System;

namespace AutoMD5
{
    class MD5Encrpto
    {
        public static string MD5Encrypt(byte[] inputByteArray)
        {
            var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            string MD5Hash = BitConverter.ToString(md5.ComputeHash(inputByteArray));
            // Strips BitConverter's dashes, leaving 32 characters.
            MD5Hash = MD5Hash.Replace("-", "");
            return MD5Hash;
        }
    }
}
