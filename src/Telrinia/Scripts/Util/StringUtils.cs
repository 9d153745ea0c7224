/*
 * Parses integers the same way in every locale, giving null instead of throwing, and encodes
 * strings as UTF-8 bytes.
 */
using System.Globalization;
using System.Text;
using JetBrains.Annotations;

namespace Telrinia
{
    public static class StringUtils
    {
        /// <summary>
        /// 整数の文字列を数値にします。null や数値でない文字列の場合は null を返します。
        /// </summary>
        public static int? ToIntOrNull([CanBeNull] string str)
        {
            int value;
            // The Integer style accepts surrounding whitespace and a leading sign, so " -42 "
            // gives -42, while out-of-range text such as "2147483648" gives null.
            if (!string.IsNullOrEmpty(str)
                && int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }

            return null;
        }

        public static byte[] Utf8StringToBytes([NotNull] string str)
        {
            return Encoding.UTF8.GetBytes(str);
        }
    }
}
