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
        private const string ServerKey = "Telrinia.Tests.StartTests.Server";
        private const string UpdateAlert = "アプリを新しいバージョンに更新してください";
        private const string ErrorAlert = "通信に失敗しました。\n通信環境をご確認ください。";

        // The entity files, and the player core's parts, each kept in three copies.
        private static readonly string[] SaveFiles = new[] { "ed/CE", "ed/IEL", "ed/LE", "ed/MBME", "ed/ME", "ed/MEME", "ed/PE" }
            .Concat(new[] { "CL1", "GM1", "GP1", "IM1", "OML1", "PIM1", "QITPFNM1", "RQL1" }
                .SelectMany(part => new[] { 1, 2, 3 }.Select(copy => "pcd/PCE_" + part + "_" + copy)))
            .OrderBy(file => file, StringComparer.Ordinal)
            .ToArray();

        // The app start sees the test's server through the process, not through its own (freshly loaded) statics.
        private static GameServer Server => (GameServer)AppContext.GetData(ServerKey);

        private static void Run(GameServer server, DataDir dir, Action scenario)
        {
            AppContext.SetData(ServerKey, server);
            GameRun.Start(dir, scenario);
        }

        private static void Enter()
        {
            GameStart.Boot(Server);
            GameStart.Load(GameStart.EntryScene);
            GameStart.Run(GameStart.DefaultSeconds);
        }

        private static void EnterWithTutorialFinished()
        {
            PlayerPrefs.SetInt("TutorialCompleteStatus", (int)TutorialStatus.Finish);
            PlayerPrefs.Save();
            Enter();
        }

        private static string ActiveScene => SceneManager.GetActiveScene().name;

        private static AlertCanvasPanelController Alert =>
            AlertCanvasRootController.GetControllerOnScene().AlertCanvasController.AlertCanvasPanelController;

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
                Run(server, dir, EnterAndSeeUpdateAlert);
                Assert.DoesNotContain(server.RequestLog, line => line.StartsWith("POST /user/show"));
            }
        }

        private static void EnterAndSeeUpdateAlert()
        {
            Enter();
            AssertAlertShown(UpdateAlert);
        }

        // The server requires 1.0 (its default): once it answers, the retry passes the check.
        [Fact]
        public void VersionCheck_NoAnswer_ShowsErrorAlertWhoseButtonRetries()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                server.Fail = ServerFailure.Offline;
                Run(server, dir, EnterOfflineThenRetry);
            }
        }

        private static void EnterOfflineThenRetry()
        {
            Enter();
            AssertAlertShown(ErrorAlert);
            Server.Fail = ServerFailure.None;
            Assert.True(UnityStandIn.Input.Click(Alert.YesOnlyButton.gameObject));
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
                var credentials = Path.Combine(dir.Path, "telrinia_ud", "auth", "UA");
                Run(server, dir, Enter);
                var saved = File.ReadAllText(credentials);
                Run(server, dir, Enter);
                Assert.Equal(saved, File.ReadAllText(credentials));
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
                server.Store.NewAccountCoins = 100;
                Run(server, dir, EnterAndGainOnServer);
                server.SetCoins(777);
                Run(server, dir, Enter);
                Run(server, dir, CheckPlayerCoreMatchesServer);
            }
        }

        // A knight drawn, an item bought and a photo quest cleared on the server, through the game's own API calls.
        private static void EnterAndGainOnServer()
        {
            EnterWithTutorialFinished();
            var answered = 0;
            ApiRequestFacade.PaymentCharacterRandomPaymentCreateApiRequestStream().Subscribe(_ => answered++);
            ApiRequestFacade.PaymentItemPaymentCreateApiRequestStream(1040).Subscribe(_ => answered++);
            ApiRequestFacade.UserPhotoQuestUpdateApiRequestStream(new HashSet<int> { 3 }).Subscribe(_ => answered++);
            GameStart.Run(1f);
            Assert.Equal(3, answered);
        }

        private static void CheckPlayerCoreMatchesServer()
        {
            var account = Server.Store.Accounts.Single();
            Assert.Equal((2, 1, 1, 777), (account.Characters.Count, account.Items.Count, account.PhotoQuests.Count, account.Coins));
            ApplicationModel.ReConfigureEntities();
            var core = PlayerCoreEntityAccessor.NewReader(EntityRepository.Instance.GetPlayerCoreEntity());
            Assert.Equal(account.Characters, core.GetCharactersShallowCopied().Select(c => (int)c.CharacterType));
            Assert.Equal(account.Items.Select(i => (i.UserItemId, i.ItemId, i.Consumed)),
                core.GetPaidItemMapShallowCopied().Select(p => (p.Key, p.Value.ItemId, p.Value.Consumed)).OrderBy(p => p.Key));
            Assert.Equal(account.PhotoQuests.OrderBy(q => q), core.GetResolvedQuestSetCopied().OrderBy(q => q));
            Assert.Equal(777, core.GetGachaPoint());
        }

        [Fact]
        public void SceneChoice_NewPlayerGoesToOpening_FinishedTutorialGoesToRoom()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                Run(server, dir, EnterAsNewPlayer);
                Run(server, dir, EnterAfterTutorial);
            }
        }

        private static void EnterAsNewPlayer()
        {
            Enter();
            Assert.Equal("OpeningScene", ActiveScene);
        }

        private static void EnterAfterTutorial()
        {
            EnterWithTutorialFinished();
            Assert.Equal("RoomScene", ActiveScene);
        }

        [Fact]
        public void LifeCycle_PauseSavesAllData_QuitToo()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                Run(server, dir, EnterThenPauseAndQuit);
            }
        }

        private static void EnterThenPauseAndQuit()
        {
            EnterWithTutorialFinished();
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
