using System;
using System.Security.Cryptography;
using System.Text;

namespace Basketball.Helpers
{
    /// <summary>
    /// Encrypts score strings (and the game id sent with them) with AES, so the local scores file
    /// and the posts to the leaderboard server do not carry plain numbers. Key and IV are derived
    /// once from a fixed pass phrase, so the app and the server read each other's text; the
    /// output is Base64.
    /// </summary>
    public static class EncDec
    {
        static readonly byte[] key;
        static readonly byte[] iv;

        static EncDec()
        {
            byte[] bytes = Rfc2898DeriveBytes.Pbkdf2("Trick Shot - WP7", Encoding.UTF8.GetBytes("LanveFen scores"), 1000, HashAlgorithmName.SHA256, 48);
            key = new byte[32];
            iv = new byte[16];
            Array.Copy(bytes, 0, key, 0, 32);
            Array.Copy(bytes, 32, iv, 0, 16);
        }

        public static string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(aes.EncryptCbc(plain, iv));
            }
        }

        /// <summary>
        /// Throws (FormatException or CryptographicException) when the text was not made by
        /// Encrypt.
        /// </summary>
        public static string Decrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                byte[] plain = aes.DecryptCbc(Convert.FromBase64String(text), iv);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
