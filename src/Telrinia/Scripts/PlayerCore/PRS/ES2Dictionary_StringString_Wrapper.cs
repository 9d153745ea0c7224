/*
 * Puts a string-to-string dictionary behind one property, null until set; holds one paid item's
 * fields.
 */
using System.Collections.Generic;

namespace Telrinia
{
    /// <summary>
    /// EasySave2 で文字列から文字列への辞書をリストや辞書の要素として保存するための入れ物。
    /// </summary>
    public class ES2Dictionary_StringString_Wrapper
    {
        public Dictionary<string, string> Dictionary { get; set; }
    }
}
