/*
 * Builds a response on the client when a call fails. The private constructor makes New the only
 * way to create one. New sets a fixed Japanese connection-failure message, success false and an
 * empty result_type, which keeps CheckForError true, and it stores the caller's text in
 * system_message.
 */
namespace Telrinia
{
    /// <summary>
    /// 不明なエラーが発生した時に
    /// 仮想的にResponseを発行する
    /// </summary>
    public class UnknownErrorApiResponse : BasicApiResponse
    {
        private UnknownErrorApiResponse()
        {
        }

        /// <summary>
        /// 不明なエラーのレスポンス
        /// </summary>
        /// <returns>不明なエラーのレスポンス</returns>
        public static UnknownErrorApiResponse New(string systemMessage)
        {
            return new UnknownErrorApiResponse
            {
                message = "通信に失敗しました。\n通信環境をご確認ください。",
                result_type = string.Empty,
                success = false,
                system_message = systemMessage
            };
        }

        public override bool Check()
        {
            return true;
        }
    }
}
