/*
 * Tests that start the app against an in-process GameServer and a fresh DataDir, and run a
 * callback inside the running app through AppStart.Run. The callbacks check the active scene, the
 * alert panel, the server's request log and store, and the files saved on disk. In one test, the
 * same server and data directory are kept across several AppStart.Run calls, so a later start sees
 * the credentials and saves the earlier one left. The callbacks reach that server through
 * AppStart.Server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telrinia.Example;
using Telrinia.Server;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Telrinia.Tests
{
    /// <summary>
    /// The jobs that run from the start. Each app start does what `dotnet run --project example` does: boot with the
    /// server's URL map, load GameEntryScene, run the player for simulated seconds.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Compared in full against the alert's text component, so any change to the shown wording
        /// fails AssertAlertShown.
        /// </summary>
        private const string UpdateAlert = "アプリを新しいバージョンに更新してください";
        private const string ErrorAlert = "通信に失敗しました。\n通信環境をご確認ください。";

        // The entity files, and the player core's parts, each kept in three copies.
        private static readonly string[] SaveFiles = new[] { "ed/CE", "ed/IEL", "ed/LE", "ed/MBME", "ed/ME", "ed/MEME", "ed/PE" }
            .Concat(new[] { "CL1", "GM1", "GP1", "IM1", "OML1", "PIM1", "QITPFNM1", "RQL1" }
                .SelectMany(part => new[] { 1, 2, 3 }.Select(copy => "pcd/PCE_" + part + "_" + copy)))
            .OrderBy(file => file, StringComparer.Ordinal)
            .ToArray();

        private static string ActiveScene => SceneManager.GetActiveScene().name;

        private static AlertCanvasPanelController Alert =>
            AlertCanvasRootController.GetControllerOnScene().AlertCanvasController.AlertCanvasPanelController;

        /// <summary>
        /// An alert counts as shown only while the app is still on GameEntryScene, its yes-only
        /// button is active and its text matches exactly.
        /// </summary>
        private static void AssertAlertShown(string text)
        {
            Assert.Equal("GameEntryScene", ActiveScene);
            Assert.True(Alert.YesOnlyButton.gameObject.activeInHierarchy);
            Assert.Equal(text, Alert.Text.text);
        }

        [Fact]
        public void VersionCheck_NewerVersionRequired_ShowsUpdateAlert()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                server.RequiredVersion = "1.1";
                AppStart.Run(server, dir, EnterAndSeeUpdateAlert);
                // The version check must stop the start before the user data request is made.
                Assert.DoesNotContain(server.RequestLog, line => line.StartsWith("POST /user/show"));
            }
        }

        private static void EnterAndSeeUpdateAlert()
        {
            AppStart.Enter();
            AssertAlertShown(UpdateAlert);
        }

        // The server requires 1.0 (its default): once it answers, the retry passes the check.
        [Fact]
        public void VersionCheck_NoAnswer_ShowsErrorAlertWhoseButtonRetries()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                // With the server offline, the first version check gets no answer, which produces
                // the error alert instead of the update alert.
                server.Fail = ServerFailure.Offline;
                AppStart.Run(server, dir, EnterOfflineThenRetry);
            }
        }

        private static void EnterOfflineThenRetry()
        {
            AppStart.Enter();
            AssertAlertShown(ErrorAlert);
            // The server is brought back before the click, so the retry that the button triggers
            // reaches a working server.
            AppStart.Server.Fail = ServerFailure.None;
            Assert.True(UnityStandIn.Input.Click(Alert.YesOnlyButton.gameObject));
            // The player has to keep running after the click so the retried request can complete
            // and the scene can change.
            GameStart.Run(GameStart.DefaultSeconds);
            Assert.Contains(UnityStandIn.Log.Entries, line => line.Message == "ApiVersionCheck = [Valid]");
            Assert.Equal("OpeningScene", ActiveScene);
        }

        [Fact]
        public void Account_FirstStartCreatesCredentials_LaterStartReusesThem()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                // The credentials file sits under the data directory, so it survives between the
                // two AppStart.Run calls of this test.
                var credentials = Path.Combine(dir.Path, "telrinia_ud", "auth", "UA");
                AppStart.Run(server, dir, AppStart.Enter);
                var saved = File.ReadAllText(credentials);
                AppStart.Run(server, dir, AppStart.Enter);
                Assert.Equal(saved, File.ReadAllText(credentials));
                // Only one account is created, and both starts still request user data, so
                // /user/show appears exactly twice.
                Assert.Single(server.RequestLog, line => line.StartsWith("POST /auth/create 200"));
                Assert.Single(server.Store.Accounts);
                Assert.Equal(2, server.RequestLog.Count(line => line == "POST /user/show 200"));
            }
        }

        [Fact]
        public void UserSync_ServerDataIsWrittenIntoThePlayerCoreSave()
        {
            using (var server = GameServer.Start(port: 0, seed: 7))
            using (var dir = new DataDir())
            {
                // Set before the first start so the new account begins with 100 coins.
                server.Store.NewAccountCoins = 100;
                AppStart.Run(server, dir, EnterAndGainOnServer);
                // The server's coins change between starts; the second start must copy 777 into
                // the save for the third start to find it there.
                server.SetCoins(777);
                AppStart.Run(server, dir, AppStart.Enter);
                AppStart.Run(server, dir, CheckPlayerCoreMatchesServer);
            }
        }

        // A knight drawn, an item bought and a photo quest cleared on the server, through the game's own API calls.
        private static void EnterAndGainOnServer()
        {
            AppStart.EnterWithTutorialFinished();
            // Each stream's subscriber counts one answer. The one simulated second lets all three
            // requests finish, and a count of 3 shows every call was answered.
            var answered = 0;
            ApiRequestFacade.PaymentCharacterRandomPaymentCreateApiRequestStream().Subscribe(_ => answered++);
            ApiRequestFacade.PaymentItemPaymentCreateApiRequestStream(1040).Subscribe(_ => answered++);
            ApiRequestFacade.UserPhotoQuestUpdateApiRequestStream(new HashSet<int> { 3 }).Subscribe(_ => answered++);
            GameStart.Run(1f);
            Assert.Equal(3, answered);
        }

        private static void CheckPlayerCoreMatchesServer()
        {
            var account = AppStart.Server.Store.Accounts.Single();
            // The expected counts are 2 knights, 1 item, 1 cleared quest and 777 coins.
            Assert.Equal((2, 1, 1, 777), (account.Characters.Count, account.Items.Count, account.PhotoQuests.Count, account.Coins));
            // Entities are configured again before the core entity is read.
            ApplicationModel.ReConfigureEntities();
            var core = PlayerCoreEntityAccessor.NewReader(EntityRepository.Instance.GetPlayerCoreEntity());
            // Knights are compared in order as their integer type values. Items are sorted by key
            // so that map order plays no part in the comparison.
            Assert.Equal(account.Characters, core.GetCharactersShallowCopied().Select(c => (int)c.CharacterType));
            Assert.Equal(account.Items.Select(i => (i.UserItemId, i.ItemId, i.Consumed)),
                core.GetPaidItemMapShallowCopied().Select(p => (p.Key, p.Value.ItemId, p.Value.Consumed)).OrderBy(p => p.Key));
            Assert.Equal(account.PhotoQuests.OrderBy(q => q), core.GetResolvedQuestSetCopied().OrderBy(q => q));
            // The server's coin count is expected as the core's gacha point.
            Assert.Equal(777, core.GetGachaPoint());
        }

        [Fact]
        public void SceneChoice_NewPlayerGoesToOpening_FinishedTutorialGoesToRoom()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, EnterAsNewPlayer);
                AppStart.Run(server, dir, EnterAfterTutorial);
            }
        }

        private static void EnterAsNewPlayer()
        {
            AppStart.Enter();
            Assert.Equal("OpeningScene", ActiveScene);
        }

        private static void EnterAfterTutorial()
        {
            AppStart.EnterWithTutorialFinished();
            Assert.Equal("RoomScene", ActiveScene);
        }

        [Fact]
        public void LifeCycle_PauseSavesAllData_QuitToo()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, EnterThenPauseAndQuit);
            }
        }

        private static void EnterThenPauseAndQuit()
        {
            AppStart.EnterWithTutorialFinished();
            // The files are deleted before each life-cycle event, so every file found afterwards
            // was written by that event alone.
            DeleteSaveFiles();
            UnityStandIn.PlayerLoop.Pause();
            Assert.Equal(SaveFiles, SavedFiles());
            UnityStandIn.PlayerLoop.Resume();
            GameStart.Run(0.5f);
            DeleteSaveFiles();
            UnityStandIn.PlayerLoop.Quit();
            Assert.Equal(SaveFiles, SavedFiles());
        }

        private static string SaveFolder => Path.Combine(Application.persistentDataPath, "telrinia_ud");

        private static void DeleteSaveFiles()
        {
            // Missing folders are filtered out first, because Directory.Delete would throw on a
            // folder that does not exist.
            foreach (var folder in new[] { "ed", "pcd" }.Select(f => Path.Combine(SaveFolder, f)).Where(Directory.Exists))
            {
                Directory.Delete(folder, true);
            }
        }

        private static string[] SavedFiles()
        {
            return new[] { "ed", "pcd" }
                .Where(folder => Directory.Exists(Path.Combine(SaveFolder, folder)))
                .SelectMany(folder => Directory.GetFiles(Path.Combine(SaveFolder, folder)))
                .Select(file => Path.GetRelativePath(SaveFolder, file).Replace('\\', '/'))
                .OrderBy(file => file, StringComparer.Ordinal)
                .ToArray();
        }
    }
}
