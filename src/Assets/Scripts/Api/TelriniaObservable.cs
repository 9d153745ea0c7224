/*
 * Extension that turns each API response into an ApiResponseResult: a true success flag gives
 * Success and a false one gives Error. Any exception upstream becomes a single SystemError value
 * instead of an error signal. Results are then delivered on Unity's main thread.
 */
using System;
using UniRx;

namespace Telrinia
{
    public static class TelriniaObservable
    {
        /// <summary>
        /// APIのレスポンスと例外を ApiResponseResult に変えて、メインスレッドで流します。
        /// エラーは流さないので、受け取る側は結果を必ず一つ受け取れます。
        /// </summary>
        public static IObservable<ApiResponseResult<T>> MapExceptionToResultOnMainThread<T>(this IObservable<T> source)
            where T : BasicApiResponse
        {
            return source
                .Select(response => response.success
                    ? ApiResponseResult<T>.NewSuccess(response)
                    : ApiResponseResult<T>.NewError(response))
                .Catch<ApiResponseResult<T>, Exception>(e =>
                    Observable.Return(ApiResponseResult<T>.NewSystemError(e)))
                .ObserveOnMainThread();
        }
    }
}
