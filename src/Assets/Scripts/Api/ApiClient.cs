/*
 * Sends game server API calls as UniRx observables. Each DoRequest wraps a coroutine that builds a
 * UnityWebRequest, waits for it and parses the reply into the requested response type. It then
 * emits that one value and completes, or emits an error instead. When credentials are passed, the
 * request carries the account identifier, a UTC timestamp and an HMAC signature over the method,
 * path, timestamp and body. UserAuthDataRetrieveStream supplies those credentials: it reads them
 * from the device, or it creates an account on the server and saves it first.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

namespace Telrinia
{
    /// <summary>
    /// ゲームサーバーAPIのクライアント。
    /// リクエストのパラメータを JSON で POST し、返ってきた JSON をレスポンスクラスに読み込む。
    /// 認証が必要なAPIには、アカウントのIDと、シークレットで署名したリクエストの署名をヘッダーに付ける。
    /// 署名 = Base64(HMAC-SHA256(シークレット, メソッド + "\n" + パス + "\n" + 日時 + "\n" + ボディ))
    /// </summary>
    public class ApiClient : IApiClient
    {
        public const string IdentifyHeaderName = "X-Telrinia-Identify";
        public const string DateHeaderName = "X-Telrinia-Date";
        public const string SignatureHeaderName = "X-Telrinia-Signature";

        private const int TimeoutSeconds = 30;

        /// <summary>
        /// There is one shared instance; the private constructor stops other code from making more.
        /// </summary>
        public static IApiClient Instance { get; } = new ApiClient();

        private ApiClient()
        {
        }

        /// <summary>
        /// 端末に保存してある認証情報を返す。まだなければサーバーでアカウントを作り、保存してから返す。
        /// </summary>
        public static IObservable<UserAuthData> UserAuthDataRetrieveStream()
        {
            // Starting from Return(Unit) delays the stored-credential check until subscription, so
            // storage is read when someone subscribes, not when the stream is built.
            return Observable.Return(Unit.Default)
                .SelectMany(_ =>
                {
                    var stored = AuthManager.LoadUserAuthData();
                    if (stored.HasValue)
                    {
                        return Observable.Return(stored.Value);
                    }

                    return ApiRequestFacade.AuthCreateApiRequestStream()
                        .Select(response =>
                        {
                            // A failed or unverified creation reply is logged and becomes an
                            // ApiCredentialUnAvailableException. That ends the stream with an
                            // error, and nothing is saved.
                            if (!response.success || !response.Check())
                            {
                                Debug.LogError("[Api] " + response.result_type + " : " + response.system_message);
                                throw new ApiCredentialUnAvailableException();
                            }

                            // 同時に作られた場合は先に保存された方を使う
                            var alreadyStored = AuthManager.LoadUserAuthData();
                            if (alreadyStored.HasValue)
                            {
                                return alreadyStored.Value;
                            }

                            var userAuthData = response.ToUserAuthData();
                            AuthManager.SaveUserAuthData(userAuthData);
                            return userAuthData;
                        });
                });
        }

        public IObservable<T> DoRequest<T>(IApiRequest apiRequest) where T : IApiResponse
        {
            // Without credentials, no identify, date or signature headers are added. FromCoroutine
            // starts the coroutine for each subscription, so each subscriber sends its own
            // request.
            return Observable.FromCoroutine<T>(observer => SendRequest(observer, null, apiRequest));
        }

        public IObservable<T> DoRequest<T>(UserAuthData userAuthData, IApiRequest apiRequest) where T : IApiResponse
        {
            return Observable.FromCoroutine<T>(observer => SendRequest(observer, userAuthData, apiRequest));
        }

        private static IEnumerator SendRequest<T>(IObserver<T> observer, UserAuthData? userAuthData,
            IApiRequest apiRequest) where T : IApiResponse
        {
            UnityWebRequest request;
            // Building the request can throw, for example while the parameters are serialized. The
            // error goes to the observer, and yield break ends the coroutine before anything is
            // sent.
            try
            {
                request = CreateWebRequest(userAuthData, apiRequest);
            }
            catch (Exception e)
            {
                observer.OnError(e);
                yield break;
            }

            // The using disposes the request on every way out, including the error path after
            // ReadResponse.
            using (request)
            {
                yield return request.SendWebRequest();

                T response;
                try
                {
                    response = ReadResponse<T>(request, apiRequest);
                }
                catch (Exception e)
                {
                    Debug.LogError("[Api] " + apiRequest.Path + " : " + e.Message);
                    observer.OnError(e);
                    yield break;
                }

                observer.OnNext(response);
                observer.OnCompleted();
            }
        }

        private static UnityWebRequest CreateWebRequest(UserAuthData? userAuthData, IApiRequest apiRequest)
        {
            var method = GetMethodName(apiRequest.Method);
            var body = JsonConvert.SerializeObject(apiRequest.GetParameter());

            // The URL is the API base followed by the request's path. The same body string is both
            // uploaded and signed.
            var request = new UnityWebRequest(AwsConstants.ApiUrl() + apiRequest.Path, method);
            request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body));
            request.downloadHandler = new DownloadHandlerBuffer();
            request.timeout = TimeoutSeconds;
            request.SetRequestHeader("Content-Type", "application/json");

            if (userAuthData.HasValue)
            {
                // The timestamp is compact UTC: date digits, a literal T, time digits and a
                // literal Z. The same string goes into the date header and the signed message.
                var date = DateTimeUtils.UtcNowForAws().ToString("yyyyMMdd'T'HHmmss'Z'");
                request.SetRequestHeader(IdentifyHeaderName, userAuthData.Value.Identify);
                request.SetRequestHeader(DateHeaderName, date);
                request.SetRequestHeader(SignatureHeaderName,
                    Sign(userAuthData.Value.Secret, method, apiRequest.Path, date, body));
            }

            return request;
        }

        private static T ReadResponse<T>(UnityWebRequest request, IApiRequest apiRequest) where T : IApiResponse
        {
            // A network failure is an error before the body is read. HTTP error statuses are only
            // judged after parsing, because an error reply can still carry a result type.
            if (request.isNetworkError)
            {
                throw new Exception("network error: " + request.error);
            }

            var text = request.downloadHandler.text;
            if (string.IsNullOrEmpty(text))
            {
                throw new Exception("empty response (" + request.responseCode + ")");
            }

            T response;
            try
            {
                response = JsonUtility.FromJson<T>(text);
            }
            catch (Exception e)
            {
                throw new Exception("unreadable response (" + request.responseCode + "): " + e.Message, e);
            }

            if (response == null)
            {
                throw new Exception("null response (" + request.responseCode + ")");
            }

            // A response type not derived from BasicApiResponse counts as successful.
            var basicResponse = response as BasicApiResponse;
            var success = basicResponse == null || basicResponse.success;

            // An HTTP error status throws only when the body claims success or has no ResultType.
            // For example, status 400 with success false and a result type is returned to the
            // caller as a normal response.
            if (request.isHttpError && (success || response.ResultType == null))
            {
                throw new Exception("http error: " + request.error);
            }

            // エラーの返事は result_type を持つだけなので、中身の検証は成功の時だけ行う
            if (success && !response.Check())
            {
                throw new Exception("invalid response: " + apiRequest.Path);
            }

            return response;
        }

        private static string Sign(string secret, string method, string path, string date, string body)
        {
            var message = method + "\n" + path + "\n" + date + "\n" + body;
            // A null secret is replaced by an empty key, so the HMAC still gets a key and a
            // signature is still made.
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret ?? string.Empty)))
            {
                // The signature is the Base64 text of the 32-byte digest, which is 44 characters.
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(message)));
            }
        }

        private static string GetMethodName(ApiRequestMethod method)
        {
            switch (method)
            {
                case ApiRequestMethod.GET:
                    return UnityWebRequest.kHttpVerbGET;
                case ApiRequestMethod.PUT:
                    return UnityWebRequest.kHttpVerbPUT;
                case ApiRequestMethod.DELETE:
                    return UnityWebRequest.kHttpVerbDELETE;
                case ApiRequestMethod.POST:
                // Any method value not listed above is sent as POST, just like POST itself.
                default:
                    return UnityWebRequest.kHttpVerbPOST;
            }
        }
    }
}
