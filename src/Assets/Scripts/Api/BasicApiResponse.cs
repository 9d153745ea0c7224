/*
 * Holds the fields every response shares as JsonUtility fills them. The base Check accepts any
 * response whose result_type is not null. CheckForError reports an error when both a message and a
 * result_type are present, whatever success says.
 */
namespace Telrinia
{
    /// <summary>
    /// APIレスポンス基底クラス
    /// </summary>
    public abstract class BasicApiResponse : IApiResponse
    {
        public string result_type;
        public bool success;
        public string message;
        public string system_message;

        public string ResultType
        {
            get { return result_type; }
        }

        public virtual bool Check()
        {
            return result_type != null;
        }

        /// <summary>
        /// エラーが含まれているかどうか
        /// </summary>
        /// <returns>true:エラー有り false:エラー無し</returns>
        public bool CheckForError()
        {
            return !string.IsNullOrEmpty(message) && result_type != null;
        }
    }
}
