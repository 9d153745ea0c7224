/*
 * Drives the item shop and the gacha against a GameServer whose store gives each new account a set
 * number of coins. Each test then checks both the client's models and UI text and, after the app
 * run ends, the server's account record. Money purchases settle in the client's player model,
 * while coin purchases and gacha draws go through the server, so the scenarios step the game with
 * GameStart.Run to let requests finish. Several tests change the server's balance mid-run with
 * SetCoins to make the client's count stale. Click, Alert, ActiveScene and ErrorAlert are internal
 * so ServicesTests can reuse them through its static import.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrinia.Example;
using Telrinia.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Telrinia.Tests
{
    /// <summary>
    /// The item shop and the gacha, each entered from the room as its menu does (SceneUtils.Go*Scene), on a room save
    /// made through the game's own code and a server account of the test's own.
    /// </summary>
    public class ShopTests
    {
        /// <summary>
        /// The alert text expected when a coin purchase is refused by the server. It is shared with
        /// other test classes for comparison.
        /// </summary>
        internal const string ErrorAlert = "通信に失敗しました。\n通信環境をご確認ください。";
        /// <summary>
        /// The item bought with coins from the drug tab (tabs[4], Button5). Both the server account
        /// checks and the client item checks key on this id.
        /// </summary>
        private const int PaidItem = 1040;

        internal static string ActiveScene => SceneManager.GetActiveScene().name;

        internal static AlertCanvasPanelController Alert =>
            AlertCanvasRootController.GetControllerOnScene().AlertCanvasController.AlertCanvasPanelController;

        private static ItemAlertCanvasController ItemAlert =>
            ItemAlertCanvasRootController.GetControllerOnScene().ItemAlertCanvasController;

        internal static void Click(Component target)
        {
            // Fails with the target's name when the input reports the click was not taken. The 0.2
            // seconds that follow let the click's handlers and UI updates run.
            Assert.True(UnityStandIn.Input.Click(target.gameObject), target.name + " took no click");
            UnityStandIn.PlayerLoop.Run(0.2f);
        }

        // A player past the tutorial with this much god money, saved through the game's models.
        private const int Money = 5000;

        private static void SaveWithMoney()
        {
            // The money is set inside the shape callback, so it is written into the save itself.
            RoomSave.Make(TimeSpan.Zero, shape: () => EntityModelRepository.GetPlayerEntityModel().GodMoney = Money);
        }

        private static void EnterShop()
        {
            RoomSave.Enter();
            SceneUtils.GoItemShopScene();
            // One second of game time for the scene load before the active scene is checked.
            GameStart.Run(1f);
            Assert.Equal("ItemShopScene", ActiveScene);
        }

        private static ItemShopSceneScrollViewNodeController[] Nodes =>
            ItemShopSceneComponentsController.Find().ItemShopSceneScrollViewController.ContentPanel
                .GetComponentsInChildren<ItemShopSceneScrollViewNodeController>();

        /// <summary>
        /// Relies on the shop laying out its nodes in the same order ListedItems computes, and on
        /// the item's tab being open. An item that is not listed gives index -1, and the array
        /// access then throws.
        /// </summary>
        private static ItemShopSceneScrollViewNodeController NodeOf(ItemType item)
        {
            var nodes = Nodes;
            var listed = ListedItems(item.KindType);
            return nodes[listed.IndexOf(item)];
        }

        // What a tab lists: the kind's shop items (drugs and poses only those with a price), cheapest first per price kind.
        private static List<ItemType> ListedItems(ItemKindType kind)
        {
            // Worked example: two MONEY-priced items at 300 and 120 are listed 120 first. Drugs
            // and poses whose price type is NONE are dropped, but other kinds keep such items.
            return ItemType.GetAll()
                .Where(i => i.KindType == kind)
                .Where(i => (kind != ItemKindType.DRUG && kind != ItemKindType.POSE) || i.ShopPriceType != ShopPriceType.NONE)
                .OrderBy(i => i.ShopPriceType).ThenBy(i => i.ShopPrice)
                .ToList();
        }

        private static int OwnedCount(int itemTypeId) =>
            EntityModelRepository.GetPlayerEntityModel().GetItems().Count(i => i.ItemTypeId == itemTypeId);

        /// <summary>
        /// The first money-priced item whose buy-limit map the player has opened. First throws if
        /// the kind has none.
        /// </summary>
        private static ItemType OpenMoneyItem(ItemKindType kind) =>
            ListedItems(kind).First(i => i.ShopPriceType == ShopPriceType.MONEY
                && EntityModelRepository.GetPlayerCoreEntityModel().IsOpenedMap((MapMasterType)i.LimitMapTypeForBuyShop));

        [Fact]
        public void ItemShop_TabsListTheirItems_MoneyBuyTakesPriceAndAddsItem_CoinBuyChargesServer()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                // 15 coins at the start and 5 at the end means the paid item costs 10. The
                // client's later GachaPoint of 5 must match this.
                server.Store.NewAccountCoins = 15;
                AppStart.Run(server, dir, SaveWithMoney);
                AppStart.Run(server, dir, BrowseAndBuy);
                // Single asserts the app run created exactly one account on the server.
                var account = server.Store.Accounts.Single();
                Assert.Equal(5, account.Coins);
                Assert.Equal(PaidItem, Assert.Single(account.Items).ItemId);
            }
        }

        private static void BrowseAndBuy()
        {
            EnterShop();
            var box = Object.FindObjectOfType<ItemShopSceneButtonBoxController>();
            var tabs = new[] { box.Button1, box.Button2, box.Button3, box.Button4, box.Button5, box.Button6 };
            var kinds = new[] { ItemKindType.GOHAN, ItemKindType.OYATSU, ItemKindType.FRUIT, ItemKindType.DRINK, ItemKindType.DRUG, ItemKindType.POSE };
            for (var i = 0; i < tabs.Length; i++)
            {
                Click(tabs[i]);
                var listed = ListedItems(kinds[i]);
                Assert.NotEmpty(listed);
                Assert.Equal(ItemKindMasterTypeMethods.GetShopDescription(kinds[i]), box.shopInfoText.text);
                // Each node's price text is the price, followed by the price type's text for
                // Point-priced items only; money prices show the bare number.
                Assert.Equal(listed.Select(item => item.ShopPrice + (item.ShopPriceType == ShopPriceType.Point ? item.ShopPriceTypeText : "")),
                    Nodes.Select(n => n.PriceText.text));
            }

            // Money: the price is taken, the item added and the done alert shown.
            Click(tabs[0]);
            var food = OpenMoneyItem(ItemKindType.GOHAN);
            var owned = OwnedCount(food.Value);
            Click(NodeOf(food).BackgroundButton);
            Assert.True(ItemAlert.ItemAlertCanvasPanelController.gameObject.activeInHierarchy);
            Assert.Equal(food.Name, ItemAlert.ItemAlertCanvasPanelController.ItemTitleText.text);
            Click(ItemAlert.ItemAlertCanvasPanelController.YesButton);
            Assert.True(ItemAlert.ItemDoneAlertCanvasPanelController.gameObject.activeInHierarchy);
            Assert.Equal(food.Name + "を買いました。", ItemAlert.ItemDoneAlertCanvasPanelController.ItemDetailText.text);
            // The model and the header text must both drop by the price, which shows the UI was
            // refreshed from the model.
            Assert.Equal(Money - food.ShopPrice, EntityModelRepository.GetPlayerEntityModel().GodMoney);
            Assert.Equal((Money - food.ShopPrice).ToString(), Object.FindObjectOfType<ItemShopSceneUICanvasController>().GodMoneyText.text);
            Assert.Equal(owned + 1, OwnedCount(food.Value));
            Click(ItemAlert.ItemDoneAlertCanvasPanelController.NoButton);

            // Coins: the server charges and hands out the paid item, which the player then owns.
            Click(tabs[4]);
            var paid = ItemType.GetItemType(PaidItem);
            Click(NodeOf(paid).BackgroundButton);
            Click(ItemAlert.ItemAlertCanvasPanelController.YesButton);
            // 1.5 seconds for the server round trip of the coin purchase.
            GameStart.Run(1.5f);
            Assert.True(ItemAlert.ItemDoneAlertCanvasPanelController.gameObject.activeInHierarchy);
            // 15 coins less the price of 10 leaves the 5 now reported on both the client and the
            // server.
            Assert.Equal(5, EntityModelRepository.GetPlayerEntityModel().GachaPoint);
            Assert.Equal("5", Object.FindObjectOfType<ItemShopSceneUICanvasController>().GachaPointText.text);
            // Single also checks the item is marked as paid, telling it apart from a money-bought
            // copy.
            Assert.Single(EntityModelRepository.GetPlayerEntityModel().GetItems(), i => i.ItemTypeId == PaidItem && i.IsPaiedItem());
        }

        [Fact]
        public void ItemShop_ShortOfMoneyOrCoins_ShowsItsAlert_ChargeLeadsToPurchaseScene()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                // 5 coins is below the paid item's price of 10, so the charge alert should appear
                // instead of a purchase.
                server.Store.NewAccountCoins = 5;
                AppStart.Run(server, dir, TryBuyingShortOfMoneyAndCoins);
                Assert.Empty(server.Store.Accounts.Single().Items);
            }
        }

        private static void TryBuyingShortOfMoneyAndCoins()
        {
            EnterShop();
            var food = OpenMoneyItem(ItemKindType.GOHAN);
            // One below the price makes the Yes button disabled and relabelled, so no money is
            // taken and no item is added.
            EntityModelRepository.GetPlayerEntityModel().GodMoney = food.ShopPrice - 1;
            var owned = OwnedCount(food.Value);
            Click(NodeOf(food).BackgroundButton);
            var panel = ItemAlert.ItemAlertCanvasPanelController;
            Assert.Equal("お金が足りません", panel.YesButtonText.text);
            Assert.False(panel.YesButton.interactable);
            Click(panel.NoButton);
            Assert.False(panel.gameObject.activeInHierarchy);
            Assert.Equal(food.ShopPrice - 1, EntityModelRepository.GetPlayerEntityModel().GodMoney);
            Assert.Equal(owned, OwnedCount(food.Value));

            // Button5 is the drug tab, where the paid item is listed.
            Click(Object.FindObjectOfType<ItemShopSceneButtonBoxController>().Button5);
            Click(NodeOf(ItemType.GetItemType(PaidItem)).BackgroundButton);
            var charge = ItemAlert.ItemNeedsChargeAlertCanvasPanelController;
            Assert.True(charge.gameObject.activeInHierarchy);
            Assert.True(charge.ChargeButton.interactable);
            Click(charge.ChargeButton);
            GameStart.Run(1f);
            // The charge button leaves the shop for the purchase scene, so no coins are spent and
            // the server account gains no items.
            Assert.Equal("PurchaseScene", ActiveScene);
        }

        // The balance the shop knows differs from the server's: nothing is bought, the server's balance is taken.
        [Fact]
        public void ItemShop_CoinBuyWithStaleBalance_ShowsErrorAndTakesServerBalance()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                // The client enters the shop knowing 30 coins, then SetCoins makes the server hold
                // 20. The mismatch must stop the purchase even though 20 would cover the price,
                // and the server's balance must end unchanged.
                server.Store.NewAccountCoins = 30;
                AppStart.Run(server, dir, BuyWithStaleBalance);
                var account = server.Store.Accounts.Single();
                Assert.Equal(20, account.Coins);
                Assert.Empty(account.Items);
            }
        }

        private static void BuyWithStaleBalance()
        {
            EnterShop();
            AppStart.Server.SetCoins(20);
            Click(Object.FindObjectOfType<ItemShopSceneButtonBoxController>().Button5);
            Click(NodeOf(ItemType.GetItemType(PaidItem)).BackgroundButton);
            Click(ItemAlert.ItemAlertCanvasPanelController.YesButton);
            GameStart.Run(1.5f);
            Assert.True(Alert.YesOnlyButton.gameObject.activeInHierarchy);
            Assert.Equal(ErrorAlert, Alert.Text.text);
            // After the refusal the client takes the server's 20 rather than keeping its stale 30.
            Assert.Equal(20, EntityModelRepository.GetPlayerEntityModel().GachaPoint);
            Assert.DoesNotContain(EntityModelRepository.GetPlayerEntityModel().GetItems(), i => i.ItemTypeId == PaidItem);
        }

        private static void EnterGacha()
        {
            RoomSave.Enter();
            // Setting the coins before the scene change lets the gacha's entry fetch 60 from the
            // server.
            AppStart.Server.SetCoins(60);
            SceneUtils.GoGachaScene();
            GameStart.Run(1.5f);
            Assert.Equal("GachaScene", ActiveScene);
        }

        private static GachaSceneUICanvasController GachaUi =>
            Object.FindObjectOfType<GachaSceneController>().UICanvas.GetComponent<GachaSceneUICanvasController>();

        [Fact]
        public void Gacha_EntryFetchesCoins_ConfirmedDrawAddsServersKnightAndShowsItsDialog()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                server.Store.NewAccountCoins = 10;
                AppStart.Run(server, dir, Draw);
                var account = server.Store.Accounts.Single();
                // 60 less one 50-coin draw leaves 10, because the balance is reset to 60 before
                // the second draw. The 3 characters are the save's one knight plus two draws.
                Assert.Equal(10, account.Coins);
                Assert.Equal(3, account.Characters.Count);
            }
        }

        private static void Draw()
        {
            EnterGacha();
            Assert.Equal("60", GachaUi.GachaPointText.text);
            Assert.Equal(60, EntityModelRepository.GetPlayerEntityModel().GachaPoint);
            Click(GachaUi.GachaButton);
            Assert.Equal("ガチャをしますか？\n一回50ゴッドコインです。", Alert.Text.text);
            Click(Alert.YesButton);
            // The button's push plays both its sounds.
            var push = Object.FindObjectOfType<GachaScenePushButtonAnimationEventController>();
            // Waits up to 5 seconds until both of the push animation's sound sources are playing
            // at once.
            AppStart.RunUntil(() => push.SEAudioSource.isPlaying && push.SE2AudioSource.isPlaying, 5f);
            GameStart.Run(1f);
            UnityStandIn.PlayerLoop.Run(2f);
            // The drawn knight is read from the server's record, so the check does not depend on
            // which character the server picked.
            var drawn = (CharacterMasterType)AppStart.Server.Store.Accounts.Single().Characters.Last();
            var dialog = Object.FindObjectOfType<GachaCharacterDialogController>();
            Assert.NotNull(dialog);
            Assert.True(dialog.gameObject.activeInHierarchy);
            Assert.Equal(drawn.GetName(), dialog.TitleText.text);
            Assert.Equal("10", GachaUi.GachaPointText.text);
            var core = PlayerCoreEntityAccessor.NewReader(EntityRepository.Instance.GetPlayerCoreEntity());
            // Two characters in the client: the save's knight plus the one just drawn.
            Assert.Equal(2, core.GetCharactersShallowCopied().Count);
            Assert.Equal(drawn, core.GetCharactersShallowCopied().Last().CharacterType);

            // A tap on the background closes the knight's dialog; the next draw shows it again.
            var background = Object.FindObjectOfType<GachaSceneGachaBoxController>().UIPopupsController
                .GetComponent<UIPopupsController>().DialogBackgroundController.DimImageEventTrigger;
            Click(background);
            Assert.False(dialog.gameObject.activeInHierarchy);
            // Both the server and the client are reset to 60, so the second draw passes the
            // client's check and the server's.
            AppStart.Server.SetCoins(60);
            EntityModelRepository.GetPlayerEntityModel().GachaPoint = 60;
            Click(GachaUi.GachaButton);
            Click(Alert.YesButton);
            GameStart.Run(1f);
            UnityStandIn.PlayerLoop.Run(2f);
            Assert.True(dialog.gameObject.activeInHierarchy);
            Click(background);

            // The back button leads to the room.
            Click(Object.FindObjectOfType<BackToRoomSceneButtonController>().BackButton);
            GameStart.Run(1f);
            Assert.Equal("RoomScene", ActiveScene);
        }

        // Short on the client: no server call. Short on the server only (the client's count is stale): the server's
        // "not enough money" answer shows the same alert, and the player stays in the gacha.
        [Fact]
        public void Gacha_TooFewCoins_ShowsNotEnoughAlert_OnTheClientAndFromTheServer()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, DrawShortOfCoins);
                var account = server.Store.Accounts.Single();
                Assert.Single(account.Characters);
                // Exactly one create request reaches the server. The first attempt goes out
                // because the client still believes 60, and the second is stopped on the client at
                // 49.
                Assert.Single(server.RequestLog, line => line.StartsWith("POST /payment/character-random-payment/create"));
            }
        }

        private static void DrawShortOfCoins()
        {
            EnterGacha();
            // The server now holds 40 while the client still shows 60, so the client lets the
            // request through and the refusal comes from the server.
            AppStart.Server.SetCoins(40);
            Click(GachaUi.GachaButton);
            Click(Alert.YesButton);
            GameStart.Run(1f);
            Assert.Equal("ゴッドコインが不足しています。", Alert.Text.text);
            Assert.True(Alert.YesOnlyButton.gameObject.activeInHierarchy);
            Assert.Equal("GachaScene", ActiveScene);
            Click(Alert.YesOnlyButton);

            // 49 is one short of the 50-coin draw, so the client shows the same alert without
            // calling the server, and the scene stays the gacha.
            EntityModelRepository.GetPlayerEntityModel().GachaPoint = 49;
            Click(GachaUi.GachaButton);
            Click(Alert.YesButton);
            Assert.Equal("ゴッドコインが不足しています。", Alert.Text.text);
            Assert.Equal("GachaScene", ActiveScene);
        }
    }
}
