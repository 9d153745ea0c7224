/*
 * Contract for logging in to Twitter again and posting an image; failure and cancel callbacks
 * default to null and receive the flow step, Login or Post.
 */
using System;
using TwitterKit.Unity;
namespace Telrinia
{
public interface ITwitterClient
{
	void _ReLogin(Action successCallback, Action<TwitterPostFlowType, ApiError> failureCallback = null, Action<TwitterPostFlowType> cancelCallback = null);
	void _PostImage(string path, Action<string> successCallback = null, Action<TwitterPostFlowType, ApiError> failureCallback = null, Action<TwitterPostFlowType> cancelCallback = null);
}
}
