namespace Telrinia
{
    /// <summary>
    /// 型安全な列挙（決まった数のインスタンスだけを静的フィールドとして持つクラス）の基底クラス。
    /// 派生クラスはコンストラクタを非公開にし、値は静的フィールドと検索メソッドで公開します。
    /// </summary>
    public abstract class AbstractTypeSafeEnum
    {
    }
}
