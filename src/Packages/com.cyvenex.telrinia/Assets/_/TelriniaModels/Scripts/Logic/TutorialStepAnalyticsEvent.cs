/*
 * Lists the tutorial milestones in order and turns each into a Unity Analytics event named
 * "TutorialStep." followed by the enum member name.
 * EventRecordSingletonModel.SendTutorialStepUnityEvent calls NewEvent and sends only the resulting
 * name. A value that is undefined, or defined but without a case, gives null and nothing is
 * recorded.
 */
using System;
using JetBrains.Annotations;

namespace Telrinia
{
    /// <summary>
    /// Most steps come in Begin and Finish pairs around one tutorial stage. StartTutorial and
    /// EndTutorial are single markers.
    /// </summary>
    public enum TutorialStepAnalyticsEvent
    {
        BeginOpening,
        FinishOpening,

        StartTutorial,

        BeginCharacterGacha,
        FinishCharacterGacha,

        BeginCharacterGohan,
        FinishCharacterGohan,

        BeginCharacterFirstBattle,
        FinishCharacterFirstBattle,

        BeginCharacterPhotoQuest,
        FinishCharacterPhotoQuest,

        BeginCharacterSecondBattle,
        FinishCharacterSecondBattle,

        BeginCharacterBossBattle,
        FinishCharacterBossBattle,

        EndTutorial,
    }

    public sealed class TutorialStepUnityAnalyticsEvent : IUnityAnalyticsEvent
    {
        public readonly TutorialStepAnalyticsEvent EventType;
        [NotNull] public readonly string EventName;

        TutorialStepUnityAnalyticsEvent(
            TutorialStepAnalyticsEvent tutorialStepAnalyticsEvent,
            [NotNull] string eventName
        )
        {
            EventType = tutorialStepAnalyticsEvent;
            EventName = eventName;
        }

        [CanBeNull]
        public static TutorialStepUnityAnalyticsEvent NewEvent(TutorialStepAnalyticsEvent eventType)
        {
            // Integers cast to the enum that are not members are rejected here, before the switch.
            if (!Enum.IsDefined(typeof(TutorialStepAnalyticsEvent), eventType)) return null;

            // Each name is the prefix plus the member name from nameof. FinishOpening becomes
            // "TutorialStep.FinishOpening", so renaming a member changes the recorded event name.
            const string prefix = "TutorialStep.";
            switch (eventType)
            {
                case TutorialStepAnalyticsEvent.BeginOpening:
                    return NewEvent(eventType, prefix + nameof(TutorialStepAnalyticsEvent.BeginOpening));
                case TutorialStepAnalyticsEvent.FinishOpening:
                    return NewEvent(eventType, prefix + nameof(TutorialStepAnalyticsEvent.FinishOpening));
                case TutorialStepAnalyticsEvent.StartTutorial:
                    return NewEvent(eventType, prefix + nameof(TutorialStepAnalyticsEvent.StartTutorial));

                case TutorialStepAnalyticsEvent.BeginCharacterGacha:
                    return NewEvent(eventType, prefix + nameof(TutorialStepAnalyticsEvent.BeginCharacterGacha));
                case TutorialStepAnalyticsEvent.FinishCharacterGacha:
                    return NewEvent(eventType, prefix + nameof(TutorialStepAnalyticsEvent.FinishCharacterGacha));

                case TutorialStepAnalyticsEvent.BeginCharacterGohan:
                    return NewEvent(eventType, prefix + nameof(TutorialStepAnalyticsEvent.BeginCharacterGohan));
                case TutorialStepAnalyticsEvent.FinishCharacterGohan:
                    return NewEvent(eventType, prefix + nameof(TutorialStepAnalyticsEvent.FinishCharacterGohan));

                case TutorialStepAnalyticsEvent.BeginCharacterFirstBattle:
                    return NewEvent(eventType,
                        prefix + nameof(TutorialStepAnalyticsEvent.BeginCharacterFirstBattle));
                case TutorialStepAnalyticsEvent.FinishCharacterFirstBattle:
                    return NewEvent(eventType,
                        prefix + nameof(TutorialStepAnalyticsEvent.FinishCharacterFirstBattle));

                case TutorialStepAnalyticsEvent.BeginCharacterPhotoQuest:
                    return NewEvent(eventType,
                        prefix + nameof(TutorialStepAnalyticsEvent.BeginCharacterPhotoQuest));
                case TutorialStepAnalyticsEvent.FinishCharacterPhotoQuest:
                    return NewEvent(eventType,
                        prefix + nameof(TutorialStepAnalyticsEvent.FinishCharacterPhotoQuest));

                case TutorialStepAnalyticsEvent.BeginCharacterSecondBattle:
                    return NewEvent(eventType,
                        prefix + nameof(TutorialStepAnalyticsEvent.BeginCharacterSecondBattle));
                case TutorialStepAnalyticsEvent.FinishCharacterSecondBattle:
                    return NewEvent(eventType,
                        prefix + nameof(TutorialStepAnalyticsEvent.FinishCharacterSecondBattle));

                case TutorialStepAnalyticsEvent.BeginCharacterBossBattle:
                    return NewEvent(eventType,
                        prefix + nameof(TutorialStepAnalyticsEvent.BeginCharacterBossBattle));
                case TutorialStepAnalyticsEvent.FinishCharacterBossBattle:
                    return NewEvent(eventType,
                        prefix + nameof(TutorialStepAnalyticsEvent.FinishCharacterBossBattle));

                case TutorialStepAnalyticsEvent.EndTutorial:
                    return NewEvent(eventType, prefix + nameof(TutorialStepAnalyticsEvent.EndTutorial));
            }

            // A member added to the enum without a case here lands on this line and is never sent.
            return null;
        }

        /// <summary>
        /// Private, so outside code cannot pair an event type with an arbitrary name.
        /// </summary>
        [CanBeNull]
        static TutorialStepUnityAnalyticsEvent NewEvent(
            TutorialStepAnalyticsEvent eventType,
            [NotNull] string eventName
        )
        {
            return new TutorialStepUnityAnalyticsEvent(eventType, eventName);
        }

        /// <summary>
        /// This name is the only value SendUnityEvent passes to Analytics.CustomEvent.
        /// </summary>
        public string GetEventName()
        {
            return EventName;
        }
    }
}
