/*
 * Drives the room scene's views with simulated taps, drags and swipes on saves built through
 * RoomSave, and checks both the entity models and the GameObjects that show them. Each test pairs
 * a save action with a scenario, and runs them as two app starts on one GameServer and one
 * DataDir, so the scenario plays on what the first start wrote. Scenarios enter through EnterRoom
 * and act through UnityStandIn.Input. They move time with Play when nothing waits on the server,
 * and with GameStart.Run when an answer from it is awaited. Several then save and reload the
 * entities, so their assertions read the stored state rather than the live models.
 */
using System;
using System.Linq;
using Telrinia.Example;
using Telrinia.Server;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Telrinia.Tests
{
    /// <summary>
    /// The room scene's views, each run from the room as a player whose tutorial is finished reaches it, on a save
    /// made through the game's own code.
    /// </summary>
    public class RoomViewTests
    {
        /// <summary>
        /// Item type ids, as ItemEntity.NewInstance and ItemType.GetItemType take them. The onigiri
        /// is fed first wherever a later item must set a pose, because the pose items need a fed
        /// knight.
        /// </summary>
        private const int Onigiri = 1;
        private const int Bandage = 40;   // heals 150 HP
        private const int Dumbbell = 60;  // the "Tokkun" pose, Mike's from level 3

        private static string ActiveScene => SceneManager.GetActiveScene().name;

        /// <summary>
        /// Each read calls RoomSceneComponentsController.Find again, so after a scene change back
        /// to the room it reaches the newly loaded canvas rather than one from an earlier scene.
        /// </summary>
        private static RoomSceneUICanvasController UiCanvas => RoomSceneComponentsController.Find().UiCanvasController;

        /// <summary>
        /// The alert panel of the active scene, shared by the yes-only alerts (refusals, map locks)
        /// and the yes/no alerts (moving to a map) that the tests read and close.
        /// </summary>
        private static AlertCanvasPanelController Alert =>
            AlertCanvasRootController.GetControllerOnScene().AlertCanvasController.AlertCanvasPanelController;

        /// <summary>
        /// Single throws when no view, or more than one, carries the id, so every use also checks
        /// that the knight is shown exactly once.
        /// </summary>
        private static GameObject KnightObject(string id) =>
            GameObject.FindGameObjectsWithTag("Character")
                .Single(go => go.GetComponent<RoomSceneCharacterController>().entityModel.GetId() == id);

        private static Vector2 ScreenOf(GameObject go)
        {
            // WorldToScreenPoint gives a depth in z, and the simulated input takes two-dimensional
            // screen points, so only x and y are kept.
            var p = Camera.main.WorldToScreenPoint(go.transform.position);
            return new Vector2(p.x, p.y);
        }

        // The room's UI is there from the scene's start: its scripts start on the next frame.
        private static void EnterRoom()
        {
            RoomSave.Enter();
            Assert.Equal("RoomScene", ActiveScene);
            // The canvas is read right after loading and before any frame runs, so a room without
            // its UI canvas fails here rather than at the first click.
            var _ = UiCanvas;
            // One frame of 0.1 s lets the UI scripts run their start before any test clicks them.
            Play(0.1f);
        }

        // Simulated time, where nothing waits on the server (GameStart.Run paces the frames for its answers).
        private static void Play(float seconds) => UnityStandIn.PlayerLoop.Run(seconds);

        // One app start makes the save, the next plays on it.
        private static void Run(Action save, Action scenario)
        {
            // The first start writes the save and the second reads it, which only works because
            // both share this server and this directory. Both are disposed when the scenario
            // returns or an assertion throws.
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, save);
                AppStart.Run(server, dir, scenario);
            }
        }

        // ---- job 6: items ----

        // Mike at level 3 (the dumbbell's pose is his from level 3), hurt, with three items in the player's box.
        private static void SaveHurtKnightWithItems()
        {
            // Level 3 lets the dumbbell's pose be taken. Half the HP is taken so the bandage has
            // something to heal, and the test allows for its 150 HP going past the maximum.
            RoomSave.Make(TimeSpan.Zero, level: 3, shape: () =>
            {
                RoomSave.Knight.Damage(RoomSave.Knight.MaxHP() / 2);
                // The items go into the player's box through ItemModel, not to the knight.
                // BoxItemTypes and the item box's nodes read them from there.
                foreach (var type in new[] { Onigiri, Bandage, Dumbbell })
                {
                    ItemModel.AddItem(ItemEntity.NewInstance(type));
                }
            });
        }

        private static RoomScenePlayerItemBoxController ItemBox => UiCanvas.PlayerItemBoxController;

        /// <summary>
        /// Single expects exactly one node of the type, which holds because each save here puts at
        /// most one item of a kind in the box.
        /// </summary>
        private static GameObject ItemNode(int itemType) =>
            ItemBox.itemContent.GetComponentsInChildren<RoomScenePlayerItemNodeController>()
                .Single(n => n.entity.ItemTypeId == itemType).gameObject;

        private static void OpenItemBox()
        {
            // Click returns whether the object took the click, so a hidden or covered button fails
            // the assertion rather than silently doing nothing.
            Assert.True(UnityStandIn.Input.Click(UiCanvas.ItemButton.gameObject));
            Play(0.1f);
            Assert.True(ItemBox.gameObject.activeInHierarchy);
        }

        private static void DragItemOntoKnight(int itemType)
        {
            // The box is opened again for every item because a drop onto the knight closes it, as
            // the last assertion checks through the box's own active flag.
            OpenItemBox();
            var node = ItemNode(itemType);
            Assert.True(UnityStandIn.Input.Drag(node, ScreenOf(node), ScreenOf(KnightObject(RoomSave.KnightId))));
            Play(0.1f);
            Assert.False(ItemBox.gameObject.activeSelf);
        }

        [Fact]
        public void ItemBox_ItemsDraggedOntoKnight_FeedHealAndPose()
        {
            Run(SaveHurtKnightWithItems, DragItemsOntoKnight);
        }

        private static void DragItemsOntoKnight()
        {
            EnterRoom();
            var knight = RoomSave.Knight;
            var hurt = knight.Hp;
            Assert.True(hurt < knight.MaxHP());

            // A pose needs a fed knight: the onigiri first.
            DragItemOntoKnight(Onigiri);
            // The onigiri leaves the box and becomes the knight's only food item. The dumbbell's
            // pose further on depends on it.
            Assert.Equal(Onigiri, Assert.Single(knight.GetGohanItems()).ItemTypeId);
            DragItemOntoKnight(Bandage);
            Assert.Equal(Math.Min(hurt + 150, knight.MaxHP()), knight.Hp);
            DragItemOntoKnight(Dumbbell);
            // The knight now holds the dumbbell's pose, allowed because Mike is level 3 and fed.
            Assert.Equal("Tokkun", knight.HoldingPoseName());

            // Used items leave the player's box, also in the save.
            Assert.Empty(EntityModelRepository.GetPlayerEntityModel().GetItems());
            // Saving everything and rebuilding the entities from the store makes the next
            // assertion read the stored player entity, not the live model.
            DataStoreSingletonModel.SaveAllRequest(true);
            ApplicationModel.ReConfigureEntities();
            Assert.Empty(EntityRepository.Instance.GetPlayerEntity().ItemIds);
        }

        [Fact]
        public void ItemBox_TapOpensItemDetail_ClosingItReopensTheBox()
        {
            Run(SaveHurtKnightWithItems, TapItem);
        }

        private static void TapItem()
        {
            EnterRoom();
            OpenItemBox();
            // A click without a drag opens the item's detail rather than using the item.
            Assert.True(UnityStandIn.Input.Click(ItemNode(Bandage)));
            Play(0.1f);

            var popups = RoomSceneComponentsController.FindRoomSceneUIPopupsController();
            var dialog = popups.ItemDetailDialogControllerGameObject.GetComponent<ItemDetailDialogController>();
            Assert.True(dialog.gameObject.activeInHierarchy);
            Assert.False(ItemBox.gameObject.activeSelf);
            var bandage = ItemType.GetItemType(Bandage);
            Assert.Equal(bandage.Name + "\n\n" + bandage.Info, dialog.InfoText.text);

            // Tapping the dimmed background behind the dialog closes it; the box reopens in its
            // place.
            var background = popups.GetComponent<UIPopupsController>().DialogBackgroundController.DimImageEventTrigger;
            Assert.True(UnityStandIn.Input.Click(background.gameObject));
            Play(0.1f);
            Assert.False(dialog.gameObject.activeInHierarchy);
            Assert.True(ItemBox.gameObject.activeInHierarchy);
            // All three items are still listed, so a tap and its detail use none of them.
            Assert.Equal(3, ItemBox.itemContent.GetComponentsInChildren<RoomScenePlayerItemNodeController>().Length);
        }

        /// <summary>
        /// Both alert texts are compared whole, character for character, against the alert's text.
        /// </summary>
        private const string NotNeeded = "それはいらないようじゃな。おなじ種類のアイテムは再使用できるまでの時間がきまっておるぞ！";
        private const string NotNow = "いまはそれどころじゃないようじゃぞ！";

        private static void AssertAlertAndClose(string text)
        {
            // The alert must be the yes-only kind with exactly this text. Closing it keeps the
            // next drag from landing on the alert.
            Assert.True(Alert.YesOnlyButton.gameObject.activeInHierarchy);
            Assert.Equal(text, Alert.Text.text);
            Assert.True(UnityStandIn.Input.Click(Alert.YesOnlyButton.gameObject));
            Play(0.1f);
        }

        /// <summary>
        /// Sorted by type id so the comparison ignores box order. With Onigiri 1 and Dumbbell 60,
        /// the expected arrays list them in that order.
        /// </summary>
        private static int[] BoxItemTypes() =>
            EntityModelRepository.GetPlayerEntityModel().GetItems().Select(i => i.ItemTypeId).OrderBy(t => t).ToArray();

        // Mike at level 1, fed; a second onigiri and the dumbbell (a level-3 pose) in the box.
        private static void SaveFedLevelOneKnightWithItems()
        {
            RoomSave.Make(TimeSpan.Zero, shape: () =>
            {
                // The first onigiri goes through the box to the knight and is then taken out of
                // the box. The knight is fed, and the box keeps only the second onigiri and the
                // dumbbell.
                var fed = ItemEntity.NewInstance(Onigiri);
                ItemModel.AddItem(fed);
                Assert.True(RoomSave.Knight.AddItem(fed));
                EntityModelRepository.GetPlayerEntityModel().RemoveItem(fed.Id);
                ItemModel.AddItem(ItemEntity.NewInstance(Onigiri));
                // The save keeps RoomSave's default level 1, so the dumbbell's level-3 pose is
                // above the knight.
                ItemModel.AddItem(ItemEntity.NewInstance(Dumbbell));
            });
        }

        // A fresh item of the same kind, and a pose above the knight's level, are refused with the alert and stay.
        [Fact]
        public void ItemBox_SameKindStillFreshOrPoseAboveLevel_RefusedAndKept()
        {
            Run(SaveFedLevelOneKnightWithItems, DragRefusedItems);
        }

        private static void DragRefusedItems()
        {
            EnterRoom();
            DragItemOntoKnight(Onigiri);
            // The second onigiri is refused because a fresh one of its kind is already eaten.
            AssertAlertAndClose(NotNeeded);
            DragItemOntoKnight(Dumbbell);
            // The dumbbell is refused with the same text, since its pose is above the knight's
            // level.
            AssertAlertAndClose(NotNeeded);
            Assert.Equal(new[] { Onigiri, Dumbbell }, BoxItemTypes());
            // The knight still holds only the onigiri given in the save, and no pose was taken.
            Assert.Single(RoomSave.Knight.GetEntity().ItemIds);
            Assert.Equal(string.Empty, RoomSave.Knight.HoldingPoseName());
        }

        // Mike knocked out, with an onigiri and a bandage in the box.
        private static void SaveDeadKnightWithItems()
        {
            RoomSave.Make(TimeSpan.Zero, shape: () =>
            {
                // The damage takes the HP to zero and Dead sets the state, so the room opens with
                // the knight knocked out.
                RoomSave.Knight.Damage(RoomSave.Knight.MaxHP());
                RoomSave.Knight.Dead();
                ItemModel.AddItem(ItemEntity.NewInstance(Onigiri));
                ItemModel.AddItem(ItemEntity.NewInstance(Bandage));
            });
        }

        // A knocked-out knight refuses food ("not now") but takes medicine.
        [Fact]
        public void ItemBox_DeadKnight_RefusesFoodTakesBandage()
        {
            Run(SaveDeadKnightWithItems, DragOntoDeadKnight);
        }

        private static void DragOntoDeadKnight()
        {
            EnterRoom();
            Assert.Equal(CharacterEntityState.DEAD, RoomSave.Knight.State);
            DragItemOntoKnight(Onigiri);
            AssertAlertAndClose(NotNow);
            DragItemOntoKnight(Bandage);
            // The bandage heals from 0 HP, so the knight ends at 150, or at its maximum if that is
            // lower.
            Assert.Equal(Math.Min(150f, RoomSave.Knight.MaxHP()), RoomSave.Knight.Hp);
            // Only the refused onigiri remains; the bandage was used.
            Assert.Equal(new[] { Onigiri }, BoxItemTypes());
        }

        // ---- job 7: knight boxes ----

        private static string[] KnightObjectIds() =>
            GameObject.FindGameObjectsWithTag("Character")
                .Select(go => go.GetComponent<RoomSceneCharacterController>().entityModel.GetId())
                .OrderBy(id => id)
                .ToArray();

        /// <summary>
        /// Sorted the same way as KnightObjectIds, so the two can be compared to show that every
        /// knight on the map has one view and no other view exists.
        /// </summary>
        private static string[] MapKnightIds() =>
            EntityModelRepository.GetMapEntityModel().GetCharacterEntityIds().OrderBy(id => id).ToArray();

        private static void TapKnight(string id)
        {
            // The same pointer trigger that a drag uses. A click on it, with no movement, opens
            // the detail box or, for a reading knight, the comic.
            var trigger = KnightObject(id).GetComponent<RoomSceneCharacterController>().PointerEventTrigger;
            Assert.True(UnityStandIn.Input.Click(trigger.gameObject));
            Play(0.1f);
        }

        // Mike at level 5, fed an onigiri.
        private static void SaveFedKnight()
        {
            // Level 5 is what the detail box's level text and the pose box's unlocked poses are
            // checked against. The onigiri is the single food node the detail lists.
            RoomSave.Make(TimeSpan.Zero, level: 5, shape: () =>
            {
                var onigiri = ItemEntity.NewInstance(Onigiri);
                ItemModel.AddItem(onigiri);
                Assert.True(RoomSave.Knight.AddItem(onigiri));
                EntityModelRepository.GetPlayerEntityModel().RemoveItem(onigiri.Id);
            });
        }

        [Fact]
        public void KnightDetail_TapShowsStatsItemsAbility_PoseButtonListsPoses()
        {
            Run(SaveFedKnight, TapKnightAndOpenPoses);
        }

        private static void TapKnightAndOpenPoses()
        {
            EnterRoom();
            var knight = RoomSave.Knight;
            TapKnight(RoomSave.KnightId);

            var detail = RoomSceneComponentsController.FindCharacterDetailBoxController();
            Assert.True(detail.gameObject.activeInHierarchy);
            Assert.Equal(CharacterMasterTypeMethods.GetName(CharacterMasterType.Mike), detail.CharacterNameText.text);
            Assert.Equal("5", detail.LvText.text);
            // HP is shown as whole numbers cut toward zero, e.g. 87.6 of 120 reads "87 / 120".
            Assert.Equal((int)knight.Hp + " / " + (int)knight.MaxHP(), detail.HpText.text);
            Assert.Single(detail.GohanScrollController.ContentPanel.GetComponentsInChildren<RoomSceneCharacterDetailScrollNodeController>());
            Assert.Empty(detail.OthersScrollController.ContentPanel.GetComponentsInChildren<RoomSceneCharacterDetailScrollNodeController>());
            // The ability text is filled in and is not the fixed tutorial line, since the save
            // marks the tutorial finished.
            Assert.NotEqual("チュートリアル中の特技は無効です。", detail.ContaierText2.text);
            Assert.NotEmpty(detail.ContaierText2.text);
            Assert.Equal(CharacterMasterTypeMethods.GetDescriptionText(CharacterMasterType.Mike), detail.ContaierText3.text);

            // The pose button swaps the detail box for the pose box.
            Assert.True(UnityStandIn.Input.Click(detail.PoseButton.gameObject));
            Play(0.2f);
            Assert.False(detail.gameObject.activeSelf);
            var poseBox = RoomSceneComponentsController.FindCharacterPoseBoxController();
            Assert.True(poseBox.gameObject.activeInHierarchy);
            var nodes = poseBox.ScrollController.ContentPanel.GetComponentsInChildren<RoomSceneCharacterPoseBoxScrollNodeController>();
            var poses = CharacterMaster.Find(CharacterMasterType.Mike).GetPoses();
            // One node per Mike's pose, in the master's order, which the loop relies on to pair
            // nodes[i] with poses[i].
            Assert.Equal(poses.Count, nodes.Length);
            // Poses of his level show their animation; the locked ones a black idle silhouette.
            for (var i = 0; i < poses.Count; i++)
            {
                // A pose is unlocked when its level is at most Mike's 5. A level-3 pose plays its
                // own animation in white; a higher one plays Idle in black.
                var unlocked = poses[i].Level <= 5;
                var shown = unlocked ? CharacterPoseMaster.Find(poses[i].Type).PoseName : "Idle";
                Assert.True(nodes[i].PoseImageAnimator.GetBool("Is" + shown));
                Assert.Equal(unlocked ? Color.white : Color.black, nodes[i].PoseImage.color);
            }
        }

        // Mike in the room, and three more knights drawn in the gacha on the server: the next start's sync adds them.
        private static void SaveMikeAndDrawThreeKnights()
        {
            // This start already enters the room, so the gacha requests go out from a running game
            // with its session.
            RoomSave.Make(TimeSpan.Zero);
            RoomSave.Enter();
            var drawn = 0;
            for (var i = 0; i < 3; i++)
            {
                // Each successful draw bumps the counter from its answer. Three separate requests
                // are sent, each costing one gacha price.
                ApiRequestFacade.PaymentCharacterRandomPaymentCreateApiRequestStream().Subscribe(_ => drawn++);
            }
            // GameStart.Run paces the frames until the server's answers arrive. Without it the
            // callbacks would not have run when the count is checked.
            GameStart.Run(1f);
            Assert.Equal(3, drawn);
        }

        private static void RunWithFourKnights(Action scenario)
        {
            using (var server = GameServer.Start(port: 0, seed: 3))
            using (var dir = new DataDir())
            {
                // Set before either start runs: exactly three gacha prices, enough for the three
                // draws in SaveMikeAndDrawThreeKnights.
                server.Store.NewAccountCoins = 3 * GameCatalog.GachaPrice;
                AppStart.Run(server, dir, SaveMikeAndDrawThreeKnights);
                AppStart.Run(server, dir, scenario);
            }
        }

        private static RoomSceneCharacterHomeBoxController OpenHomeBox()
        {
            Assert.True(UnityStandIn.Input.Click(UiCanvas.MenuButton.gameObject));
            Play(0.1f);
            var menu = UiCanvas.MenuPanelController;
            Assert.True(menu.gameObject.activeInHierarchy);
            // The menu lists gacha, shop, player data, add knight, ... in this order.
            var content = menu.GetComponentInChildren<RoomSceneMenuScrollViewController>().ContentPanel;
            // Child 3 of the menu's content is the add-knight entry.
            var addKnight = content.GetChild(3).GetComponent<RoomSceneMenuScrollViewNodeController>();
            Assert.True(UnityStandIn.Input.Click(addKnight.BackgroundButton.gameObject));
            Play(0.1f);
            var home = RoomSceneComponentsController.FindCharacterHomeBoxController();
            Assert.True(home.gameObject.activeInHierarchy);
            // Choosing the entry hides the menu behind the home box.
            Assert.False(menu.gameObject.activeSelf);
            return home;
        }

        private static RoomSceneCharacterHomeBoxScrollNodeController[] HomeNodes(RoomSceneCharacterHomeBoxController home) =>
            home.ScrollController.ContentPanel.GetComponentsInChildren<RoomSceneCharacterHomeBoxScrollNodeController>();

        [Fact]
        public void HomeBox_AddsKnightsToTheMapUpToThree_DetailBoxSendsOneHome()
        {
            RunWithFourKnights(AddKnightsAndSendOneHome);
        }

        private static void AddKnightsAndSendOneHome()
        {
            EnterRoom();
            // Mike plus the three drawn knights, all present after this start's sync.
            Assert.Equal(4, EntityRepository.Instance.GetCharacterEntityList().Count);
            Assert.Equal(new[] { RoomSave.KnightId }, MapKnightIds());

            // Each pass adds one knight from the home box. The box lists the knights not on the
            // map: with Mike and onMap - 1 others placed, that is 4 - (onMap - 1) = 5 - onMap. For
            // example, pass 2 shows 3 nodes.
            for (var onMap = 2; onMap <= 3; onMap++)
            {
                var home = OpenHomeBox();
                var nodes = HomeNodes(home);
                Assert.Equal(5 - onMap, nodes.Length);
                Assert.True(UnityStandIn.Input.Click(nodes[0].BackgroundButton.gameObject));
                Play(0.2f);
                Assert.False(home.gameObject.activeSelf);
                Assert.Equal(onMap, MapKnightIds().Length);
                // The views follow the map list at once: one view per knight on the map.
                Assert.Equal(MapKnightIds(), KnightObjectIds());
            }

            // A fourth is refused with the game's alert.
            var full = OpenHomeBox();
            // With three on the map, only one knight is left at home, so Single both checks that
            // and picks it.
            Assert.True(UnityStandIn.Input.Click(Assert.Single(HomeNodes(full)).BackgroundButton.gameObject));
            Play(0.2f);
            // The map stays at three knights, and the refusal comes through the yes-only alert.
            Assert.Equal(3, MapKnightIds().Length);
            Assert.True(Alert.YesOnlyButton.gameObject.activeInHierarchy);
            Assert.StartsWith("画面に出せるのは3匹までじゃ。", Alert.Text.text);
            Assert.True(UnityStandIn.Input.Click(Alert.YesOnlyButton.gameObject));
            Play(0.2f);

            // The detail box's back-home button takes one off the map.
            var leaving = MapKnightIds().First(id => id != RoomSave.KnightId);
            TapKnight(leaving);
            var detail = RoomSceneComponentsController.FindCharacterDetailBoxController();
            Assert.True(UnityStandIn.Input.Click(detail.BackHomeButton.gameObject));
            Play(0.2f);
            Assert.False(detail.gameObject.activeSelf);
            Assert.DoesNotContain(leaving, MapKnightIds());
            Assert.Equal(MapKnightIds(), KnightObjectIds());
        }

        // ---- job 8: map scene ----

        private static void ClickMenuItem(int index)
        {
            Assert.True(UnityStandIn.Input.Click(UiCanvas.MenuButton.gameObject));
            Play(0.1f);
            var content = UiCanvas.MenuPanelController.GetComponentInChildren<RoomSceneMenuScrollViewController>().ContentPanel;
            // Clicks the menu entry at the given index. No frame runs after the click, so callers
            // Play long enough for the scene change.
            Assert.True(UnityStandIn.Input.Click(content.GetChild(index).GetComponent<RoomSceneMenuScrollViewNodeController>().BackgroundButton.gameObject));
        }

        /// <summary>
        /// The leading slash makes GameObject.Find look only at root objects, named "Map" followed
        /// by the map's enum value.
        /// </summary>
        private static MapSceneMapItemController MapButton(MapMasterType map) =>
            GameObject.Find("/Map" + (int)map).GetComponent<MapSceneMapItemController>();

        // The park opened; an enemy and a coin on the room's map.
        private static void SaveRoomWithEnemyAndDropParkOpened()
        {
            RoomSave.Make(TimeSpan.Zero, shape: () =>
            {
                // Opens the map that follows the room, which the map scene then shows bright.
                EntityModelRepository.GetPlayerEntityModel().OpenNextMap();
                var map = EntityModelRepository.GetMapEntityModel();
                map.AddEnemy(new EnemyEntity(EnemyMaster.Rakugaki) { MapPositionIndex = 5 });
                // The same arguments as Coin, 3, 30 in SaveRoomWithDrops: a coin at place 3, worth
                // 30.
                map.AddDropItem(DropItemEntity.NewInstance(100, 3, 30));
            });
        }

        [Fact]
        public void MapScene_ShowsOpenedMaps_ConfirmedChoiceMovesToTheNewMap()
        {
            Run(SaveRoomWithEnemyAndDropParkOpened, ChangeMapToPark);
        }

        private static void ChangeMapToPark()
        {
            EnterRoom();
            Assert.Single(EntityModelRepository.GetMapEntityModel().GetEnemies());
            Assert.Single(EntityModelRepository.GetMapEntityModel().GetDropItems());
            ClickMenuItem(6); // the menu's map item
            // Half a second for the scene change; the extra frame below lets the map scene's
            // scripts start before colours are read.
            Play(0.5f);
            Assert.Equal("MapScene", ActiveScene);
            Play(0.1f);

            // Opened maps are bright, the others greyed; the marker stands on the current map.
            Assert.Equal(Color.white, MapButton(MapMasterType.Room).GetComponent<UnityEngine.UI.Image>().color);
            Assert.Equal(Color.white, MapButton(MapMasterType.Park).GetComponent<UnityEngine.UI.Image>().color);
            Assert.NotEqual(Color.white, MapButton(MapMasterType.Spa).GetComponent<UnityEngine.UI.Image>().color);
            // The marker is parented to the room's button, which shows the room as the current
            // map.
            Assert.Same(MapButton(MapMasterType.Room).transform, MapButton(MapMasterType.Room).mapCharater.transform.parent);

            Assert.True(UnityStandIn.Input.Click(MapButton(MapMasterType.Park).gameObject));
            Play(0.1f);
            Assert.True(Alert.YesButton.gameObject.activeInHierarchy);
            Assert.StartsWith(MapType.Park.Name + "に移動するのか？", Alert.Text.text);
            Assert.True(UnityStandIn.Input.Click(Alert.YesButton.gameObject));
            // GameStart.DefaultSeconds covers the move and the room scene's reload.
            Play(GameStart.DefaultSeconds);

            Assert.Equal("RoomScene", ActiveScene);
            var map = EntityModelRepository.GetMapEntityModel();
            Assert.Equal(MapMasterType.Park, map.GetMapType().Value);
            Assert.Equal(MapMasterType.Park, EntityModelRepository.GetPlayerEntityModel().MapTypeValueRxProperty.Value);
            // Moving to another map clears the enemies and drops of the old one; TryMapsAndReturn
            // shows that returning to the current map keeps them.
            Assert.Empty(map.GetEnemies());
            Assert.Empty(map.GetDropItems());
            // The room's background shows the park's map sprite.
            Assert.Equal(MapMasterType.Park.ToIntValue().ToString(),
                Object.FindObjectOfType<RoomSceneBackGroundController>().GetComponent<Image>().sprite.name);
            var position = MapType.Park.GetPostionOrDefaultAt(RoomSave.Knight.MapPositionIndexSubject);
            var placed = KnightObject(RoomSave.KnightId).transform.position;
            // Only x and y are compared, as a tuple, so the view's depth plays no part.
            Assert.Equal((position.X, position.Y), (placed.x, placed.y));

            // The change is saved.
            ApplicationModel.ReConfigureEntities();
            Assert.Equal(MapMasterType.Park, EntityRepository.Instance.GetMapEntity().MapTypeValue);
            Assert.Empty(EntityRepository.Instance.GetMapEntity().Enemies);
        }

        // ---- job 9: drops ----

        private const int Coin = 100;

        // A coin worth 30 and an onigiri dropped on the room's map; the player has 500.
        private static void SaveRoomWithDrops()
        {
            RoomSave.Make(TimeSpan.Zero, shape: () =>
            {
                // Money starts at 500, so the coin worth 30 brings it to 530.
                EntityModelRepository.GetPlayerEntityModel().GodMoney = 500;
                var map = EntityModelRepository.GetMapEntityModel();
                map.AddDropItem(DropItemEntity.NewInstance(Coin, 3, 30));
                map.AddDropItem(DropItemEntity.NewInstance(Onigiri, 4, 0));
            });
        }

        [Fact]
        public void Drops_SwipedOver_MoneyAndItemGoIntoTheSave()
        {
            Run(SaveRoomWithDrops, SwipeOverDrops);
        }

        private static void SwipeOverDrops()
        {
            EnterRoom();
            var drops = GameObject.FindGameObjectsWithTag("DropItem");
            Assert.Equal(2, drops.Length);
            foreach (var drop in drops)
            {
                // PointerEnter, not a click: passing the finger over a drop is enough to pick it
                // up.
                Assert.True(UnityStandIn.Input.PointerEnter(drop));
            }
            // One second lets both flights end and their views be destroyed.
            Play(1f);

            // Each flies off to the counter or the item button and is gone.
            Assert.Empty(GameObject.FindGameObjectsWithTag("DropItem"));
            Assert.Empty(EntityModelRepository.GetMapEntityModel().GetDropItems());
            Assert.Equal(530, EntityModelRepository.GetPlayerEntityModel().GodMoney);
            Assert.Equal(Onigiri, Assert.Single(EntityModelRepository.GetPlayerEntityModel().GetItems()).ItemTypeId);

            DataStoreSingletonModel.SaveAllRequest(true);
            ApplicationModel.ReConfigureEntities();
            // The player core is read through an accessor's reader, the same way the money is
            // stored.
            var core = PlayerCoreEntityAccessor.NewReader(EntityRepository.Instance.GetPlayerCoreEntity());
            Assert.Equal(530, core.GetGodMoney());
            Assert.Equal(Onigiri, Assert.Single(EntityRepository.Instance.GetItemEntityList()).ItemTypeId);
            Assert.Empty(EntityRepository.Instance.GetMapEntity().DropItems);
        }

        // A coin swiped over flies off; a knight picked up and let go meanwhile, the finger coming over the coin again
        // does not stop its flight.
        [Fact]
        public void Drops_KnightMovedWhileACoinFlies_TheCoinFliesOn()
        {
            Run(SaveRoomWithDrops, SwipeOverACoinTwice);
        }

        private static void SwipeOverACoinTwice()
        {
            EnterRoom();
            // The coin's view is found by matching its drop id with the one drop of type Coin in
            // the map model, which keeps the onigiri out.
            var coin = GameObject.FindGameObjectsWithTag("DropItem")
                .Single(d => d.GetComponent<RoomSceneDropItemController>().dropItemEntityId ==
                             EntityModelRepository.GetMapEntityModel().GetDropItems().Single(i => i.GetItemTypeValue() == Coin).GetId());
            Assert.True(UnityStandIn.Input.PointerEnter(coin));
            Play(0.1f);
            var knight = KnightObject(RoomSave.KnightId);
            var sprite = knight.GetComponent<RoomSceneCharacterController>().PointerEventTrigger.gameObject;
            // The knight is picked up and let go where it stands, so its place does not change
            // while the coin is in the air.
            Assert.True(UnityStandIn.Input.Drag(sprite, ScreenOf(knight), ScreenOf(knight), 2, 1));
            Play(0.1f);
            // The coin's position midway through its flight, compared after the second pass.
            var flying = coin.transform.position;
            Assert.True(UnityStandIn.Input.PointerEnter(coin));
            Play(0.1f);
            // The comparison uses Unity's overloaded operator, which treats a destroyed object as
            // null, so this checks that the coin's view still exists.
            Assert.True(coin != null);
            Assert.NotEqual(flying, coin.transform.position);
            // The money rose by 30 once: 500 + 30, with the second pass adding nothing.
            Assert.Equal(530, EntityModelRepository.GetPlayerEntityModel().GodMoney);
        }

        // ---- job 10: comic ----

        private const string ComicList = "GET /public/api/comics/comic.json 200";
        /// <summary>
        /// A prefix of the request log's lines for comic images. The tests match it together with a
        /// trailing " 200".
        /// </summary>
        private const string ComicImage = "GET /public/images/comics/";

        // Mike, fed, reading a book.
        private static void SaveKnightReadingABook()
        {
            RoomSave.Make(TimeSpan.Zero, shape: () =>
            {
                // The knight is fed before ReadBook, whose result is asserted true.
                var onigiri = ItemEntity.NewInstance(Onigiri);
                ItemModel.AddItem(onigiri);
                Assert.True(RoomSave.Knight.AddItem(onigiri));
                EntityModelRepository.GetPlayerEntityModel().RemoveItem(onigiri.Id);
                Assert.True(RoomSave.Knight.ReadBook());
            });
        }

        /// <summary>
        /// Found by root name on each read, so it reaches the controller of whichever comic scene
        /// is loaded.
        /// </summary>
        private static ComicSceneComicController Comic => GameObject.Find("/ComicSceneComicController").GetComponent<ComicSceneComicController>();

        private static void TapReadingKnight()
        {
            EnterRoom();
            Assert.True(RoomSave.Knight.IsBookPose());
            // A tap on a knight in its book pose leads to the comic scene instead of the detail
            // box.
            TapKnight(RoomSave.KnightId);
            Play(0.5f);
            Assert.Equal("ComicScene", ActiveScene);
            // GameStart.Run paces the frames so the comic's requests can be answered.
            GameStart.Run(1f);
        }

        [Fact]
        public void Comic_TapOnReadingKnight_ShowsOneComicImageFromTheServer()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, SaveKnightReadingABook);
                AppStart.Run(server, dir, ReadComic);
                // Read after both starts, when the log holds every request: exactly one comic list
                // and one successful image fetch.
                Assert.Single(server.RequestLog, line => line == ComicList);
                Assert.Single(server.RequestLog, line => line.StartsWith(ComicImage) && line.EndsWith(" 200"));
            }
        }

        private static void ReadComic()
        {
            TapReadingKnight();
            // Tapping ended the book pose.
            Assert.False(RoomSave.Knight.IsBookPose());
            // Runs until the image's texture arrives, for at most 5 seconds.
            AppStart.RunUntil(() => Comic.CommicRawImage.texture != null, 5f);
            var image = Comic.CommicRawImage.texture;
            Assert.True(image.width > 0 && image.height > 0);
            // The reload button stays hidden when the image loads.
            Assert.False(Comic.ReloadButton.gameObject.activeSelf);
            // The image is laid out at the screen's width and the height of its proportions.
            Assert.Equal(Screen.width * (float)image.height / image.width, Comic.CommicRawImage.GetComponent<LayoutElement>().preferredHeight, 3);
        }

        [Fact]
        public void Comic_NoAnswer_ShowsReloadButtonWhichRetries()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, SaveKnightReadingABook);
                AppStart.Run(server, dir, ReadComicOfflineThenReload);
                // The offline attempt leaves no matching 200 lines, so these single lines come
                // from the retry alone.
                Assert.Single(server.RequestLog, line => line == ComicList);
                Assert.Single(server.RequestLog, line => line.StartsWith(ComicImage) && line.EndsWith(" 200"));
            }
        }

        private static void ReadComicOfflineThenReload()
        {
            EnterRoom();
            // The server fails only after the room has loaded, so just the comic's requests go
            // unanswered.
            AppStart.Server.Fail = ServerFailure.Offline;
            Assert.True(RoomSave.Knight.IsBookPose());
            TapKnight(RoomSave.KnightId);
            GameStart.Run(1.5f);
            Assert.Equal("ComicScene", ActiveScene);
            // With no answer the reload button shows and no texture is set.
            Assert.True(Comic.ReloadButton.gameObject.activeInHierarchy);
            Assert.Null(Comic.CommicRawImage.texture);

            // The server answers again before the retry.
            AppStart.Server.Fail = ServerFailure.None;
            Assert.True(UnityStandIn.Input.Click(Comic.ReloadButton.gameObject));
            // The button hides as soon as it is clicked, before any frame runs.
            Assert.False(Comic.ReloadButton.gameObject.activeSelf);
            GameStart.Run(1f);
            Assert.NotNull(Comic.CommicRawImage.texture);
            Assert.False(Comic.ReloadButton.gameObject.activeSelf);
        }

        // ---- rules around the knight boxes and the map scene ----

        // The last knight on the map cannot be sent home.
        [Fact]
        public void KnightDetail_LastKnightOnTheMap_IsNotSentHome()
        {
            Run(SaveFedKnight, SendLastKnightHome);
        }

        private static void SendLastKnightHome()
        {
            EnterRoom();
            TapKnight(RoomSave.KnightId);
            var detail = RoomSceneComponentsController.FindCharacterDetailBoxController();
            // Mike is the only knight on the map, so this is the last one.
            Assert.True(UnityStandIn.Input.Click(detail.BackHomeButton.gameObject));
            Play(0.2f);
            AssertAlertAndClose("全員は、しまえないのじゃ");
            // The refusal leaves both the map list and the views as they were.
            Assert.Equal(new[] { RoomSave.KnightId }, MapKnightIds());
            Assert.Equal(new[] { RoomSave.KnightId }, KnightObjectIds());
        }

        // A locked map and a coming-soon map only tell why; declining the move keeps the map; choosing the current
        // map goes back to the room without resetting it.
        [Fact]
        public void MapScene_LockedComingSoonDeclinedAndCurrentMap_KeepTheRoom()
        {
            Run(SaveRoomWithEnemyAndDropParkOpened, TryMapsAndReturn);
        }

        private static void ClickMap(MapMasterType map)
        {
            Assert.True(UnityStandIn.Input.Click(MapButton(map).gameObject));
            Play(0.1f);
        }

        private static void TryMapsAndReturn()
        {
            EnterRoom();
            ClickMenuItem(6);
            // A little more than the half second used in ChangeMapToPark, for the scene change.
            Play(0.6f);
            Assert.Equal("MapScene", ActiveScene);

            // Spa is not opened and Aquarium is not yet available. Each gets its own yes-only
            // alert naming the map, and the scene stays.
            ClickMap(MapMasterType.Spa);
            AssertAlertAndClose(MapType.Spa.Name + "はまだ早いのじゃ！わんにゃいとを育てて各マップのボスを倒すのじゃ！");
            ClickMap(MapMasterType.Aquarium);
            AssertAlertAndClose(MapType.Aquarium.Name + "はアップデートで追加される予定じゃ！しばし待って欲しいのじゃ！");
            ClickMap(MapMasterType.Park);
            // No on the move's confirmation keeps both the map scene and the player's current map.
            Assert.True(UnityStandIn.Input.Click(Alert.NoButton.gameObject));
            Play(0.5f);
            Assert.Equal("MapScene", ActiveScene);
            Assert.Equal(MapMasterType.Room, EntityModelRepository.GetPlayerEntityModel().MapTypeValueRxProperty.Value);

            ClickMap(MapMasterType.Room);
            // The current map gets a different confirmation text from a move to another map.
            Assert.Equal(MapType.Room.Name + "に戻るんかの？", Alert.Text.text);
            Assert.True(UnityStandIn.Input.Click(Alert.YesButton.gameObject));
            Play(GameStart.DefaultSeconds);
            Assert.Equal("RoomScene", ActiveScene);
            var map = EntityModelRepository.GetMapEntityModel();
            Assert.Equal(MapMasterType.Room, map.GetMapType().Value);
            // The enemy and drop from the save are still there, so going back to the current map
            // does not reset it.
            Assert.Single(map.GetEnemies());
            Assert.Single(map.GetDropItems());
        }
    }
}
