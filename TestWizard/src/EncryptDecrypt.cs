using System;
using System.Security.Cryptography;
using System.Text;

namespace TestWizard
{
    /// <summary>
    /// Encrypts the emergency answers. The AES key and IV are derived from the key string, so the
    /// same answer under the same key always gives the same text and can be checked again.
    /// </summary>
    public static class EncryptDecrypt
    {
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("Zalnofen.EmergencyLogin");

        public static string EncryptString(string plainText, string key)
        {
            using (var derive = new Rfc2898DeriveBytes(key, Salt, 10000))
            using (var aes = Aes.Create())
            {
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(plainText);
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
                }
            }
        }
    }
}
