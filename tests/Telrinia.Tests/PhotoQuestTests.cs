using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Telrinia.Example;
using Telrinia.Server;
using TwitterKit.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Telrinia.Tests
{
    /// <summary>
    /// Photo quests: a room save with Mike holding a pose at a map position, the room entered from the start,
    /// the photo mode driven as a finger would (camera button, frame dragged, shutter), the quest book and the album
    /// reached through the room menu.
    /// </summary>
    public class PhotoQuestTests
    {
        /// <summary>
        /// Pose name used by ForceHoldPose, by HoldingPoseName and by a match's PoseName, so all
        /// three must agree on it.
        /// </summary>
        private const string Sit = "QK";
        private const int SitAnywhere = 1;       // Anywhere +1 "座って休憩": Sit, any position, 10 points
        private const int TrainingAnywhere = 2;  // Anywhere +2 "特訓": SpecialTraining, any position
        private const int SitOnComputer = 103;   // Room +3 "パソコンはあったかい": Sit at position 3
        private const int SitAndTrainOnCushions = 107; // Room +7: Sit at position 8 and SpecialTraining at 10
        /// <summary>
        /// These are child indices in the room menu's scroll content, used by ClickMenuItem.
        /// Reordering the menu changes which entry is tapped.
        /// </summary>
        private const int MenuPhotoBook = 4;
        private const int MenuAlbum = 5;

        private static string ActiveScene => SceneManager.GetActiveScene().name;
        private static RoomScenePhotoCanvasRootController PhotoCanvas => RoomScenePhotoCanvasRootController.FindOnRoomScene();
        private static RoomSceneUICanvasController RoomUi => RoomSceneComponentsController.Find().UiCanvasController;
        private static PlayerEntityModel Player => EntityModelRepository.GetPlayerEntityModel();
        private static string ScreenshotDir => Path.Combine(Application.persistentDataPath, "screenshots");

        private static void Click(Component target) => Assert.True(UnityStandIn.Input.Click(target.gameObject));

        /// <summary>
        /// Two starts on one server and one data dir: the first builds the save, the second plays
        /// on it. Nothing else carries over between them.
        /// </summary>
        private static void RunSaved(Action make, Action play)
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, make);
                AppStart.Run(server, dir, play);
            }
        }

        // A knight given an onigiri: a hungry knight holds no pose.
        private static void Feed(CharacterEntityModel knight)
        {
            // The onigiri is registered with the item model before the knight takes it. The
            // knight's AddItem is asserted so that a refused item fails here.
            var onigiri = ItemEntity.NewInstance(1);
            ItemModel.AddItem(onigiri);
            Assert.True(knight.AddItem(onigiri));
        }

        // Mike fed, then holding the pose at the map position.
        private static void FedMike(string pose, int position, params int[] resolvedQuests)
        {
            // One minute away, short of the ten minutes Job 7 uses for its catch-up.
            RoomSave.Make(TimeSpan.FromMinutes(1), shape: () =>
            {
                Feed(RoomSave.Knight);
                // With a null pose the knight is only fed and keeps his position, as the quest
                // book and album tests need.
                if (pose != null)
                {
                    Assert.True(RoomSave.Knight.ForceHoldPose(pose));
                    Assert.True(RoomSave.Knight.MovePosition(position));
                }
                foreach (var quest in resolvedQuests)
                {
                    // Resolved quests go into the save, so matching in the next start skips them.
                    PlayerCoreEntityModel.Instance.AddResolvedQuestSet(quest, null);
                }
            });
        }

        private static void MikeSittingAt0() => FedMike(Sit, 0);

        /// <summary>
        /// Single throws once a second knight is on the map, so the two-knight test reads the tag
        /// list itself.
        /// </summary>
        private static GameObject MikeObject => GameObject.FindGameObjectsWithTag("Character").Single();

        private static void OpenPhotoMode()
        {
            Click(RoomUi.CameraButton);
            // Gives the photo canvas time to open before it is checked.
            GameStart.Run(0.2f);
            Assert.True(PhotoCanvas.PhotoCanvasGameObject.activeInHierarchy);
        }

        // The frame is dragged from where it is to the middle of Mike (his feet are his position).
        private static void DragFrameOverMike()
        {
            var frame = PhotoCanvas.PhotoFrameGameObject;
            var from = Camera.main.WorldToScreenPoint(frame.transform.position);
            // Mike's feet plus 0.8 world units is the middle of his picture; the marker test uses
            // the same offset.
            var to = Camera.main.WorldToScreenPoint(MikeObject.transform.position + new Vector3(0f, 0.8f, 0f));
            // The drag starts at the frame's own screen point, so the frame moves by exactly the
            // difference.
            Assert.True(UnityStandIn.Input.Drag(frame, from, to));
        }

        private static void Shutter()
        {
            Click(PhotoCanvas.PhotoFrameGameObject.GetComponent<RoomScenePhotoCanvasPanelController>().TakePhotoButton);
            // One second covers the capture, the file write and the quest handling before anything
            // is asserted.
            GameStart.Run(1f);
        }

        private static AlbumDialogController RoomAlbumDialog =>
            RoomSceneComponentsController.FindRoomSceneUIPopupsController().AlbumDialogControllerGameObject.GetComponent<AlbumDialogController>();

        private static void TapDialogBackground(UIPopupsController popups)
        {
            // A tap on the dim background closes the dialog; the half second lets it close.
            Assert.True(UnityStandIn.Input.Click(popups.DialogBackgroundController.DimImageEventTrigger.gameObject));
            GameStart.Run(0.5f);
        }

        /// <summary>
        /// A directory not yet made counts as no photos, not as an error.
        /// </summary>
        private static string[] Photos() => Directory.Exists(ScreenshotDir) ? Directory.GetFiles(ScreenshotDir) : new string[0];

        private static IPlayerCoreEntityAccessorReadable Core =>
            PlayerCoreEntityAccessor.NewReader(EntityRepository.Instance.GetPlayerCoreEntity());

        // Job 1: the room's load checks for a shutter chance; Mike sitting (Anywhere +1) brings the marker up, over him
        // (the middle of his picture, upper left of the screen, where position 0 is).
        [Fact]
        public void ShutterChance_KnightHoldingAQuestPoseAtItsPosition_ShowsTheMarker()
        {
            RunSaved(MikeSittingAt0, EnterAndSeeMarker);
        }

        private static void EnterAndSeeMarker()
        {
            RoomSave.Enter();
            GameStart.Run(0.5f);
            Assert.True(PhotoCanvas.ShutterChanceCanvasGameObject.activeSelf);
            var marker = PhotoCanvas.ShutterChanceCanvasGameObject.GetComponent<RoomSceneShutterChanceCanvasController>()
                .ShutterChanceImage.transform.position;
            var mike = MikeObject.transform.position + new Vector3(0f, 0.8f, 0f);
            // Only x and y are compared, because the marker and the knight lie at different
            // depths.
            Assert.Equal((mike.x, mike.y), (marker.x, marker.y));
        }

        // Job 2: the frame dragged over Mike and the shutter: a PNG of the frame (blank pixels), the album dialog, the
        // quest's 10 points once, the quest id and photo saved, the quest sent to the server and marked synced; the
        // dialog closed, the quest alert. A second photo of the same pose pays nothing: the quest is resolved. The next
        // start still has the points.
        [Fact]
        public void TakePhoto_FrameOverPosedKnight_SavesPngPaysOnceAndSyncsTheQuest()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, MikeSittingAt0);
                AppStart.Run(server, dir, PhotographMikeTwice);
                // Two shutters, yet the account holds the one quest once.
                Assert.Equal(new[] { SitAnywhere }, server.Store.Accounts.Single().PhotoQuests);
                // Exactly one update request: the second photo sends nothing.
                Assert.Single(server.RequestLog, line => line == "POST /user/photo-quest/update 200");
                // A third start checks what was written to disk and what the server sync keeps.
                AppStart.Run(server, dir, CheckQuestSaved);
            }
        }

        private static void PhotographMikeTwice()
        {
            RoomSave.Enter();
            OpenPhotoMode();
            DragFrameOverMike();
            Shutter();

            var photo = Assert.Single(Photos());
            // The path is built with "/", so this check assumes a forward-slash separator.
            Assert.StartsWith(ScreenshotDir + "/screen_", photo);
            var texture = ImageUtils.LoadTexture(photo);
            // The frame, 500 pixels square on screen (3.75 world units), to a pixel.
            Assert.InRange(texture.width, 499, 500);
            Assert.InRange(texture.height, 499, 500);
            // One distinct colour across the whole image: the frame captured blank pixels.
            Assert.Single(texture.GetPixels().Distinct());
            Assert.True(RoomAlbumDialog.gameObject.activeInHierarchy);
            // The account starts at 0, so 10 is exactly the quest's payment.
            Assert.Equal(10, Player.GachaPointRxProperty.Value);
            // The map keeps the photo's full path as it was saved.
            Assert.Equal(photo, Core.GetPhotoQuestIdToPhotographedFileNameMapCopied()[SitAnywhere]);
            Assert.Contains(SitAnywhere, Player.GetSyncedResolveQuestIdSet());
            // Photo mode closes once the shutter has fired.
            Assert.False(PhotoCanvas.PhotoCanvasGameObject.activeInHierarchy);

            TapDialogBackground(RoomSceneComponentsController.FindRoomSceneUIPopupsController().GetComponent<UIPopupsController>());
            var alert = RoomScenePhotoQuestAlertCanvasRootController.GetControllerOnScene().RoomScenePhotoQuestAlertCanvasController
                .RoomScenePhotoQuestAlertCanvasPanelController;
            Assert.True(alert.gameObject.activeInHierarchy);
            // Title, this quest's points and the total; both numbers are 10 because the total
            // started at 0.
            Assert.Equal(("座って休憩", "10", "10"), (alert.TitleText.text, alert.NumberText.text, alert.TotalNumberText.text));

            // No drag this time. The photo is still saved, but the resolved quest pays nothing, so
            // the points stay at 10.
            OpenPhotoMode();
            Shutter();
            Assert.Equal(2, Photos().Length);
            Assert.Equal(10, Player.GachaPointRxProperty.Value);
            // Written now so that the third start reads the resolved quest and the photo map.
            DataStoreSingletonModel.SaveAllRequest(true);
        }

        private static void CheckQuestSaved()
        {
            // Reloads the entities from the saved data before Core is read.
            ApplicationModel.ReConfigureEntities();
            Assert.Equal(new[] { SitAnywhere }, Core.GetResolvedQuestSetCopied());
            Assert.True(File.Exists(Core.GetPhotoQuestIdToPhotographedFileNameMapCopied()[SitAnywhere]));
            // The sent set marks the quest as already sent to the server.
            Assert.Contains(SitAnywhere, EntityRepository.Instance.GetPlayerEntity().ApiSentResolvedQuests);

            // The start's sync with the server keeps the quest's points.
            RoomSave.Enter();
            Assert.Equal(10, Player.GachaPointRxProperty.Value);
        }

        // Job 2 with two knights: the room's quest for a knight sitting at 8 and one training at 10 (the Anywhere
        // quests of either pose resolved) fits in the frame over both, and the shutter resolves it.
        [Fact]
        public void TakePhoto_TwoKnightsOfARoomQuestInTheFrame_ResolvesIt()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                // Exactly the gacha price, enough for one draw.
                server.Store.NewAccountCoins = GameCatalog.GachaPrice;
                AppStart.Run(server, dir, SaveMikeAndDrawAKnight);
                AppStart.Run(server, dir, PhotographTwoKnights);
                // Contains, not Equal: the two Anywhere quests are resolved in the same run as
                // well.
                Assert.Contains(SitAndTrainOnCushions, server.Store.Accounts.Single().PhotoQuests);
            }
        }

        // The drawn knight reaches the save through the next start's sync.
        private static void SaveMikeAndDrawAKnight()
        {
            RoomSave.Make(TimeSpan.Zero);
            RoomSave.Enter();
            // The empty subscription starts the draw request; the second of play lets it complete.
            ApiRequestFacade.PaymentCharacterRandomPaymentCreateApiRequestStream().Subscribe(_ => { });
            GameStart.Run(1f);
        }

        private static void PhotographTwoKnights()
        {
            RoomSave.Enter();
            // The drawn knight is the one that is not Mike. Single fails if the draw brought none.
            var second = EntityRepository.Instance.GetCharacterEntityList().Single(c => c.Id != RoomSave.KnightId).Id;
            Assert.True(EntityModelRepository.AddCharacterToMap(second));
            // Both Anywhere quests are resolved first, so the shutter can only pay the room's
            // two-knight quest.
            PlayerCoreEntityModel.Instance.AddResolvedQuestSet(SitAnywhere, null);
            PlayerCoreEntityModel.Instance.AddResolvedQuestSet(TrainingAnywhere, null);
            // Mike sits at 8; the knight added to the map stands at 10, where it trains.
            foreach (var (id, pose) in new[] { (RoomSave.KnightId, Sit), (second, "Tokkun") })
            {
                var knight = EntityModelRepository.FindOrNullCharacterEntityModel(id);
                Feed(knight);
                Assert.True(knight.ForceHoldPose(pose));
            }
            Assert.True(RoomSave.Knight.MovePosition(8));
            // The added knight is asserted to stand at 10, not moved there.
            Assert.Equal(10, EntityModelRepository.FindOrNullCharacterEntityModel(second).MapPositionIndexSubject);
            GameStart.Run(1f);

            OpenPhotoMode();
            var knights = GameObject.FindGameObjectsWithTag("Character");
            Assert.Equal(2, knights.Length);
            // The midpoint of both knights' feet, raised 0.8 to the middle of their pictures, so
            // the frame covers both.
            var middle = (knights[0].transform.position + knights[1].transform.position) / 2f + new Vector3(0f, 0.8f, 0f);
            var frame = PhotoCanvas.PhotoFrameGameObject;
            var from = Camera.main.WorldToScreenPoint(frame.transform.position);
            Assert.True(UnityStandIn.Input.Drag(frame, from, Camera.main.WorldToScreenPoint(middle)));
            Shutter();
            Assert.Contains(SitAndTrainOnCushions, Core.GetResolvedQuestSetCopied());
            // 10 points, from the room quest alone.
            Assert.Equal(10, Player.GachaPointRxProperty.Value);
        }

        // Job 3: the frame left where it is (the middle of the room, Mike sits at its upper left): the photo is saved
        // and shown, nothing is paid, resolved or sent.
        [Fact]
        public void TakePhoto_NoQuestInTheFrame_SavesThePhotoAndPaysNothing()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, MikeSittingAt0);
                AppStart.Run(server, dir, PhotographEmptyFloor);
                // Neither a quest on the server nor any update request.
                Assert.Empty(server.Store.Accounts.Single().PhotoQuests);
                Assert.DoesNotContain(server.RequestLog, line => line.StartsWith("POST /user/photo-quest/update"));
            }
        }

        private static void PhotographEmptyFloor()
        {
            RoomSave.Enter();
            OpenPhotoMode();
            // Without a drag the frame stays in the middle of the room, away from Mike at position
            // 0.
            Shutter();
            Assert.Single(Photos());
            Assert.True(RoomAlbumDialog.gameObject.activeInHierarchy);
            Assert.Equal(0, Player.GachaPointRxProperty.Value);
            Assert.Empty(Core.GetResolvedQuestSetCopied());
            TapDialogBackground(RoomSceneComponentsController.FindRoomSceneUIPopupsController().GetComponent<UIPopupsController>());
            Assert.False(RoomAlbumDialog.gameObject.activeInHierarchy);
        }

        private static void ClickMenuItem(int index)
        {
            Click(RoomUi.MenuButton);
            GameStart.Run(0.2f);
            var content = RoomUi.MenuPanelController.GetComponentInChildren<RoomSceneMenuScrollViewController>().ContentPanel;
            Click(content.GetChild(index).GetComponent<RoomSceneMenuScrollViewNodeController>().BackgroundButton);
            // Two seconds for the menu entry's scene to load.
            GameStart.Run(2f);
        }

        // Job 4: the quest book lists Anywhere and the opened maps (Room, Park), each quest cleared or open by the saved
        // resolved set; a tap shows the quest's alert.
        [Fact]
        public void PhotoQuestBook_ListsOpenedMapsWithResolvedAndOpenQuests_TapShowsAlert()
        {
            RunSaved(ParkOpenedAndSitResolved, OpenQuestBook);
        }

        private static void ParkOpenedAndSitResolved()
        {
            // Sit Anywhere resolved, with no pose held; the next map is opened and saved for the
            // second start.
            FedMike(null, 0, SitAnywhere);
            Player.OpenNextMap();
            DataStoreSingletonModel.SaveAllRequest(true);
        }

        private static void OpenQuestBook()
        {
            RoomSave.Enter();
            ClickMenuItem(MenuPhotoBook);
            Assert.Equal("PhotoQuestScene", ActiveScene);
            var sections = PhotoQuestSceneComponentsController.Find().PhotoQuestSceneScrollViewController.ContentPanel
                .GetComponentsInChildren<PhotoQuestSceneScrollViewNodeController>();
            // Sections in order: Anywhere, Room, Park, with 11, 9 and 9 quests. Maps not opened
            // are not listed.
            Assert.Equal(new[] { 11, 9, 9 }, sections.Select(s => s.ContentPanel.childCount));
            // A cleared quest's picture is shown in full colour, an open one greyed.
            var anywhere = sections[0].ContentPanel;
            Assert.Equal(Color.white, Cell(anywhere, 0).ImageButton.GetComponent<Image>().color);
            var training = Cell(anywhere, 1);
            // An open quest's picture is tinted 0.6 grey.
            Assert.Equal(new Color(0.6f, 0.6f, 0.6f, 1f), training.ImageButton.GetComponent<Image>().color);
            // Only the marks of the quest's difficulty (one knight: easy) and state show.
            Assert.Equal(new[] { Cell(anywhere, 0).ClearedEasyGameObject }, Marks(Cell(anywhere, 0)));
            Assert.Equal(new[] { training.EasyGameObject }, Marks(training));
            Assert.Equal(new[] { Cell(sections[1].ContentPanel, 6).NormalGameObject }, Marks(Cell(sections[1].ContentPanel, 6)));
            // One of eleven cleared leaves the section incomplete.
            Assert.False(sections[0].SectionCompleteGameObject.activeSelf);

            Click(training.ImageButton);
            GameStart.Run(0.5f);
            // The alert canvas is looked up by its root object's name; renaming that object breaks
            // the lookup.
            var panel = GameObject.Find("/PhotoQuestAlertCanvasRoot").GetComponent<PhotoQuestAlertCanvasRootController>()
                .PhotoQuestAlertCanvasController.PhotoQuestAlertCanvasPanelController;
            Assert.True(panel.gameObject.activeInHierarchy);
            // Title, detail text and points of the tapped quest.
            Assert.Equal(("特訓", "特訓中の写真を撮ろう！", "10"), (panel.TitleText.text, panel.DetailText.text, panel.NumberText.text));
        }

        private static PhotoQuestSceneScrollViewNodesItemController Cell(Transform section, int index) =>
            section.GetChild(index).GetComponent<PhotoQuestSceneScrollViewNodesItemController>();

        private static GameObject[] Marks(PhotoQuestSceneScrollViewNodesItemController cell) =>
            new[]
            {
                cell.EasyGameObject, cell.NormalGameObject, cell.HardGameObject,
                cell.ClearedEasyGameObject, cell.ClearedNormalGameObject, cell.ClearedHardGameObject,
            }.Where(mark => mark.activeSelf).ToArray();

        private static AlbumDialogController AlbumSceneDialog =>
            AlbumSceneComponentsController.FindAlbumSceneUIPopupsController().AlbumDialogControllerGameObject.GetComponent<AlbumDialogController>();

        private static AlbumSceneScrollViewNodeController[] AlbumNodes =>
            AlbumSceneComponentsController.Find().AlbumSceneScrollViewController.GetComponentInChildren<RecyclableItemsScrollContent>()
                .GetComponentsInChildren<AlbumSceneScrollViewNodeController>();

        // The game's own writer, as a photo is saved; a 2-pixel-wide and then a 3-pixel-wide one.
        private static List<string> WritePhotos()
        {
            var paths = new List<string>();
            foreach (var width in new[] { 2, 3 })
            {
                paths.Add(LocalFileUtils.WriteScreenShotTexture2D("0", "0", new Texture2D(width, 2)));
                // 50 ms between writes gives the two files distinct times, so newest-first has one
                // answer. The widths tell the files apart in the list.
                Thread.Sleep(50);
            }
            return paths;
        }

        // Job 5: with no photo taken yet the album is an empty list; then it lists the saved photos newest first, and a
        // tap opens the photo's dialog with its date.
        [Fact]
        public void Album_ListsSavedPhotosNewestFirst_TapOpensDialog()
        {
            RunSaved(FedMikeStanding, OpenAlbumBeforeAndAfterPhotos);
        }

        private static void FedMikeStanding() => FedMike(null, 0);

        private static void OpenAlbumBeforeAndAfterPhotos()
        {
            RoomSave.Enter();
            ClickMenuItem(MenuAlbum);
            Assert.Equal("AlbumScene", ActiveScene);
            // With no photo taken the list is empty rather than an error.
            Assert.Empty(AlbumNodes);

            var paths = WritePhotos();
            // Re-entering the scene reads the directory again.
            SceneUtils.GoAlbumScene();
            GameStart.Run(2f);
            Assert.Equal("AlbumScene", ActiveScene);
            var nodes = AlbumNodes;
            // The 3-pixel photo, written last, comes first.
            Assert.Equal(new[] { 3, 2 }, nodes.Select(n => n.NodeImage.sprite.texture.width));

            Click(nodes[0].BackgroundButton);
            GameStart.Run(0.5f);
            Assert.True(AlbumSceneDialog.gameObject.activeInHierarchy);
            Assert.Equal(3, AlbumSceneDialog.Image.sprite.texture.width);
            // The dialog shows the creation-time string of the later file.
            Assert.Equal(LocalFileUtils.GetFileCreationTimeString(paths[1]), AlbumSceneDialog.Text.text);
        }

        // Job 6: "Yes" on the dialog after a photo posts it: Twitter logs in and composes the tweet with the photo, the
        // game's text and hashtags; then the quest alert comes. A second post from the album dialog reuses the session.
        [Fact]
        public void Post_AfterPhotoAndFromAlbum_LogsInOnceAndComposesTweetWithImageTextAndHashtags()
        {
            RunSaved(MikeSittingAt0, PhotographAndPost);
        }

        private static void PhotographAndPost()
        {
            RoomSave.Enter();
            OpenPhotoMode();
            DragFrameOverMike();
            Shutter();
            var photo = Assert.Single(Photos());
            Click(RoomAlbumDialog.YesButton);
            GameStart.Run(1f);
            // The first post logs in once.
            Assert.Equal(1, Twitter.LogInCount);
            var tweet = Assert.Single(Twitter.ComposeRequests);
            Assert.Equal(("file://" + photo, TwitterConstants.BodyMessage), (tweet.ImageUri, tweet.Text));
            Assert.Equal(TwitterConstants.HashTags, tweet.Hashtags);
            Assert.Contains(UnityStandIn.Log.Entries, e => e.Message == "投稿成功");
            Assert.True(RoomScenePhotoQuestAlertCanvasRootController.GetControllerOnScene().RoomScenePhotoQuestAlertCanvasController
                .RoomScenePhotoQuestAlertCanvasPanelController.gameObject.activeInHierarchy);

            SceneUtils.GoAlbumScene();
            GameStart.Run(2f);
            Click(Assert.Single(AlbumNodes).BackgroundButton);
            GameStart.Run(0.5f);
            Click(AlbumSceneDialog.YesButton);
            GameStart.Run(1f);
            // The album post reuses the session: still one login.
            Assert.Equal(1, Twitter.LogInCount);
            // Both tweets carry the same photo.
            Assert.Equal(new[] { "file://" + photo, "file://" + photo }, Twitter.ComposeRequests.Select(r => r.ImageUri));
        }

        // Job 7: after ten minutes away the catch-up forces the first quest that can be served (Anywhere +1, probability
        // 1; Mike sits from level 2 on): Mike sits, and the shutter chance shows. Between 01:00 and 06:00 the room sleeps and forces nothing.
        [Fact]
        public void ForcedQuest_AfterLongAbsence_KnightTakesTheQuestPose()
        {
            RunSaved(FedMikeTenMinutesAway, EnterAfterAbsence);
        }

        private static void FedMikeTenMinutesAway()
        {
            RoomSave.Make(TimeSpan.FromMinutes(10), level: 2, shape: () =>
            {
                Feed(RoomSave.Knight);
            });
        }

        private static void EnterAfterAbsence()
        {
            // Read before and after entering, since the run may cross into the sleeping hours.
            // Either reading skips the forced-quest checks.
            var midnight = ApplicationModel.IsInMidnight(DateTime.Now);
            RoomSave.Enter();
            GameStart.Run(0.5f);
            // The forced quest is only visible through this log line.
            var forced = UnityStandIn.Log.Entries.Any(e => e.Message == "force photoquest座って休憩");
            if (ApplicationModel.IsInMidnight(DateTime.Now) || midnight)
            {
                Assert.False(forced);
                return;
            }
            Assert.True(forced);
            Assert.Equal(Sit, RoomSave.Knight.HoldingPoseName());
            Assert.True(PhotoCanvas.ShutterChanceCanvasGameObject.activeSelf);
        }

        // Job 8: MakePhotoQuestScene loaded by name, as `dotnet run --project example MakePhotoQuestScene 90` does: one
        // quest a second, a thumbnail <quest id>.png of the camera frame for each, in the list's order.
        [Fact]
        public void MakePhotoQuestScene_WritesAThumbnailPerQuest()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, MakeThumbnails);
            }
        }

        private static void MakeThumbnails()
        {
            GameStart.Boot(AppStart.Server);
            GameStart.Load("MakePhotoQuestScene");
            // At one quest a second, 3.5 seconds gives three thumbnails, compared with the first
            // three quests of the list.
            UnityStandIn.PlayerLoop.Run(3.5f);
            var firstQuests = PhotoQuestList.GetPhotoQuestEnumerator().Take(3).Select(q => q.QuestId + ".png");
            // The directory listing has no set order, so names are sorted by numeric id; "10" then
            // sorts after "9".
            Assert.Equal(firstQuests, Photos().Select(Path.GetFileName).OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f))));
            var thumbnail = ImageUtils.LoadTexture(Path.Combine(ScreenshotDir, firstQuests.First()));
            // Thumbnails are 100 by 100 pixels, whatever the size of the screen frame.
            Assert.Equal((100, 100), (thumbnail.width, thumbnail.height));
        }

        // The matching rules, on the room's knights as the shutter chance sees them (the whole screen): a resolved quest
        // is skipped, so Mike sitting at position 3 is the room's own "Sit at 3" quest, found with his pose, position and
        // kind; on another map that map's own quest or none; at another position nothing; and a
        // pose no quest asks for matches nothing.
        [Fact]
        public void Matching_ResolvedSkipped_MapsOwnQuests_PositionAndPoseMustMatch()
        {
            RunSaved(MikeSittingAt3WithSitResolved, MatchInRoom);
        }

        private static void MikeSittingAt3WithSitResolved() => FedMike(Sit, 3, SitAnywhere);

        /// <summary>
        /// Returns only the quest, or null when none matches.
        /// </summary>
        private static PhotoQuest? Match(MapType map) => PhotoQuestFinder.FindMatchingPhotoQuest(map, false, null).Item1;

        private static void MatchInRoom()
        {
            RoomSave.Enter();
            var match = PhotoQuestFinder.FindMatchingPhotoQuest(MapType.Room, false, null);
            // Sit Anywhere is resolved, so the room's own quest at 3 is what is found.
            Assert.Equal(SitOnComputer, match.Item1.Value.QuestId);
            var mike = Assert.Single(match.Item2);
            Assert.Equal((Sit, 3, CharacterKind.Cat), (mike.PoseName, mike.MapPosition.index, mike.CharacterKind));
            Assert.Equal(304, Match(MapType.Park).Value.QuestId); // the park's "Sit at 3"
            Assert.Null(Match(MapType.SuperMarket));                 // the supermarket has none

            // Sitting at 0, the room has no quest left that matches.
            Assert.True(RoomSave.Knight.MovePosition(0));
            GameStart.Run(1f);
            Assert.Null(Match(MapType.Room));

            Assert.True(RoomSave.Knight.MovePosition(3));
            // At position 3 again, but holding a pose no quest there asks for.
            Assert.True(RoomSave.Knight.ForceHoldPose("Eat"));
            GameStart.Run(1f);
            Assert.Null(Match(MapType.Room));

            // Sitting at 9, the Aquarium's float ring: its "浮き輪で休憩".
            Assert.True(RoomSave.Knight.ForceHoldPose(Sit));
            Assert.True(RoomSave.Knight.MovePosition(9));
            GameStart.Run(1f);
            // A quest id is its map's base plus its number, as 103 for the room's +3. The
            // aquarium's base is read, not written out.
            Assert.Equal(PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Aquarium) + 1, Match(MapType.Aquarium).Value.QuestId);
        }
    }
}
