/*
 * Returns a new array the length of a private byte table, with each byte XORed with a constant
 * key. Each call builds its own copy, so the table stays unchanged.
 */
namespace UnityEngine.Purchasing.Security
{
    /// <summary>
    /// レシート検証に使うストアの鍵データ（難読化して埋め込み、取り出す時に戻します）
    /// </summary>
    public static class GooglePlayTangle
    {
        private static readonly byte[] data =
        {
            3, 21, 15, 8, 5, 29, 21, 21, 29, 22, 31, 5, 10, 22, 27, 3,
            5, 10, 15, 24, 22, 19, 25, 5, 17, 31, 3,
        };

        private const byte key = 90;

        public static byte[] Data()
        {
            var result = new byte[data.Length];
            for (var i = 0; i < data.Length; i++)
            {
                result[i] = (byte) (data[i] ^ key);
            }

            return result;
        }
    }
}
