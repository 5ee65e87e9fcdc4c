using System;
using System.Security.Cryptography;
using System.Text;

namespace LanlaLin.Code
{
    class HashCodeManager
    {
        /// <summary>
        /// Returns the MD5 hash of the UTF-8 bytes of input as a 32-character lowercase hex string.
        /// </summary>
        public static string GetMd5Hash(MD5 md5Hash, string input)
        {
            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" gives each byte exactly two lowercase digits, padded with a leading zero,
                // so the length is always twice the byte count.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
    }
}
