/*
 * Drives the gold shop, skin shop, watch-ad rewards, gift codes, sign-in and daily tasks through
 * scripted commands. Payments are answered by the StandInPayActivity and ads by the
 * StandInAdNetwork components. Restart rebuilds the scene but keeps PlayerPrefs, so a test can
 * check what survives an app restart. NoCooldown uses reflection to set TimeManage's two private
 * static target times to now, which lets a watch-ad button be used again at once. Several tests
 * fake earlier days by writing the ticks of DateTime.Now minus some days into the PlayerPrefs keys
 * the game reads as its last sign-in or task times.
 */
using System;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : GameTest
    {
        static StandInPayActivity Pay => (StandInPayActivity)Engine.CurrentActivity;

        // The app started again: a new scene, PlayerPrefs kept.
        void Restart(string channel = "")
        {
            // Unlike Start, this does no PlayerPrefs.DeleteAll and resets no statics. Console
            // stays pointed at Log.
            Engine.Reset();
            HostScene.Build(channel, false);
            Run("tick 0.5");
        }

        // TimeManage's 60 s cooldowns are in-memory statics that outlive a scene.
        static void NoCooldown()
        {
            // Setting both times to now leaves no cooldown to wait for. Both names must match
            // private static fields of TimeManage, because GetField gives null for a missing field
            // and SetValue on that null throws.
            foreach (var f in new[] { "mTargetTime", "mTitleTargetTime" })
                typeof(TimeManage).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.Now);
        }

        [Fact]
        public void GoldShopSellsGoldAndNoAdsThroughThePayPlugin()
        {
            // Turning ads on shows RemoveAdBtn. A paid Buy6 adds 90 gold and shows the success
            // toast.
            Start("", true);
            Run("click Title OpenGoldShop", "tick 0.3");
            Assert.True(Find("RemoveAdBtn") != null);
            Pay.AnswerNextPaid();
            Run("click GoldShop Buy6", "tick 0.1");
            Assert.Equal(90, GameManager.Gold);
            Assert.Contains("Toast: 90金币购买成功", Log.ToString());

            Pay.AnswerNextPaid();
            // A paid remove-ads purchase sets IsNoAD, and once the shop is reopened the button is
            // gone.
            Run("button RemoveAdBtn", "tick 0.1");
            Assert.True(GameManager.IsNoAD());
            Run("click GoldShop Close", "tick 0.3", "click Title OpenGoldShop", "tick 0.3");
            Assert.True(Find("RemoveAdBtn") == null);
        }

        [Fact]
        public void GoldShopUnpaidFailsOneYuanPackOnceHuaweiPackRemovesAds()
        {
            Start();
            // An unanswered payment is not paid, so Buy18 shows the failure toast and adds no
            // gold. With ads off there is no RemoveAdBtn.
            Run("click Title OpenGoldShop", "tick 0.3", "click GoldShop Buy18", "tick 0.1");
            Assert.Contains("Toast: 360金币购买失败", Log.ToString());
            Assert.Equal(0, GameManager.Gold);
            Assert.True(Find("RemoveAdBtn") == null);
            Pay.AnswerNextPaid();
            // Two paid Buy1 purchases add only 60 gold in all, because the one-yuan pack can be
            // bought once a day, which the 1/1 limit text shows.
            Run("click GoldShop Buy1", "tick 0.1");
            Pay.AnswerNextPaid();
            Run("click GoldShop Buy1", "tick 0.1");
            Assert.Equal(60, GameManager.Gold);
            Assert.Equal("每日限购1/1", Get<Text>("LimitText").text);

            // On huawei RemoveAdBtn stays hidden even with ads on, and Buy12 gives 210 gold and
            // removes ads in the same purchase.
            Start("huawei", true);
            Run("click Title OpenGoldShop", "tick 0.3");
            Assert.True(Find("RemoveAdBtn") == null);
            Pay.AnswerNextPaid();
            Run("click GoldShop Buy12", "tick 0.1");
            Assert.Equal(210, GameManager.Gold);
            Assert.True(GameManager.IsNoAD());
            Assert.Contains("Toast: 210金币购买成功,进入vip纯净版", Log.ToString());
        }

        [Fact]
        public void TitleOnHuaweiRestoresAndConsumesAnUndeliveredPurchase()
        {
            Start("huawei");
            // This purchase is named and priced like the Buy12 pack. Its reward callback throws,
            // so the payment goes through but the gold is never delivered.
            var iap = new TJIap.Param();
            iap.product.name = iap.product.description = "210金币";
            iap.product.price = 12;
            iap.cbi.Add(TJ.DevKit.EventType.发放奖励, () => throw new Exception("app killed"));
            Pay.AnswerNextPaid();
            TJIap.Purchase(iap);
            Run("tick 0.1");
            Assert.Equal(0, GameManager.Gold);

            // On the first huawei restart the title restores the purchase and consumes it, paying
            // the 210 gold. A second restart finds nothing left to restore, so the gold stays at
            // 210.
            Restart("huawei");
            Assert.Equal(210, GameManager.Gold);
            Assert.Contains("TJIap consumed 210金币", Log.ToString());
            Restart("huawei");
            Assert.Equal(210, GameManager.Gold);
        }

        [Fact]
        public void SkinShopBuysASkinFor60Gold()
        {
            Start();
            GameManager.Gold = 60;
            // CheckBtn 5 selects skin 5 and shows the buy text. 60 gold buys it exactly, which
            // leaves 0, stores the BalloonSkin5 key, selects the skin, makes task 9 claimable and
            // hides SkinBtn.
            Run("click Title OpenSkinShop", "tick 0.3", "click SkinShop CheckBtn 5");
            Assert.Equal("购买", Get<Text>("SkinBtnText").text);
            Run("button SkinBtn");
            Assert.Equal(0, GameManager.Gold);
            Assert.Equal(5, GameManager.BalloonSkinID);
            Assert.True(PlayerPrefs.HasKey("BalloonSkin5"));
            Assert.True(PlayTask.CheckTaskIsCanGet(9));
            Assert.True(Find("SkinBtn") == null);
        }

        [Fact]
        public void SkinShopShortOfGoldOpensGoldShopAndSelectsOwnedSkins()
        {
            Start();
            GameManager.Gold = 59;
            PlayerPrefs.SetInt("BalloonSkin3", 0);
            // At 59 gold, one short of the price, SkinBtn opens the gold shop instead. Nothing is
            // spent and skin 7 is not stored.
            Run("click Title OpenSkinShop", "tick 0.3", "click SkinShop CheckBtn 7", "button SkinBtn", "tick 0.3");
            Assert.True(Find("GoldShop") != null);
            Assert.Equal(59, GameManager.Gold);
            Assert.False(PlayerPrefs.HasKey("BalloonSkin7"));

            // An owned skin shows the select text and no price, and selecting it leaves the gold
            // unchanged.
            Run("click GoldShop Close", "tick 0.3", "click SkinShop CheckBtn 3");
            Assert.Equal("选择", Get<Text>("SkinBtnText").text);
            Assert.True(Find("SkinPrice") == null);
            Run("button SkinBtn");
            Assert.Equal(3, GameManager.BalloonSkinID);
            Assert.Equal(59, GameManager.Gold);
        }

        [Fact]
        public void WatchingAnAdInTheSkinShopGivesCoins()
        {
            // Only oppo has the watch-ad button. NoCooldown clears any cooldown left over from an
            // earlier test, and one watch pays a random 10 to 19 gold and moves the counter to
            // 1/5.
            Start("oppo");
            NoCooldown();
            Run("click Title OpenSkinShop", "tick 0.3", "button SkinWatchAdBtn");
            Assert.InRange(GameManager.Gold, 10, 19);
            Assert.Contains("Toast: 恭喜获得" + GameManager.Gold + "金币", Log.ToString());
            Assert.Equal("看广告获得金币(1/5)", Get<Text>("SkinWatchAdText").text);
        }

        [Fact]
        public void WatchAdCoinsWaitA60SecondCooldownAndStopAtFiveADay()
        {
            Start("oppo");
            NoCooldown();
            // SignNow records today, so the preset count of 3 counts as today's instead of being
            // reset when the shop opens.
            GameManager.WatchAdCountEveryDay = 3;
            TimeManage.SignNow();
            Run("click Title OpenSkinShop", "tick 0.3", "button SkinWatchAdBtn", "tick 0.1");
            var gold = GameManager.Gold;
            Assert.InRange(gold, 10, 19);
            Assert.StartsWith("还剩5", Get<Text>("SkinLeftTimeText").text);
            // A second press during the cooldown pays nothing, while the countdown text is
            // showing.
            Run("button SkinWatchAdBtn");
            Assert.Equal(gold, GameManager.Gold);
            NoCooldown();
            // With the cooldown cleared, the fifth watch pays, and the button disappears at 5/5.
            Run("tick 0.1", "button SkinWatchAdBtn", "tick 0.1");
            Assert.True(GameManager.Gold > gold);
            Assert.Equal("看广告获得金币(5/5)", Get<Text>("SkinWatchAdText").text);
            Assert.True(Find("SkinWatchAdBtn") == null);
            // Any lastReceiveDay that is not today counts as a new day, so the counter shows 0/5
            // when the shop reopens.
            PlayerPrefs.SetString("lastReceiveDay", "a day before");
            Run("click SkinShop Close", "tick 0.3", "click Title OpenSkinShop", "tick 0.3");
            Assert.Equal("看广告获得金币(0/5)", Get<Text>("SkinWatchAdText").text);

            // The title's watch-ad button keeps its own daily count and cooldown. After one paid
            // watch the button turns non-interactable, so the next press is refused and logged
            // until NoCooldown.
            GameManager.WatchTitleAdCountEveryDay = 3;
            TimeManage.SignTitleNow();
            gold = GameManager.Gold;
            Run("click SkinShop Close", "tick 0.3", "click Title WatchAdBtnClick", "tick 0.1", "button TitleWatchAdBtn");
            Assert.InRange(GameManager.Gold - gold, 10, 19);
            Assert.Contains("refused: TitleWatchAdBtn is not interactable", Log.ToString());
            NoCooldown();
            Run("tick 0.1", "button TitleWatchAdBtn", "tick 0.1");
            Assert.Equal(5, GameManager.WatchTitleAdCountEveryDay);
            Assert.True(Find("TitleWatchAdBtn") == null);
        }

        [Fact]
        public void GiftCodeGivesItsSkinAndGold()
        {
            Start();
            // The type command fills GiftInput. BBLLA0001 gives skin 9, owned and selected, and 10
            // gold.
            Run("click Title OpenGift", "tick 0.3", "type GiftInput BBLLA0001", "click Gift Sure");
            Assert.Equal("恭喜", Get<Text>("Tip").text);
            Assert.Equal(10, GameManager.Gold);
            Assert.Equal(9, GameManager.BalloonSkinID);
            Assert.True(PlayerPrefs.HasKey("BalloonSkin9"));
        }

        [Fact]
        public void GiftCodesByPrefixAndWrongOutOfRangeUsedOrEmptyCodes()
        {
            Start();
            Run("click Title OpenGift", "tick 0.3");
            // A skin of -1 marks a rejected code that is expected to add no gold. The rows run in
            // one scene, in this order, so codes used earlier can affect the later rows.
            var cases = new (string code, int skin, int gold)[]
            {
                ("BBLLA0000", -1, 0), ("BBLLB9999", -1, 0), ("BBLLB0001", 7, 10), ("BBLLCABCD", -1, 0), ("BBLLC5000", 2, 10),
                ("BBLLB0002", -1, 0), ("BBZLA0001", 12, 10), ("", -1, 0), ("BBZLB0001", 11, 10),
                ("BBLLX0001", -1, 0), ("BHQQF0001", 27, 10), ("BBFTN00001", 13, 10), ("ASDQQ50000", 28, 60),
                ("BBFTH00001", 14, 10),
            };
            foreach (var c in cases)
            {
                var gold = GameManager.Gold;
                Run("type GiftInput " + c.code, "click Gift Sure");
                var tip = Get<Text>("Tip").text;
                // A rejected code leaves a tip that starts with the enter-a-valid-code text.
                if (c.skin < 0)
                {
                    Assert.StartsWith("请输入正确的兑换码", tip);
                }
                else
                {
                    Assert.Equal("恭喜", tip);
                    Assert.Equal(c.skin, GameManager.BalloonSkinID);
                    Assert.True(PlayerPrefs.HasKey("BalloonSkin" + c.skin));
                }
                Assert.Equal(c.gold, GameManager.Gold - gold);
            }
        }

        [Fact]
        public void SignInPaysTheFirstDay()
        {
            Start();
            // The first sign-in pays 30 gold, sets SignDay to 1, and hides the sign button.
            Run("click Title EnterSignPanel", "tick 0.3", "button Open");
            Assert.Equal(30, GameManager.Gold);
            Assert.Equal(1, PlayerPrefs.GetInt("SignDay"));
            Assert.True(Find("Open") == null);
        }

        [Fact]
        public void SignInPaysEachDayOnceKeepsCountOverMissedDaysAndAdDoubles()
        {
            Start();
            PlayerPrefs.SetInt("SignDay", 1);
            // The table is indexed by day, so day 5 pays rewards[5] = 100. Day 8 signs through
            // BtnAD and gets double: 30 × 2 = 60.
            var rewards = new[] { 0, 0, 50, 70, 100, 130, 160, 200, 30 };
            for (int day = 2; day <= 8; day++)
            {
                // The last sign-in is set one day back, or three days back on day 4. SignDay still
                // goes up by exactly one, so missed days neither reset the count nor skip a
                // reward.
                PlayerPrefs.SetString("lastSignTime", DateTime.Now.AddDays(day == 4 ? -3 : -1).Ticks.ToString());
                var gold = GameManager.Gold;
                Run("click Title EnterSignPanel", "tick 0.3", day == 8 ? "button BtnAD" : "button Open", "button CloseSignBtn", "tick 0.3");
                Assert.Equal(rewards[day] * (day == 8 ? 2 : 1), GameManager.Gold - gold);
                Assert.Equal(day, PlayerPrefs.GetInt("SignDay"));
            }
            // Once day 8 has been signed today, neither sign button shows.
            Run("click Title EnterSignPanel", "tick 0.3");
            Assert.True(Find("Open") == null && Find("BtnAD") == null);
        }

        [Fact]
        public void DailyTasksShowFiveRowsAndPayADoneTaskOnce()
        {
            Start();
            // Index 4 makes the panel show rows 4 to 8. Opening the skin shop completes task 8,
            // claiming it twice pays 5 gold only once, and afterwards Task8HasGet is shown.
            TaskManage.ShowPanelIndex = 4;
            Run("click Title OpenSkinShop", "tick 0.3", "click SkinShop Close", "tick 0.3", "click Title EnterTaskPanel", "tick 0.1");
            Assert.True(Find("Task3") == null && Find("Task4") != null && Find("Task8") != null && Find("Task9") == null);
            Run("button Task8Get", "button Task8Get");
            Assert.Equal(5, GameManager.Gold);
            Assert.True(Find("Task8HasGet") != null);
        }

        [Fact]
        public void TaskNotDonePaysOnlyOnTheAdsRewardAndANewDayResetsTasks()
        {
            Start();
            TaskManage.ShowPanelIndex = 0;
            var ads = Find("TJSDK").GetComponents<StandInAdNetwork>();
            // A task that is not done shows an ad button instead of Get. With no ads there is a
            // toast and no gold; with an ad it pays 5 gold and then shows as claimed.
            foreach (var a in ads) a.hasAd = false;
            Run("click Title EnterTaskPanel", "tick 0.1");
            Assert.True(Find("Task0Get") == null && Find("Task0Ad") != null);
            Run("button Task0Ad");
            Assert.Contains("Toast: 暂无广告，请稍后尝试", Log.ToString());
            Assert.Equal(0, GameManager.Gold);
            foreach (var a in ads) a.hasAd = true;
            Run("button Task0Ad");
            Assert.Equal(5, GameManager.Gold);
            Run("button CloseTaskBtn", "click Title EnterTaskPanel", "tick 0.1");
            Assert.True(Find("Task0Ad") == null && Find("Task0HasGet") != null);

            // A task time one day back, followed by a restart, brings task 0 back unclaimed.
            PlayerPrefs.SetString("TaskLastTaskTime", DateTime.Now.AddDays(-1).Ticks.ToString());
            Restart();
            TaskManage.ShowPanelIndex = 0;
            Run("click Title EnterTaskPanel", "tick 0.1");
            Assert.True(Find("Task0Ad") != null && Find("Task0HasGet") == null);

            Run("button Task0Ad", "button CloseTaskBtn");
            // Going back a day without a restart and simply reopening the panel also clears the
            // claimed task, so tasks are also reset when the panel opens.
            PlayerPrefs.SetString("TaskLastTaskTime", DateTime.Now.AddDays(-1).Ticks.ToString());
            Run("click Title EnterTaskPanel", "tick 0.1");
            Assert.False(PlayTask.CheckTaskHasComplete(0));
        }
    }
}
