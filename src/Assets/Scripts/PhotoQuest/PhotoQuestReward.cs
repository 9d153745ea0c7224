/*
 * Reward value for a completed photo quest, made of a kind and an amount, both set only inside the
 * struct. Point is the only factory. GetRewardKindString turns the kind into a display name for
 * Money or Point.
 */
namespace Telrinia
{
    /// <summary>
    /// 写真クエストを達成したときの報酬.
    /// </summary>
    public struct PhotoQuestReward
    {
        public PhotoQuestRewardType RewardType { get; private set; }
        public int Reward { get; private set; }

        /// <summary>
        /// Calling this() zero-initialises the struct so the auto-property setters can be used in
        /// the constructor.
        /// </summary>
        private PhotoQuestReward(PhotoQuestRewardType rewardType, int reward) : this()
        {
            RewardType = rewardType;
            Reward = reward;
        }

        /// <summary>
        /// ゴッドコイン(ガチャポイント)の報酬.
        /// </summary>
        public static PhotoQuestReward Point(int point)
        {
            return new PhotoQuestReward(PhotoQuestRewardType.Point, point);
        }

        /// <summary>
        /// 報酬の種類の表示名を返します.
        /// </summary>
        public string GetRewardKindString()
        {
            switch (RewardType)
            {
                case PhotoQuestRewardType.Money:
                    return "デビットコイン";
                case PhotoQuestRewardType.Point:
                    return "ゴッドコイン";
            }

            // An unknown kind calls AssertUtils.Failure and yields an empty name.
            AssertUtils.Failure("PhotoQuestReward GetRewardKindString");
            return string.Empty;
        }
    }
}
