using System.Linq;
using com.adjust.sdk;
using Telrinia.Example;
using Telrinia.Server;
using UnityEngine;
using Xunit;
using static Telrinia.Tests.ShopTests;
using Object = UnityEngine.Object;

namespace Telrinia.Tests
{
    /// <summary>
    /// The coin purchase scene, entered from the room as the shop's "charge" and the gacha's coin button do
    /// (SceneUtils.GoPurchaseScene), and its legal pages. The store answers unpaid unless a test calls
    /// Billing.PayNextPurchase(); the server refuses receipts unless a test sets AcceptReceipts.
    /// </summary>
    public class PurchaseTests
    {
        /// <summary>
        /// Product id of the first purchase button. It is asserted as the store request and in the
        /// failure log line, and each granted purchase of it adds 25 coins (5 becomes 30, 0 becomes
        /// 25).
        /// </summary>
        private const string Coin25 = "jp.co.lanvetro.telrinia.coin_25";

        /// <summary>
        /// Looked up again on every access, so it is null until the purchase scene's canvas exists,
        /// which is why DeclineTerms tests it before reading its text.
        /// </summary>
        private static PurchaseSceneUICanvasController Ui => Object.FindObjectOfType<PurchaseSceneUICanvasController>();

        private static PurchaseSceneTermAgreementDialogController Terms =>
            UiCanvasController.Find().UITermAgreementPopups.GetComponent<PurchaseSceneUiTermAgreementPopupsController>()
                .TermAgreementDialogControllerGameObject.GetComponent<PurchaseSceneTermAgreementDialogController>();

        /// <summary>
        /// Counts the /payment/show requests already logged before switching scenes, so the wait
        /// ends only on a request from this entry; with one earlier request logged, it waits for a
        /// second. The half second after lets the coin text and the terms dialog appear.
        /// </summary>
        private static void EnterPurchase()
        {
            RoomSave.Enter();
            // The scene asks the server for the coin count, then shows it and the terms dialog.
            var asked = AppStart.Server.RequestLog.Count(line => line.Contains("/payment/show"));
            SceneUtils.GoPurchaseScene();
            AppStart.RunUntil(() => ActiveScene == "PurchaseScene" && AppStart.Server.RequestLog.Count(line => line.Contains("/payment/show")) > asked, 5f);
            GameStart.Run(0.5f);
        }

        private static void EnterPurchaseAgreed()
        {
            EnterPurchase();
            Click(Terms.YesButton);
        }

        /// <summary>
        /// Reads the client's player model, not the server account, so it shows what the client has
        /// been granted.
        /// </summary>
        private static int Coins => EntityModelRepository.GetPlayerEntityModel().GachaPoint;

