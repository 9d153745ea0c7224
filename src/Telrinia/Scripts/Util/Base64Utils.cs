using System.Text;

namespace Telrinia
{
    public class Base64Utils
    {
        private readonly Encoding _encoding;

        private Base64Utils(Encoding encoding)
        {
            _encoding = encoding;
        }

        public static Base64Utils GetUtf8Helper()
        {
            return new Base64Utils(Encoding.UTF8);
        }

        /// <summary>
        /// A null str throws from GetBytes.
        /// </summary>
        public string Encode(string str)
        {
            return System.Convert.ToBase64String(_encoding.GetBytes(str));
        }

        public string Decode(string str)
        {
            // Invalid Base64 throws FormatException. Malformed UTF-8 bytes become replacement
            // characters rather than throwing.
            return _encoding.GetString(System.Convert.FromBase64String(str));
        }
    }
}
