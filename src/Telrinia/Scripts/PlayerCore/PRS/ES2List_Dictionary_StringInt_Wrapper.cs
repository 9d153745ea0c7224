/*
 * Puts a list of string-to-int dictionary wrappers behind one property, which stays null until
 * set.
 */
using System.Collections.Generic;

namespace Telrinia
{
    /// <summary>
    /// EasySave2 で文字列から整数への辞書のリストを一つの値として保存するための入れ物。
    /// </summary>
    public class ES2List_Dictionary_StringInt_Wrapper
    {
        public List<ES2Dictionary_StringInt_Wrapper> List { get; set; }
    }
}