        [Fact]
        public void PurchaseScene_ShowsServerCoins_TermsOnceUntilAgreed_DeclineGoesToRoom()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                server.Store.NewAccountCoins = 7;
                // The three runs share one server and one data directory, so later runs see the 33
                // coins set here and the agreement given in the next run. NewAccountCoins applies
                // only when the account is first created.
                AppStart.Run(server, dir, DeclineTerms);
                AppStart.Run(server, dir, AgreeTerms);
                AppStart.Run(server, dir, SeeNoTerms);
            }
        }

        private static void DeclineTerms()
        {
            RoomSave.Enter();
            // Setting the coins before leaving the room makes the scene show 33 rather than the
            // account's starting 7.
            AppStart.Server.SetCoins(33);
            SceneUtils.GoPurchaseScene();
            // Waits on the shown text instead of the request count, because the text is only "33"
            // once the server's answer has been applied.
            AppStart.RunUntil(() => ActiveScene == "PurchaseScene" && Ui != null && Ui.GachaPointText.text == "33", 5f);
            Assert.True(Terms.gameObject.activeInHierarchy);
            Click(Terms.NoButton);
            GameStart.Run(0.5f);
            Assert.Equal("RoomScene", ActiveScene);
        }

        private static void AgreeTerms()
        {
            EnterPurchase();
            Assert.True(Terms.gameObject.activeInHierarchy);
            Click(Terms.YesButton);
            Assert.False(Terms.gameObject.activeInHierarchy);
            Assert.Equal("PurchaseScene", ActiveScene);
        }

        private static void SeeNoTerms()
        {
            EnterPurchase();
            // The agreement from the previous run is kept through the shared server and data
            // directory, so the dialog stays closed on this entry.
            Assert.False(Terms.gameObject.activeInHierarchy);
            Assert.Equal("33", Ui.GachaPointText.text);
        }

        [Fact]
        public void Buy_Unpaid_FailsWithNoCoins()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, BuyUnpaid);
                Assert.Equal(0, server.Store.Accounts.Single().Coins);
                // An unpaid purchase fails in the store, so no receipt is ever posted to the
                // payment endpoint.
                Assert.DoesNotContain(server.RequestLog, line => line.Contains("in-app-purchase-payment"));
            }
        }

        private static void BuyUnpaid()
        {
            EnterPurchaseAgreed();
            Click(Ui.PurchaseButton1);
            GameStart.Run(0.5f);
            Assert.Contains(UnityStandIn.Log.Entries, e => e.Message == "[AppPurchase] [OnPurchaseFailed] Purchase failed: " + Coin25);
            Assert.Equal(new[] { Coin25 }, UnityStandIn.Billing.PurchaseRequests);
            Assert.Empty(UnityStandIn.Billing.PaidTransactions);
            Assert.Equal(0, Coins);
            Assert.Equal("0", Ui.GachaPointText.text);
            // After the failure, the button is left clickable so the player can try again.
            Assert.True(Ui.PurchaseButton1.interactable);
        }

        [Fact]
        public void Buy_PaidAndAccepted_GrantsCoinsConfirmsPurchaseAndTracksRevenue()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                server.Store.NewAccountCoins = 5;
                server.AcceptReceipts = true;
                AppStart.Run(server, dir, BuyPaid);
                var account = server.Store.Accounts.Single();
                // 5 starting coins plus the 25 granted by the product.
                Assert.Equal(30, account.Coins);
                Assert.Single(account.Transactions);
            }
        }

        private static void BuyPaid()
        {
            EnterPurchaseAgreed();
            UnityStandIn.Billing.PayNextPurchase();
            Click(Ui.PurchaseButton1);
            GameStart.Run(1f);
            // Exactly one transaction was paid, and it must be consumed once and only once,
            // leaving nothing pending.
            var paid = Assert.Single(UnityStandIn.Billing.PaidTransactions);
            Assert.Equal(new[] { paid.TransactionId }, UnityStandIn.Billing.ConsumedTransactionIds);
            Assert.Empty(UnityStandIn.Billing.PendingTransactions);
            Assert.Equal(30, Coins);
            Assert.Equal("30", Ui.GachaPointText.text);
            // Granted, the purchase's indicator is hidden (an inactive object is not found).
            Assert.Null(GameObject.Find("/" + nameof(GachaPointProcessingNoticeView)));
            // Only the granted purchase yields a revenue event, carrying the store transaction id
            // and the yen currency.
            var revenue = Assert.Single(Adjust.TrackedEvents, e => e.revenue.HasValue);
            Assert.Equal(paid.TransactionId, revenue.transactionId);
            Assert.Equal("JPY", revenue.currency);
        }

        // The server answers payment_invalid: the purchase is consumed, nothing is granted, no revenue is tracked.
        [Fact]
        public void Buy_ReceiptRefusedByServer_ConsumesPurchaseWithoutCoins()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                // AcceptReceipts is left unset here, so the server refuses the receipt.
                AppStart.Run(server, dir, BuyRefused);
                var account = server.Store.Accounts.Single();
                Assert.Equal(0, account.Coins);
                // The refusal arrives in a 200 response, and the receipt is posted exactly once: a
                // refused purchase is not sent again.
                Assert.Single(server.RequestLog, line => line == "POST /payment/in-app-purchase-payment/android/create 200");
            }
        }

        private static void BuyRefused()
        {
            EnterPurchaseAgreed();
            UnityStandIn.Billing.PayNextPurchase();
            Click(Ui.PurchaseButton1);
            GameStart.Run(1f);
            var paid = Assert.Single(UnityStandIn.Billing.PaidTransactions);
            // The refused transaction is still consumed, so the store will not offer it for
            // delivery again.
            Assert.Equal(new[] { paid.TransactionId }, UnityStandIn.Billing.ConsumedTransactionIds);
            Assert.Equal(0, Coins);
            Assert.Equal("0", Ui.GachaPointText.text);
            Assert.DoesNotContain(Adjust.TrackedEvents, e => e.revenue.HasValue);
        }

        // The receipt cannot reach the server: the error alert shows, the purchase stays unfinished and the next
        // scene change sends it again; then the coins arrive.
        [Fact]
        public void Buy_ServerUnreachable_PurchaseStaysPending_SentAgainOnNextSceneChange()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                server.AcceptReceipts = true;
                AppStart.Run(server, dir, BuyOfflineThenChangeScene);
                // 0 starting coins plus 25, delivered only by the resend after the scene change.
                Assert.Equal(25, server.Store.Accounts.Single().Coins);
            }
        }

        private static void BuyOfflineThenChangeScene()
        {
            EnterPurchaseAgreed();
            // The failure is switched on only after entering the scene, so the coin request on
            // entry still succeeds and only the receipt post fails.
            AppStart.Server.Fail = ServerFailure.Offline;
            UnityStandIn.Billing.PayNextPurchase();
            Click(Ui.PurchaseButton1);
            // Waits for the single-button error alert rather than a fixed time, because the failed
            // request may take several frames.
            AppStart.RunUntil(() => Alert.YesOnlyButton.gameObject.activeInHierarchy, 5f);
            Assert.Equal(ErrorAlert, Alert.Text.text);
            Assert.Single(UnityStandIn.Billing.PendingTransactions);
            Assert.Equal(0, Coins);
            // The indicator shows while the purchase is pending.
            Assert.NotNull(Object.FindObjectOfType<GachaPointProcessingNoticeView>());

            // The server is restored before the scene change, since the pending transaction is
            // resent as part of that change.
            AppStart.Server.Fail = ServerFailure.None;
            SceneUtils.GoRoomScene();
            GameStart.Run(1.5f);
            Assert.Equal("RoomScene", ActiveScene);
            Assert.Empty(UnityStandIn.Billing.PendingTransactions);
            Assert.Equal(25, Coins);
        }

        // The legal pages of the purchase scene open in the web view scene with their title and address, and its back
        // button returns to the purchase scene; the room's help page returns to the room.
        [Fact]
        public void LegalAndHelpPages_OpenInWebViewScene_BackReturnsWhereTheyCameFrom()
        {
            using (var server = GameServer.Start(port: 0))
            using (var dir = new DataDir())
            {
                AppStart.Run(server, dir, OpenPages);
            }
        }

        private static WebViewSceneController WebView => Object.FindObjectOfType<WebViewSceneController>();

        /// <summary>
        /// Clicks a link, runs half a second of frames to load the web view scene, and checks its
        /// title and visibility. The URL must be the page address with a request_datetime query
        /// appended; the back button must then return to the scene given as backTo.
        /// </summary>
        private static void OpenPage(Component button, string title, string address, string backTo)
        {
            Click(button);
            UnityStandIn.PlayerLoop.Run(0.5f);
            Assert.Equal("WebViewScene", ActiveScene);
            Assert.Equal(title, WebView.TitleText.text);
            Assert.StartsWith(address + "?request_datetime=", WebView.WebViewObject.Url);
            Assert.True(WebView.WebViewObject.Visible);
            Click(WebView.BackButton);
            GameStart.Run(1f);
            Assert.Equal(backTo, ActiveScene);
        }

        private static void OpenPages()
        {
            EnterPurchase();
            // The terms dialog's own link works before agreeing, and coming back leaves the dialog
            // up, so Yes is clicked afterwards.
            OpenPage(Terms.KiyakuButton, "利用規約", "https://game-site.example/rule-app/", "PurchaseScene");
            Click(Terms.YesButton);
            OpenPage(Ui.KiyakuButton, "利用規約", "https://game-site.example/rule-app/", "PurchaseScene");
            OpenPage(Ui.TokuteiButton, "特定商取引法に基づく表示", "https://game-site.example/tokutei-app-android/", "PurchaseScene");
            OpenPage(Ui.ShikinButton, "資金決済法に基づく表示", "https://game-site.example/shikin-app/", "PurchaseScene");
            // One URL is recorded for each of the four pages opened from the purchase scene.
            Assert.Equal(4, WebViewObject.OpenedUrls.Count);

            // The help scene is entered directly rather than through a button, and its back button
            // leads to the room, not to the purchase scene it was left from.
            SceneUtils.GoHelpScene();
            UnityStandIn.PlayerLoop.Run(0.5f);
            Assert.Equal("ヘルプ", WebView.TitleText.text);
            Assert.StartsWith("https://game-site.example/help-app/?request_datetime=", WebView.WebViewObject.Url);
            Click(WebView.BackButton);
            GameStart.Run(1f);
            Assert.Equal("RoomScene", ActiveScene);
        }
    }
}
