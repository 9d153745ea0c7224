/*
 * Wraps TwitterKit to log in again or to post a local image, reporting the outcome through
 * success, failure and cancel callbacks. The static facade creates one TwitterClientImpl when the
 * class is first used, and that object initialises TwitterKit in its constructor. To post an
 * image, the code first makes sure there is a session, logging in if needed, and then opens the
 * compose screen. Each failure is tagged with the step where it happened, login or post.
 */
using System;
using UnityEngine;
using TwitterKit.Unity;

namespace Telrinia {

    public static class TwitterClient {

        /// <summary>
        /// Static initialisation means Twitter.Init runs before the first ReLogin or PostImage call
        /// is forwarded.
        /// </summary>
        private static readonly ITwitterClient Instance = new TwitterClientImpl();

        public static void ReLogin(Action successCallback, Action<TwitterPostFlowType, ApiError> failureCallback = null, Action<TwitterPostFlowType> cancelCallback = null) {
            Instance._ReLogin(successCallback, failureCallback, cancelCallback);
        }

        public static void PostImage(string path, Action<string> successCallback = null, Action<TwitterPostFlowType, ApiError> failureCallback = null, Action<TwitterPostFlowType> cancelCallback = null) {
            Instance._PostImage(path, successCallback, failureCallback, cancelCallback);
        }
    }

    public class TwitterClientImpl : ITwitterClient {

        public TwitterClientImpl() {
            TwitterKit.Unity.Twitter.Init();
        }

        /// <summary>
        /// successCallback is invoked without a null check, so callers must pass one. A login error
        /// with a code of 1 or below goes to the cancel callback; any higher code goes to the
        /// failure callback.
        /// </summary>
        public void _ReLogin(Action successCallback, Action<TwitterPostFlowType, ApiError> failureCallback = null, Action<TwitterPostFlowType> cancelCallback = null) {
            Twitter.LogIn(
                (twitterSession) => { successCallback.Invoke(); },
                (error) => {
                    if (error.code <= 1) {
                        if (cancelCallback != null) {
                            cancelCallback.Invoke(TwitterPostFlowType.Login);
                        }
                    } else if (failureCallback != null) {
                        failureCallback.Invoke(TwitterPostFlowType.Login, error);
                    }
                }
            );
        }

        /// <summary>
        /// Reuses the existing session when there is one. Otherwise it logs in first, using the
        /// same error-code rule as _ReLogin, and composes only after the login succeeds.
        /// </summary>
        public void _PostImage(string path, Action<string> successCallback = null, Action<TwitterPostFlowType, ApiError> failureCallback = null, Action<TwitterPostFlowType> cancelCallback = null) {
            Debug.Log("startLogin()");
            var session = Twitter.Session;
            if (session == null) {
                Twitter.LogIn(
                    (twitterSession) => { _LoginCompleteWithCompose(twitterSession, path, successCallback, failureCallback, cancelCallback); },
                    (error) => {
                        if (error.code <= 1) {
                            if (cancelCallback != null) {
                                cancelCallback.Invoke(TwitterPostFlowType.Login);
                            }
                        } else if (failureCallback != null) {
                            failureCallback.Invoke(TwitterPostFlowType.Login, error);
                        }
                    }
                );
            } else {
                _LoginCompleteWithCompose(session, path, successCallback, failureCallback, cancelCallback);
            }
        }

        private void _LoginCompleteWithCompose(TwitterSession session, string imagePath, Action<string> successCallback = null, Action<TwitterPostFlowType, ApiError> failureCallback = null, Action<TwitterPostFlowType> cancelCallback = null) {
            Debug.Log("Screenshot location=" + imagePath);
            string imageUrl = "file://" + imagePath;
            string message = TwitterConstants.BodyMessage;
            string[] hashTags = TwitterConstants.HashTags;
            // The success callback is passed straight to Compose. Compose errors and cancels are
            // reported with the Post step, so callers can tell them apart from login problems.
            Twitter.Compose(session, imageUrl, message, hashTags, successCallback,
                (error) => {
                    if (failureCallback != null) {
                        failureCallback.Invoke(TwitterPostFlowType.Post, error);
                    }
                },
                () => {
                    if (cancelCallback != null) {
                        cancelCallback.Invoke(TwitterPostFlowType.Post);
                    }
                }
            );
        }
    }
}
