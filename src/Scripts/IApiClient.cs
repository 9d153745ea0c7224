/*
 * Sends an IApiRequest and emits the typed response as a UniRx observable.
 */
using System;
using UniRx;
namespace Telrinia
{
public interface IApiClient
{
	IObservable<T> DoRequest<T>(IApiRequest apiRequest) where T: IApiResponse;
	IObservable<T> DoRequest<T>(UserAuthData userAuthData, IApiRequest apiRequest) where T: IApiResponse;
}
}
