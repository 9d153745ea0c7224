/*
 * Builds one observable per server endpoint. Each method puts its arguments into a request
 * object's Parameter dictionary and passes it to ApiClient.Instance.DoRequest. Most methods first
 * wait on ApiClient.UserAuthDataRetrieveStream and chain the request with SelectMany, so a request
 * is issued only once auth data is emitted, and once for each value emitted. Auth creation sends
 * no auth data, and auth show uses the auth data the caller passes in. The version check does not
 * use ApiClient: it posts through ObservableWWW, parses with JsonUtility and reduces the reply to
 * valid, invalid or error.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    public static class ApiRequestFacade
    {
        /// <summary>
        /// Uses the DoRequest overload that takes no auth data; the only parameter sent is
        /// Constants.Platform under the key "platform".
        /// </summary>
        public static IObservable<AuthCreateApiResponse> AuthCreateApiRequestStream()
        {
            return ApiClient
                .Instance
                .DoRequest<AuthCreateApiResponse>(
                    new AuthCreateApiRequest
                    {
                        Parameter = new Dictionary<string, object>
                        {
                            {"platform", Constants.Platform},
                        }
                    }
                );
        }

        /// <summary>
        /// Sends the auth data the caller supplies instead of retrieving it, which lets
        /// CheckUserAuthDataRequestStream test whatever credentials it is given.
        /// </summary>
        public static IObservable<AuthShowApiResponse> AuthShowApiRequestStream(UserAuthData userAuthData)
        {
            return ApiClient
                .Instance
                .DoRequest<AuthShowApiResponse>(
                    userAuthData,
                    new AuthShowApiRequest()
                );
        }

        public static IObservable<UserShowApiResponse> UserShowApiRequestStream()
        {
            // SelectMany runs the lambda only when the auth stream emits, so if that stream never
            // emits, no request is made and nothing reaches the subscriber.
            return ApiClient
                .UserAuthDataRetrieveStream()
                .SelectMany(x => ApiClient
                    .Instance
                    .DoRequest<UserShowApiResponse>(
                        x,
                        new UserShowApiRequest()
                    )
                );
        }

        /// <summary>
        /// Same chain as the user show request, with no parameters beyond the auth data.
        /// </summary>
        public static IObservable<PaymentShowApiResponse> PaymentShowApiRequestStream()
        {
            return ApiClient
                .UserAuthDataRetrieveStream()
                .SelectMany(x => ApiClient
                    .Instance
                    .DoRequest<PaymentShowApiResponse>(
                        x,
                        new PaymentShowApiRequest()
                    )
                );
        }

        public static IObservable<PaymentCharacterRandomPaymentCreateApiResponse>
            PaymentCharacterRandomPaymentCreateApiRequestStream()
        {
            // The server receives no parameters here, so it picks the character; the response's
            // own Check tests latest_character against CharacterMasterType.
            return ApiClient
                .UserAuthDataRetrieveStream()
                .SelectMany(x => ApiClient
                    .Instance
                    .DoRequest<PaymentCharacterRandomPaymentCreateApiResponse>(
                        x,
                        new PaymentCharacterRandomPaymentCreateApiRequest()
                    )
                );
        }

        public static IObservable<PaymentInAppPurchasePaymentAndroidCreateApiResponse>
            PaymentInAppPurchasePaymentAndroidCreateApiRequestStream(
                AndroidPurchaseResult purchaseResult)
        {
            // The request is built once, before auth data arrives, and the same instance is reused
            // on every SelectMany call. receipt_base64 is the receipt's PlainJson Base64-encoded
            // through the UTF-8 helper, while the signature is passed on unchanged.
            var request =
                new PaymentInAppPurchasePaymentAndroidCreateApiRequest
                {
                    Parameter = new Dictionary<string, object>
                    {
                        {"transaction_id", purchaseResult.transactionID},
                        {"receipt_base64", Base64Utils.GetUtf8Helper().Encode(purchaseResult.receipt.Payload.PlainJson)},
                        {"signature_base64", purchaseResult.receipt.Payload.signature}
                    }
                };

            return ApiClient
                .UserAuthDataRetrieveStream()
                .SelectMany(x => ApiClient
                    .Instance
                    .DoRequest<PaymentInAppPurchasePaymentAndroidCreateApiResponse>(
                        x,
                        request
                    )
                );
        }

        public static IObservable<PaymentInAppPurchasePaymentIosCreateApiResponse>
            PaymentInAppPurchasePaymentIosCreateApiRequestStream(
                IosPurchaseResult purchaseResult)
        {
            // Unlike the Android path, the receipt Payload is sent as it is under receipt_base64,
            // and no signature is sent.
            var request =
                new PaymentInAppPurchasePaymentIosCreateApiRequest
                {
                    Parameter = new Dictionary<string, object>
                    {
                        {"transaction_id", purchaseResult.transactionID},
                        {"receipt_base64", purchaseResult.receipt.Payload}
                    }
                };

            return ApiClient
                .UserAuthDataRetrieveStream()
                .SelectMany(x => ApiClient
                    .Instance
                    .DoRequest<PaymentInAppPurchasePaymentIosCreateApiResponse>(
                        x,
                        request
                    )
                );
        }

        public static IObservable<UserPhotoQuestUpdateApiResponse> UserPhotoQuestUpdateApiRequestStream(
            HashSet<int> photoQuestIdList)
        {
            // The HashSet itself goes into the dictionary, so ids are already unique, and turning
            // the set into the request body is left to ApiClient.
            var request =
                new UserPhotoQuestUpdateApiRequest
                {
                    Parameter = new Dictionary<string, object>
                    {
                        {"photo_quest_id_list", photoQuestIdList}
                    }
                };

            return ApiClient
                .UserAuthDataRetrieveStream()
                .SelectMany(x => ApiClient
                    .Instance
                    .DoRequest<UserPhotoQuestUpdateApiResponse>(
                        x,
                        request
                    )
                );
        }

        public static IObservable<UserItemConsumeUpdateApiResponse> UserItemConsumeUpdateApiRequestStream(
            HashSet<int> userItemIdList)
        {
            // Same shape as the photo quest update, with user item ids under "user_item_id_list".
            var request =
                new UserItemConsumeUpdateApiRequest
                {
                    Parameter = new Dictionary<string, object>
                    {
                        {"user_item_id_list", userItemIdList}
                    }
                };

            return ApiClient
                .UserAuthDataRetrieveStream()
                .SelectMany(x => ApiClient
                    .Instance
                    .DoRequest<UserItemConsumeUpdateApiResponse>(
                        x,
                        request
                    )
                );
        }

        public static IObservable<PaymentItemPaymentCreateApiResponse> PaymentItemPaymentCreateApiRequestStream(
            int itemId)
        {
            // A single item id is sent; the response's Check drops returned items with negative
            // ids and fails if none remain.
            var request =
                new PaymentItemPaymentCreateApiRequest
                {
                    Parameter = new Dictionary<string, object>
                    {
                        {"item_id", itemId}
                    }
                };

            return ApiClient
                .UserAuthDataRetrieveStream()
                .SelectMany(x => ApiClient
                    .Instance
                    .DoRequest<PaymentItemPaymentCreateApiResponse>(
                        x,
                        request
                    )
                );
        }

        /// <summary>
        /// Has default private access and is used only by CheckApiVersionStream; it posts the "{}"
        /// body from VersionShowApi to the version URL.
        /// </summary>
        static IObservable<VersionApiResponse> VersionApiRequestStream()
        {
            return ObservableWWW
                .PostWWW(VersionShowApi.VersionApiUrl, VersionShowApi.EmptyRequestBody)
                .Select(www =>
                {
                    var text = www.text;
                    // An empty or missing body becomes an exception in the stream, which
                    // CheckApiVersionStream turns into the Error result.
                    if (string.IsNullOrEmpty(text))
                    {
                        throw new System.Exception("VersionApiRequest text is null or empty");
                    }

                    var apiResponse = JsonUtility.FromJson<VersionApiResponse>(text);
                    // JsonUtility leaves absent int fields at 0, so a body without
                    // require_major_version fails Check (major must be at least 1) and is rejected
                    // here as well.
                    if (apiResponse == null || !apiResponse.Check())
                    {
                        throw new System.Exception("VersionApiRequest apiResponse is null or invalid");
                    }

                    return apiResponse;
                });
        }

        /// <summary>
        /// バージョンチェックの結果をストリームで返却する
        /// </summary>
        public static IObservable<ApiVersionCheckResult> CheckApiVersionStream()
        {
            // The Catch at the end turns any exception, whether from the request or from the two
            // throws above, into a single Error value, so subscribers receive a result instead of
            // OnError.
            return VersionApiRequestStream()
                .Select(response =>
                {
                    // Example: required 1.0 gives Valid, 1.2 gives Invalid through the minor test,
                    // and 2.0 gives Invalid through the major test; a major version below 1 never
                    // arrives here because Check rejects it.
                    var isMajorError = 1 < response.require_major_version;
                    var isMinorError = 1 == response.require_major_version && 0 < response.require_minor_version;
                    return (isMajorError || isMinorError) ? ApiVersionCheckResult.InvalidApiVersion : ApiVersionCheckResult.ValidApiVersion;
                })
                .Catch<ApiVersionCheckResult,System.Exception>(_ =>
                    Observable.Return(ApiVersionCheckResult.Error));
        }

        /// <summary>
        /// UserAuthDataチェック
        /// </summary>
        /// <param name="userAuthData">UserAuthData</param>
        public static IObservable<AuthShowApiResponse.AuthResult> CheckUserAuthDataRequestStream(UserAuthData userAuthData)
        {
            // A successful response maps "auth_valid" to Valid and "auth_invalid" to Invalid, and
            // any other result_type to UnknownError. An unsuccessful response or any exception
            // also yields UnknownError.
            return AuthShowApiRequestStream(userAuthData)
                .SelectMany(x =>
                {
                    var result = x.success
                        ? x.GetAuthResult()
                        : AuthShowApiResponse.GetUnknownErrorAuthResult();
                    return Observable.Return(result);
                })
                .Catch<AuthShowApiResponse.AuthResult, System.Exception>(e =>
                    Observable.Return(AuthShowApiResponse.GetUnknownErrorAuthResult()));
        }
    }
}
