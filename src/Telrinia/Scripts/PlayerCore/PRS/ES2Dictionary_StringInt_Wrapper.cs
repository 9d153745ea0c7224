/*
 * Puts a string-to-int dictionary behind one property, which stays null until set.
 */
using System.Collections.Generic;

namespace Telrinia
{
    /// <summary>
    /// EasySave2 で文字列から整数への辞書をリストや辞書の要素として保存するための入れ物。
    /// </summary>
    public class ES2Dictionary_StringInt_Wrapper
    {
        public Dictionary<string, int> Dictionary { get; set; }
    }
}
