// Stand-in for Twitter Kit for Unity (TwitterKit.Unity): no network. It records what the game asked;
// LogIn succeeds with a session and the tweet composer reports the tweet as posted, each through the
// game's callbacks on the next frame, as the native kit answers later.
using System;
using System.Collections.Generic;

namespace TwitterKit.Unity
{
    public class ApiError
    {
        public int code;
        public string message;

        public ApiError(int code, string message)
        {
            this.code = code;
            this.message = message;
        }
    }

    public class TwitterSession
    {
        public long id;
        public string userName;

        public TwitterSession(long id, string userName)
        {
            this.id = id;
            this.userName = userName;
        }
    }

    public static class Twitter
    {
        public class ComposeRequest
        {
            public TwitterSession Session;
            public string ImageUri;
            public string Text;
            public string[] Hashtags;
            public string TweetId;
        }

        private static long _nextTweetId = 1000;

        public static int InitCount { get; private set; }
        public static int LogInCount { get; private set; }
        public static readonly List<ComposeRequest> ComposeRequests = new List<ComposeRequest>();

        public static TwitterSession Session { get; private set; }

        public static void Init()
        {
            InitCount++;
        }

        /// <summary>
        /// failureCallback is never called in this stub, so every LogIn succeeds, unlike the native
        /// kit, where login can fail.
        /// </summary>
        public static void LogIn(Action<TwitterSession> successCallback, Action<ApiError> failureCallback)
        {
            LogInCount++;
            UnityStandIn.NextFrame.Post(() =>
            {
                if (Session == null)
                    Session = new TwitterSession(1, "telrinia_player");
                if (successCallback != null) successCallback(Session);
            });
        }

        /// <summary>
        /// cancelCallback is never called here; the native composer calls it when the user
        /// dismisses the tweet.
        /// </summary>
        public static void Compose(TwitterSession session, string imageUri, string text, string[] hashtags,
            Action<string> successCallback, Action<ApiError> failureCallback, Action cancelCallback)
        {
            var request = new ComposeRequest { Session = session, ImageUri = imageUri, Text = text, Hashtags = hashtags };
            ComposeRequests.Add(request);
            UnityStandIn.NextFrame.Post(() =>
            {
                if (session == null)
                {
                    if (failureCallback != null) failureCallback(new ApiError(89, "Invalid or expired token."));
                    return;
                }
                request.TweetId = (_nextTweetId++).ToString();
                if (successCallback != null) successCallback(request.TweetId);
            });
        }
    }
}
