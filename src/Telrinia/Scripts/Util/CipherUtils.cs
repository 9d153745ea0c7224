using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Telrinia
{
    public static class CipherUtils
    {
        private const int CipherSaltIterationCount = 999;

        private static SymmetricAlgorithm CreateConfiguredAesManaged()
        {
            var aes = new AesManaged();
            aes.BlockSize = 128;
            aes.KeySize = 128;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }

        public static string GetEncryptedBase64String(string source, string encryptKey, string salt)
        {
            var sourceBytes = Encoding.UTF8.GetBytes(source);
            var saltBytes = Encoding.UTF8.GetBytes(salt);
            return EncryptedBase64String(sourceBytes, encryptKey, saltBytes);
        }

        public static string GetDecryptedString(string encryptedBase64String, string encryptKey, string salt)
        {
            var encryptedBytes = Convert.FromBase64String(encryptedBase64String);
            var saltBytes = Encoding.UTF8.GetBytes(salt);
            return Decrypt(encryptedBytes, encryptKey, saltBytes);
        }

        private static string EncryptedBase64String(byte[] sourceBytes, string encryptKey, byte[] saltBytes)
        {
            using (var aes = CreateConfiguredAesManaged())
            {
                var aesSetting = new Rfc2898DeriveBytes(encryptKey, saltBytes, CipherSaltIterationCount);
                var key = aesSetting.GetBytes(aes.KeySize / 8);
                var iv = aesSetting.GetBytes(aes.BlockSize / 8);

                // 暗号化オブジェクト生成
                aes.Key = key;
                aes.IV = iv;

                using (var encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
                {
                    var encryptedBytes = encryptor.TransformFinalBlock(sourceBytes, 0, sourceBytes.Length);
                    return Convert.ToBase64String(encryptedBytes);
                }
            }
        }

        private static string Decrypt(byte[] encryptedBytes, string encryptKey, byte[] saltBytes)
        {
            using (var aes = CreateConfiguredAesManaged())
            {
                var aesSetting = new Rfc2898DeriveBytes(encryptKey, saltBytes, CipherSaltIterationCount);
                var key = aesSetting.GetBytes(aes.KeySize / 8);
                var iv = aesSetting.GetBytes(aes.BlockSize / 8);

                aes.Key = key;
                aes.IV = iv;

                using (var decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
                {
                    var decryptedBytes = decryptor.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
                    return Encoding.UTF8.GetString(decryptedBytes);
                }
            }
        }

        private static void Express(System.Collections.Generic.IEnumerable<byte> bytes)
        {
            Console.WriteLine();
            bytes.ToList().ForEach(b => { Console.Write(b); });
            Console.WriteLine();
        }
    }
}
