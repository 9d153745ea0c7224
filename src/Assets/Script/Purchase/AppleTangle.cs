/*
 * Keeps a fixed byte table and returns a new copy of it on every call, with each byte XORed with
 * one constant key. The private table itself is never handed out or changed.
 */
namespace UnityEngine.Purchasing.Security
{
    /// <summary>
    /// レシート検証に使うストアの鍵データ（難読化して埋め込み、取り出す時に戻します）
    /// </summary>
    public static class AppleTangle
    {
        private static readonly byte[] data =
        {
            101, 115, 105, 110, 99, 125, 108, 108, 112, 121, 99, 110, 115, 115, 104, 99,
            127, 121, 110, 104, 117, 122, 117, 127, 125, 104, 121,
        };

        private const byte key = 60;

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
