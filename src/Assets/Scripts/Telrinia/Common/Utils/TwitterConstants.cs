/*
 * Fixed tweet text and hashtag list for sharing a photo; the hashtags are stored without a leading
 * #.
 */
namespace Telrinia {

    /// <summary>
    /// 写真をツイートするときの本文とハッシュタグ
    /// </summary>
    public static class TwitterConstants {

        public const string BodyMessage = "わんにゃいとの騎士っぽい写真を撮ったよ！";

        public static readonly string[] HashTags = { "わんにゃいと", "テルリニア" };
    }
}
