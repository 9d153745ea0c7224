namespace Telrinia
{
    /// <summary>
    /// サーバーが求めるアプリのバージョンと、このアプリのバージョンを比べた結果
    /// </summary>
    public enum ApiVersionCheckResult
    {
        ValidApiVersion = 0,
        // アプリの更新が必要
        InvalidApiVersion = 1,
        // 通信失敗など
        Error = 2,
    }
}
