/*
 * Wraps the outcome of one API call as exactly one of three cases, built only through the three
 * static factories because the constructor is private. NewSuccess keeps the typed response.
 * NewError keeps the same response both as the typed response and as the error response.
 * NewSystemError turns an exception into an unknown-error response and has no typed response.
 * Success() and Error() check ApiResponseResultType first and throw InvalidOperationException when
 * called on the wrong case.
 */
using System;

namespace Telrinia
{
    /// <summary>
    /// APIを呼んだ結果。成功・エラー・システムエラーのどれかを持ちます。
    /// </summary>
    public class ApiResponseResult<T> where T : BasicApiResponse
    {
        private readonly T _response;

        /// <summary>
        /// Null for Success and set for Error and SystemError; Error() returns this value.
        /// </summary>
        private readonly BasicApiResponse _errorResponse;

        private ApiResponseResult(ApiResponseResultType apiResponseResultType, T response,
            BasicApiResponse errorResponse, string systemMessage)
        {
            ApiResponseResultType = apiResponseResultType;
            _response = response;
            _errorResponse = errorResponse;
            SystemMessage = systemMessage;
        }

        public static ApiResponseResult<T> NewSuccess(T response)
        {
            return new ApiResponseResult<T>(ApiResponseResultType.Success, response, null, response.system_message);
        }

        public static ApiResponseResult<T> NewError(T response)
        {
            return new ApiResponseResult<T>(ApiResponseResultType.Error, response, response, response.system_message);
        }

        public static ApiResponseResult<T> NewSystemError(Exception exception)
        {
            // For example, a TimeoutException with message "x" gives "TimeoutException: x", which
            // becomes both SystemMessage and the unknown-error response's message.
            var systemMessage = exception.GetType().Name + ": " + exception.Message;
            return new ApiResponseResult<T>(ApiResponseResultType.SystemError, null,
                UnknownErrorApiResponse.New(systemMessage), systemMessage);
        }

        public ApiResponseResultType ApiResponseResultType { get; private set; }

        public string SystemMessage { get; private set; }

        /// <summary>
        /// 成功した時のレスポンス
        /// </summary>
        public T Success()
        {
            if (ApiResponseResultType != ApiResponseResultType.Success)
            {
                throw new InvalidOperationException("ApiResponseResult is not Success: " + ApiResponseResultType);
            }

            return _response;
        }

        /// <summary>
        /// エラーの時のレスポンス。システムエラーの時は不明なエラーのレスポンス。
        /// </summary>
        public BasicApiResponse Error()
        {
            // Error and SystemError both pass this check, so a caller can show an error response
            // without telling the two cases apart.
            if (ApiResponseResultType == ApiResponseResultType.Success)
            {
                throw new InvalidOperationException("ApiResponseResult is Success");
            }

            return _errorResponse;
        }
    }
}
