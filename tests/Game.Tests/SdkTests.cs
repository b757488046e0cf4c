using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelviNia.EvviTec.Pay;
using UnityEngine;
using VELMENEX.DevKit;
using Xunit;
using EventType = TJ.DevKit.EventType;

namespace Game.Tests
{
    public class SdkTests : GameTest
    {
        class QuitModule : MonoBehaviour, TJApp.IQuit
        {
            public int quits;
            public void Quit() => quits++;
        }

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
            Func<TJAds.Param> param = () => new TJAds.Param { extraAd = false }.On(EventType.发放奖励, () => rewards++).On(EventType.没有广告, () => noAds.Add(Log.ToString()));
            Networks[0].hasAd = false;
            TJAds.ShowReward(param());
            Assert.Equal(1, rewards);
            Assert.Empty(noAds);
            Assert.Equal("ttad", Ads("shows reward1"));

            Networks[1].hasAd = false;
            TJAds.ShowReward(param());
            Assert.Equal(1, rewards);
            var log = Assert.Single(noAds);
            var at = new[] { 1, 2, 3 }.Select(n => log.IndexOf("Ad ttad: no reward" + n)).ToArray();
            Assert.True(0 <= at[0] && at[0] < at[1] && at[1] < at[2]);

            Assert.True(TJAds.RewardReady());
            foreach (var n in Networks) n.ready = false;
            Assert.False(TJAds.RewardReady());
        }

        [Fact]
        public void BannersAreRemovedAndNoAdsSkipsBannersAndInterstitials()
        {
            Start();
            TJAds.ShowBanner();
            TJAds.ShowBanner();
            TJAds.RemoveBanner();
            TJAds.RemoveBanner();
            Assert.Equal("gdt,ttad", Ads("shows banner"));
            Assert.Equal("gdt,ttad", Ads("banner removed"));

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
            TJAds.RegisterWakeUpAction(() => woke++);
            TJAds.OnWakeUp();
            TJAds.OnWakeUp();
            Assert.Equal(2, woke);
            Find("TJSDK").AddComponent<StandInAdNetwork>().tag = TJAds.Tag.ttad;
            Assert.Equal(new[] { TJAds.Tag.gdt, TJAds.Tag.ttad }, TJAds.tags);
        }

        [Fact]
        public void RemoteConfigHoldsWeightsRatiosModulesAndRunsWaitingActions()
        {
            Start();
            TJCfg.SetAdsRate("banner|ttad", 2);
            TJCfg.SetAdsRatio("SdkTests.ratio", 0.25f);
            TJCfg.SetModuleState("SdkTests.module", "off");
            var ran = false;
            TJCfg.WaitForData(() => ran = true);
            try
            {
                Assert.Equal(2, TJCfg.GetAdsRates()["banner|ttad"]);
                Assert.Equal(0.25f, TJCfg.GetAdsRatio("SdkTests.ratio"));
                Assert.False(TJCfg.GetModuleState("SdkTests.module"));
                Assert.True(ran);
            }
            finally { TJCfg.SetAdsRate("banner|ttad", 0); }
        }

        [Fact]
        public void CfgClampsRatiosOnlyOffIsOffQueuesUntilDataAndCopiesRates()
        {
            Start();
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

            TJCfg.GetAdsRates()["SdkTests.copy"] = 1;
            Assert.False(TJCfg.GetAdsRates().ContainsKey("SdkTests.copy"));
        }

        [Fact]
        public void CallbackInfoSetReplacesAndCloneCopies()
        {
            var log = "";
            var cbi = new CallbackInfo();
            cbi.Add(EventType.关闭, () => log += "a");
            cbi.Add<int>(EventType.结束, n => log += n);
            var copy = cbi.Clone();
            cbi.Set(EventType.关闭, () => log += "b");
            cbi.Add(EventType.关闭, () => log += "c");
            cbi.Add(EventType.结束, () => log += "x");
            cbi.Run(EventType.关闭);
            copy.Run(EventType.关闭);
            copy.Run(EventType.结束, 7);
            Assert.Equal("bca7", log);
        }

        [Fact]
        public void QuitUsesTheToolkitAndChannelIsTheBuildsStore()
        {
            Start("vivo");
            TJApp.Quit();
            Assert.Contains("Application.Quit", Log.ToString());
            Assert.Equal("vivo", TJApp.channel);
        }

        [Fact]
        public void QuitUsesAnIQuitModuleWhenPresent()
        {
            Start();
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
            iap.product.price = 0.5f;
            iap.cbi.Add(EventType.发放奖励, () => result += "paid");
            iap.cbi.Add(EventType.不发奖励, () => result += "unpaid");
            ((StandInPayActivity)Engine.CurrentActivity).AnswerNextPaid();
            TJIap.Purchase(iap);
            Assert.Equal("", result);
            Run("tick 0.1");
            Assert.Equal("paid", result);
            Assert.Contains("Pay init host-app-id direction 1\nPay login\nPay 50 cents for gem", Log.ToString());
        }

        [Fact]
        public void PurchaseWithoutAPayPluginFails()
        {
            Start();
            UnityEngine.Object.Destroy(Find("TJSDK").GetComponent<CoolpayPay>());
            Run("click Title OpenGoldShop", "tick 0.3", "click GoldShop Buy6");
            Assert.Contains("TJIap no pay plugin", Log.ToString());
            Assert.Contains("Toast: 90金币购买失败", Log.ToString());
            Assert.Equal(0, GameManager.Gold);
        }
    }
}
