namespace Telrinia
{
    /// <summary>
    /// APIを呼んだ結果の分類
    /// </summary>
    public enum ApiResponseResultType
    {
        // サーバーが成功を返した
        Success = 0,
        // サーバーがエラーを返した（result_type にエラーの種類が入る）
        Error = 1,
        // 通信や読み込みの失敗など、サーバーの返事を得られなかった
        SystemError = 2,
    }
}
