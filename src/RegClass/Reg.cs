/*
 * Derives a fixed machine code from host facts and, from any machine code, a matching registration
 * code. Both come from the same helper, which hashes UTF-8 text and keeps a short uppercase hex
 * prefix of the digest.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace RegClass
{
    /// <summary>
    /// 注册类：本机机器码和对应的注册码
    /// </summary>
    public class Reg
    {
        //注册码的固定盐
        private const string Salt = "SiemensPLC_print/RegClass";

        /// <summary>
        /// 创建本机机器码，同一台机器每次相同
        /// </summary>
        public string CreateCode()
        {
            // If /etc/machine-id is absent, the last part is empty and the code depends only on
            // machine name, processor count and OS version.
            string machineId = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
            string id = Environment.MachineName + ";" + Environment.ProcessorCount + ";" + Environment.OSVersion + ";" + machineId;
            return Hex(MD5.Create(), id);
        }

        /// <summary>
        /// 由机器码得到注册码（单向摘要，不能由机器码直接读出）
        /// </summary>
        public string GetCode(string code)
        {
            return Hex(SHA256.Create(), Salt + code);
        }

        private static string Hex(HashAlgorithm hash, string text)
        {
            byte[] digest = hash.ComputeHash(Encoding.UTF8.GetBytes(text));
            // Only the first 8 digest bytes are kept, each written as two uppercase hex digits, so
            // every code is 16 characters long.
            return string.Concat(digest.Take(8).Select(b => b.ToString("X2")));
        }
    }
}
