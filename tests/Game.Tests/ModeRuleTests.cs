using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ModeRuleTests : GameTest
    {
        [Fact]
        public void LevelsConfigRowsEndsAndSavedChallengeLevel()
        {
            Start();
            var cfg = MonoSingleMode<LevelsConfig>.mInstance;
            Assert.Equal(new[] { 32, 17, 27, 36, -1 }, Enumerable.Range(0, 5).Select(_ => cfg.GetLevel(0)));
            Assert.Equal(-3, cfg.GetLevel(44));
            Assert.Equal(-2, cfg.GetLevel(45));
            cfg.SetCurrentLevelIndex(-2);
            Assert.Equal(0, LevelsConfig.CurrentLevelIndex);
            Assert.Equal(9, cfg.GetLevel(44));

            GameManager.CurrentSelectLevelIndex = 7;
            cfg.EnterNextLevel();
            Assert.Equal(8, GameManager.GetCurrentSelectLevelIndexPrefs());
            Assert.Equal(0, LevelsConfig.CurrentLevelIndex);
            cfg.ResetLevel();
            Assert.Equal(0, GameManager.CurrentSelectLevelIndex);
            Assert.Equal(0, GameManager.GetCurrentSelectLevelIndexPrefs());
        }

        void HitAfterStart(string channel = "", RuntimePlatform platform = RuntimePlatform.Android)
        {
            Start(channel, false, platform);
            Log.GetStringBuilder().Clear();
            Run("click Title EndLessModeBtnClick", "tick 0.5", "click GameWorld GameStart", "tick 1", "hit", "tick 0.3");
        }

        [Fact]
        public void ReviveGoldAdCountdownAndPlatformBranches()
        {
            HitAfterStart();
            GameManager.Gold = 39;
            Run("button CoinReviveBtn", "tick 0.3");
            Assert.Contains("Toast: 金币不足", Log.ToString());
            Assert.Equal(39, GameManager.Gold);
            Assert.True(Find("Revive") != null);
            Run("tick 10");
            Assert.True(Find("Revive") == null);
            Assert.Equal("游戏结束", Get<Text>("GameTitle").text);

            HitAfterStart();
            Run("button AdReviveBtn", "tick 0.3");
            Assert.Contains("shows reward", Log.ToString());
            Assert.True(Find("Revive") == null && Find("Title") == null && !GameCtrl.Bo_GameRevive);
            Run("click GameWorld GameStart", "hit", "tick 10.3");
            Assert.True(Find("Revive") == null && Find("Title") != null);

            HitAfterStart();
            foreach (var ad in Find("TJSDK").GetComponents<StandInAdNetwork>()) ad.ready = false;
            Run("button AdReviveBtn", "tick 0.3");
            Assert.Contains("Toast: 暂无广告，请稍后尝试", Log.ToString());
            Assert.True(Find("Revive") != null);
            Run("tick 10");
            Assert.True(Find("Revive") == null && Find("Title") != null);

            HitAfterStart("", RuntimePlatform.LinuxPlayer);
            Run("button AdReviveBtn", "tick 0.3");
            Assert.DoesNotContain("shows reward", Log.ToString());
            Assert.True(Find("Revive") == null && Find("Title") == null);

            HitAfterStart("vivo");
            Assert.True(Find("AdReviveBtn") == null && Find("CoinReviveBtn") != null);
        }

        [Fact]
        public void PlayTaskThresholdsAndClaims()
        {
            Start();
            GameManager.Score = 499;
            Assert.True(PlayTask.CheckTaskIsCanGet(0) && PlayTask.CheckTaskIsCanGet(1));
            Assert.False(PlayTask.CheckTaskIsCanGet(2) || PlayTask.CheckTaskIsCanGet(3));
            GameManager.Score = 1000;
            Assert.True(PlayTask.CheckTaskIsCanGet(3));
            PlayTask.GetTaskReward(3);
            Assert.False(PlayTask.CheckTaskIsCanGet(3));
            Assert.True(PlayTask.CheckTaskHasComplete(3));

            PlayTask.DoingTask(5);
            PlayTask.DoingTask(5);
            Assert.True(PlayTask.CheckTaskIsCanGet(5) && PlayTask.CheckTaskIsCanGet(6));
            Assert.False(PlayTask.CheckTaskIsCanGet(7));
            Assert.True(PlayChallengeModeTask.CheckPlayChallengeModeTwiceTaskCanGet());
            for (int i = 0; i < 12; i++) PlayTask.DoingTask(5);
            Assert.Equal(10, PlayTask.PlayChallengeModeCount);

            Assert.False(PlayTask.CheckTaskIsCanGet(4) || PlayTask.CheckTaskIsCanGet(8) || PlayTask.CheckTaskIsCanGet(9));
            PlayTask.DoingTask(4);
            PlayTask.DoingTask(8);
            PlayTask.DoingTask(9);
            Assert.True(PlayTask.CheckTaskIsCanGet(4) && PlayTask.CheckTaskIsCanGet(8) && PlayTask.CheckTaskIsCanGet(9));

            PlayChallengeModeTask.GetPlayChallengeModeOnceTask();
            PlayChallengeModeTask.PlayChallengeModeCountReset();
            PlayChallengeModeTask.PlayChallengeModeCountAdd();
            Assert.False(PlayChallengeModeTask.CheckPlayChallengeModeOnceTaskCanGet());
            new PlayChallengeModeTask().ResetPlayChallengeModeTask();
            PlayChallengeModeTask.PlayChallengeModeCountAdd();
            Assert.True(PlayChallengeModeTask.CheckPlayChallengeModeOnceTaskCanGet());
        }

        [Fact]
        public void TimeManageDayChecksAndCooldowns()
        {
            Start();
            Assert.True(TimeManage.CheckReceiveEnable() && TimeManage.CheckTitleReceiveEnable());
            TimeManage.SignNow();
            Assert.False(TimeManage.CheckReceiveEnable());
            Assert.True(TimeManage.CheckTitleReceiveEnable());
            TimeManage.SignTitleNow();
            Assert.False(TimeManage.CheckTitleReceiveEnable());
            TimeManage.lastReceiveDay = TimeManage.lastTitleReceiveDay = DateTime.Today.AddDays(-1).ToString("d");
            Assert.True(TimeManage.CheckReceiveEnable() && TimeManage.CheckTitleReceiveEnable());

            var fields = new[] { "mTargetTime", "mTitleTargetTime" }.Select(n => typeof(TimeManage).GetField(n, BindingFlags.NonPublic | BindingFlags.Static)).ToArray();
            var found = fields.Select(f => f.GetValue(null)).ToArray();
            try
            {
                TimeManage.SetMinuteTargetTime();
                Assert.InRange(TimeManage.LeftTime(), 58, 60);
                TimeManage.SetTitleMinuteTargetTime();
                Assert.InRange(TimeManage.TitleLeftTime(), 58, 60);
                fields[0].SetValue(null, DateTime.Now.AddSeconds(-1));
                Assert.Equal(0, TimeManage.LeftTime());
            }
            finally
            {
                fields[0].SetValue(null, found[0]);
                fields[1].SetValue(null, found[1]);
            }
        }
    }
}
