/*
 * Tests the ad, remote-config, quit and payment layer that the game calls through TJAds, TJCfg,
 * TJApp and TJIap. It uses the StandInAdNetwork components on the TJSDK object and the
 * StandInPayActivity. Each network logs lines such as "Ad tag: shows normal", and Ads rebuilds
 * from Log the order in which the networks were used. Rates writes weights into TJCfg under
 * type|tag keys. Start does not clear those weights, so every test that sets them puts them back
 * to zero in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelviNia.EvviTec.Pay;
using UnityEngine;
using Xunit;
using EventType = TJ.DevKit.EventType;

namespace Game.Tests
{
    public class SdkTests : GameTest
    {
        /// <summary>
        /// Counts its calls, so a test can see that TJApp.Quit hands off to an IQuit component on
        /// TJSDK.
        /// </summary>
        class QuitModule : MonoBehaviour, TJApp.IQuit
        {
            public int quits;
            public void Quit() => quits++;
        }

        /// <summary>
        /// Index 0 is the gdt network and index 1 the ttad network, as the tests that switch one of
        /// them off show.
        /// </summary>
        static StandInAdNetwork[] Networks => Find("TJSDK").GetComponents<StandInAdNetwork>();

        // The networks' tags in the order the log names them, e.g. Ads("shows normal").
        string Ads(string what) => string.Join(",", Regex.Matches(Log.ToString(), @"Ad (\w+): " + what).Select(m => m.Groups[1].Value));

        static void Rates(string type, float gdt, float ttad)
        {
            TJCfg.SetAdsRate(type + "|gdt", gdt);
            TJCfg.SetAdsRate(type + "|ttad", ttad);
        }

        [Fact]
        public void AdsGoToTheLeastShownNetworkByWeight()
        {
            Start();
            // With weights 3 and 1, each show goes to the network with the lowest shows-to-weight
            // ratio, and ties go to gdt. Starting from 0/3 against 0/1, the picks are gdt, then
            // ttad (1/3 against 0), then gdt (1/3 against 1/1), then gdt (2/3 against 1).
            Rates("normal", 3, 1);
            try
            {
                for (int i = 0; i < 4; i++) TJAds.ShowNormal();
                Assert.Equal("gdt,ttad,gdt,gdt", Ads("shows normal"));
            }
            finally { Rates("normal", 0, 0); }
        }

        [Fact]
        public void Rate2CounterIsTotalOverOwnWeight()
        {
            Start();
            try
            {
                // With no weights gdt counts 1. With weights 1 and 3 each counter is the total of
                // 4 divided by its own weight, giving 4 and 4/3. A tag with no network gives -1.
                // With weights 1 and 0 the only weighted tag gives 0, and the zero-weighted one
                // gives -1.
                Assert.Equal(1, TJAds.Rate2Counter(TJAds.Type.reward3, TJAds.Tag.gdt));
                Rates("reward3", 1, 3);
                Assert.Equal(4, TJAds.Rate2Counter(TJAds.Type.reward3, TJAds.Tag.gdt));
                Assert.Equal(4 / 3f, TJAds.Rate2Counter(TJAds.Type.reward3, TJAds.Tag.ttad), 4);
                Assert.Equal(-1, TJAds.Rate2Counter(TJAds.Type.reward3, TJAds.Tag.channel));
                Rates("reward3", 1, 0);
                Assert.Equal(0, TJAds.Rate2Counter(TJAds.Type.reward3, TJAds.Tag.gdt));
                Assert.Equal(-1, TJAds.Rate2Counter(TJAds.Type.reward3, TJAds.Tag.ttad));
            }
            finally { Rates("reward3", 0, 0); }
        }

        [Fact]
        public void SoleWeightGoesFirstAndZeroWeightOnlyWhenItHasNoAd()
        {
            Start();
            // With weights 0 and 2, ttad takes both shows. Only when ttad has no ad does the
            // zero-weighted gdt show, and ttad logs a single no-ad line.
            Rates("normal", 0, 2);
            try
            {
                TJAds.ShowNormal();
                TJAds.ShowNormal();
                Networks[1].hasAd = false;
                TJAds.ShowNormal();
                Assert.Equal("ttad,ttad,gdt", Ads("shows normal"));
                Assert.Equal("ttad", Ads("no normal ad"));
            }
            finally { Rates("normal", 0, 0); }
        }

        [Fact]
        public void RewardFallsBackAndReportsNoAdOnlyAfterAllThreeTypes()
        {
            Start();
            int rewards = 0;
            var noAds = new List<string>();
            // extraAd false keeps ShowReward from adding a normal ad. The no-ad callback takes a
            // copy of the log at that moment.
            Func<TJAds.Param> param = () => new TJAds.Param { extraAd = false }.On(EventType.发放奖励, () => rewards++).On(EventType.没有广告, () => noAds.Add(Log.ToString()));
            // With gdt empty, ttad serves the reward, so the reward callback runs once and no
            // no-ad event fires.
            Networks[0].hasAd = false;
            TJAds.ShowReward(param());
            Assert.Equal(1, rewards);
            Assert.Empty(noAds);
            Assert.Equal("ttad", Ads("shows reward1"));
            Assert.Equal("", Ads("shows normal"));
            // A default Param also shows a normal ad after the reward, again from ttad.
            TJAds.ShowReward(new TJAds.Param());
            Assert.Equal("ttad", Ads("shows normal"));

            // With both networks empty, ttad logs no reward1, then reward2, then reward3 before
            // the single no-ad event fires, and no reward is paid.
            Networks[1].hasAd = false;
            TJAds.ShowReward(param());
            Assert.Equal(1, rewards);
            var log = Assert.Single(noAds);
            var at = new[] { 1, 2, 3 }.Select(n => log.IndexOf("Ad ttad: no reward" + n)).ToArray();
            Assert.True(0 <= at[0] && at[0] < at[1] && at[1] < at[2]);

            // RewardReady depends on the ready flag, not on hasAd, so it stays true here and turns
            // false only when every network is not ready.
            Assert.True(TJAds.RewardReady());
            foreach (var n in Networks) n.ready = false;
            Assert.False(TJAds.RewardReady());
        }

        [Fact]
        public void BannersAreRemovedAndNoAdsSkipsBannersAndInterstitials()
        {
            Start();
            // Two banners go to gdt and then ttad, and the two RemoveBanner calls take them down
            // in the same order.
            TJAds.ShowBanner();
            TJAds.ShowBanner();
            TJAds.RemoveBanner();
            TJAds.RemoveBanner();
            Assert.Equal("gdt,ttad", Ads("shows banner"));
            Assert.Equal("gdt,ttad", Ads("banner removed"));

            // After RemoveAD, banners and normal ads are skipped, but a reward ad is still shown
            // by gdt.
            GameManager.RemoveAD();
            TJAds.ShowBanner();
            TJAds.ShowNormal();
            TJAds.ShowReward(new TJAds.Param { extraAd = false });
            Assert.Equal("gdt,ttad", Ads("shows banner"));
            Assert.Equal("", Ads("shows normal"));
            Assert.Equal("gdt", Ads("shows reward1"));
        }

        [Fact]
        public void WakeUpRunsRegisteredActionsAndTagsAreDistinct()
        {
            Start();
            int woke = 0;
            // Every OnWakeUp call runs each registered action, so two calls give a count of 2.
            TJAds.RegisterWakeUpAction(() => woke++);
            TJAds.OnWakeUp();
            TJAds.OnWakeUp();
            Assert.Equal(2, woke);
            // A second network with the ttad tag does not repeat ttad in TJAds.tags.
            Find("TJSDK").AddComponent<StandInAdNetwork>().tag = TJAds.Tag.ttad;
            Assert.Equal(new[] { TJAds.Tag.gdt, TJAds.Tag.ttad }, TJAds.tags);
        }

        [Fact]
        public void ChannelLayoutsFollowTheRemoteConfigsAdOpenAnswer()
        {
            // Each tuple gives a channel, the remote config's ad answer, and whether ad buttons
            // are expected. oppo shows ads even when the answer is false, huawei and vivo show
            // them only when it is true, and only oppo has the watch-ad buttons.
            foreach (var (channel, adOpen, ads) in new[] { ("huawei", false, false), ("vivo", false, false), ("vivo", true, true), ("oppo", false, true) })
            {
                Start(channel, adOpen);
                // Row 0 makes Task0Ad or Task0NoAd appear on the task panel.
                TaskManage.ShowPanelIndex = 0;
                Run("click Title EnterSignPanel", "tick 0.3");
                Assert.Equal(ads, Find("BtnAD") != null);
                Run("button CloseSignBtn", "tick 0.3", "click Title EnterTaskPanel", "tick 0.1");
                Assert.Equal(ads, Find("Task0Ad") != null);
                Assert.Equal(!ads, Find("Task0NoAd") != null);
                Run("button CloseTaskBtn", "click Title OpenSkinShop", "tick 0.3");
                Assert.Equal(channel == "oppo", Find("SkinWatchAdBtn") != null);

                Run("click SkinShop Close", "tick 0.3", "click Title EndLessModeBtnClick", "tick 0.5", "click GameWorld GameStart", "tick 1", "hit", "tick 0.3");
                Assert.Equal(ads, Find("AdReviveBtn") != null);
                // NoBtn turns the revive down, and after 0.5 s the title is back.
                Run("button NoBtn", "tick 0.5");
                Assert.Equal(channel == "oppo", Find("TitleWatchAdBtn") != null);
            }
        }

        [Fact]
        public void CfgClampsRatiosOnlyOffIsOffQueuesUntilDataAndCopiesRates()
        {
            Start();
            // An unset ratio reads 0.5, and SetAdsRatio clamps its value into 0 to 1, so 1.5
            // becomes 1 and -1 becomes 0.
            Assert.Equal(0.5f, TJCfg.GetAdsRatio("SdkTests.none"));
            TJCfg.SetAdsRatio("SdkTests.high", 1.5f);
            TJCfg.SetAdsRatio("SdkTests.low", -1);
            Assert.Equal(1f, TJCfg.GetAdsRatio("SdkTests.high"));
            Assert.Equal(0f, TJCfg.GetAdsRatio("SdkTests.low"));
            TJCfg.SetModuleState("SdkTests.OFF", "OFF");
            Assert.True(TJCfg.GetModuleState("SdkTests.OFF"));
            Assert.True(TJCfg.GetModuleState("SdkTests.unknown"));

            var config = TJCfg.config;
            var order = "";
            // Running now shows that the data counts as present at this point.
            TJCfg.WaitForData(() => order += "now");
            Assert.Equal("now", order);
            order = "";
            // With the Api component present and config false, each callback waits in a queue.
            // Once config is true, WaitForData(null) runs the queued ones in order. The one that
            // throws is logged and does not stop "c", and the finally block puts config back.
            Find("TJSDK").AddComponent<TJCfg.Api>();
            try
            {
                TJCfg.config = false;
                TJCfg.WaitForData(() => order += "a");
                TJCfg.WaitForData(() => throw new InvalidOperationException("bad"));
                TJCfg.WaitForData(() => order += "c");
                Assert.Equal("", order);
                TJCfg.config = true;
                TJCfg.WaitForData(null);
            }
            finally { TJCfg.config = config; }
            Assert.Equal("ac", order);
            Assert.Contains("Exception: InvalidOperationException: bad", Log.ToString());

            // GetAdsRates hands out a copy, so writing to it leaves TJCfg's table unchanged.
            TJCfg.GetAdsRates()["SdkTests.copy"] = 1;
            Assert.False(TJCfg.GetAdsRates().ContainsKey("SdkTests.copy"));
        }

        [Fact]
        public void QuitUsesTheToolkitWithNoIQuitModule()
        {
            Start();
            // Without an IQuit module, Quit falls back to Application.Quit, which the engine logs.
            TJApp.Quit();
            Assert.Contains("Application.Quit", Log.ToString());
        }

        [Fact]
        public void QuitUsesAnIQuitModuleWhenPresent()
        {
            Start();
            // With an IQuit module present, it is called once and Application.Quit is not.
            var module = Find("TJSDK").AddComponent<QuitModule>();
            TJApp.Quit();
            Assert.Equal(1, module.quits);
            Assert.DoesNotContain("Application.Quit", Log.ToString());
        }

        [Fact]
        public void CoolpayInitsLogsInPaysInCentsAndAnswersTheBuyer()
        {
            Start();
            var result = "";
            var iap = new TJIap.Param();
            iap.product.name = iap.product.description = "gem";
            // A price of 0.5 is charged as 50 cents.
            iap.product.price = 0.5f;
            iap.cbi.Add(EventType.发放奖励, () => result += "paid");
            iap.cbi.Add(EventType.不发奖励, () => result += "unpaid");
            ((StandInPayActivity)Engine.CurrentActivity).AnswerNextPaid();
            // AnswerNextPaid makes the next payment succeed. The result arrives only on the tick
            // after the purchase, after the init, login and pay steps have been logged in that
            // order.
            TJIap.Purchase(iap);
            Assert.Equal("", result);
            Run("tick 0.1");
            Assert.Equal("paid", result);
            Assert.Contains("Pay init host-app-id direction 1\nPay login\nPay 50 cents for gem", Log.ToString());
        }
    }
}
