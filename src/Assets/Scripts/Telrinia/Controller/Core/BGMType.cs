/*
 * Numbered 0 to 2, so None is the default value of the enum.
 */
namespace Telrinia
{
    /// <summary>
    /// 再生するBGMの種類。Noneはまだ何も決まっていない状態。
    /// </summary>
    public enum BGMType
    {
        None = 0,
        Main = 1,
        Boss = 2,
    }
}
