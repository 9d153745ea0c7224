using System;
using System.Collections.Generic;
using System.Linq;
using Telrinia.Example;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Telrinia.Tests
{
    /// <summary>
    /// A room save for a player whose tutorial is finished, made through the game's own code, and the way into the
    /// room from it: the start's GameEntryScene, which goes on to Scenes/RoomScene.
    /// </summary>
    public static class RoomSave
    {
        /// <summary>The knight of a new account (the server hands out Mike first); the server sync keeps its id.</summary>
        public const string KnightId = "knight-mike";

        /// <summary>
        /// Writes the whole save: Mike at the given level in the player core, the entities loaded from it (Mike in
        /// the room), then <paramref name="shape"/> changes them through the models (items, enemies, meters, map...),
        /// and the player was last in the room <paramref name="away"/> before the save is written (LastUpdateDateTime).
        /// </summary>
        public static void Make(TimeSpan away, int level = 1, Action shape = null)
        {
            // Now is read only when the save is written, after shape has run, so away is counted
            // back from that moment.
            Make(() => DateTimeUtils.Now() - away, level, shape);
        }

        /// <summary>As above, the player last in the room at <paramref name="lastInRoom"/>.</summary>
        public static void Make(DateTime lastInRoom, int level = 1, Action shape = null)
        {
            Make(() => lastInRoom, level, shape);
        }

        /// <summary>
        /// Both overloads pass the time as a function so it is read after the entities are loaded
        /// and shaped.
        /// </summary>
        private static void Make(Func<DateTime> lastInRoom, int level, Action shape)
        {
            // Saved at once, because the entering run is a separate start that reads this flag to
            // skip the tutorial.
            PlayerPrefs.SetInt("TutorialCompleteStatus", (int)TutorialStatus.Finish);
            PlayerPrefs.Save();
            var writer = EntityRepository.GetPlayerCoreEntityWriterIgnoreTutorial();
            writer.SetCharacters(new List<PlayerCoreCharacter>
            {
                PlayerCoreCharacter.NewInstance(KnightId, CharacterMasterType.Mike, level)
            });
            EntityRepository.ForceSavePlayerCoreEntityWithWriter(writer);
            // The entity models are built from the core just saved, so Mike exists before he is
            // placed in the room.
            ApplicationModel.ReConfigureEntities();
            EntityModelRepository.AddCharacterToMap(KnightId);
            shape?.Invoke();
            // Set after shape, so the time written is the one given, whatever shape changed before
            // it.
            EntityModelRepository.GetPlayerEntityModel().LastUpdateDateTimeRxProperty.OnNext(lastInRoom());
            DataStoreSingletonModel.SaveAllRequest(true);
        }

        /// <summary>
        /// Enters the game as the program does; a finished tutorial goes on to the room scene, which is run until its
        /// loading pass (the catch-up) is over.
        /// </summary>
        public static void Enter()
        {
            AppStart.EnterWithTutorialFinished();
            // Gives up after 20 s of game time in 0.5 s steps without failing; callers assert on
            // the scene and state afterwards.
            for (var waited = 0f; waited < 20f && !Loaded(); waited += 0.5f)
            {
                GameStart.Run(0.5f);
            }
        }

        private static bool Loaded()
        {
            // The log line is needed as well: before loading begins the state can already be
            // something other than LOADING.
            return SceneManager.GetActiveScene().name == "RoomScene"
                   && UnityStandIn.Log.Entries.Any(e => e.Message == "Start Loading!")
                   && EntityModelRepository.GetRoomEntityModel().StateRxProperty.Value != RoomEntityState.LOADING;
        }

        /// <summary>Mike's model, as the room's views hold it.</summary>
        public static CharacterEntityModel Knight =>
            EntityModelRepository.FindOrNullCharacterEntityModel(KnightId);
    }
}
