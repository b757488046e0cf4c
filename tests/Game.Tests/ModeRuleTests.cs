/*
 * Checks game rules partly through direct calls and partly through scripted commands:
 * LevelsConfig's level rows and their end markers, the revive panel's gold, ad and platform
 * branches, how far a challenge revive sets progress back, and the PlayTask thresholds and claims.
 * Every test calls Start first, so it sees a fresh scene and empty PlayerPrefs. HitAfterStart
 * plays endless mode until a hit opens the revive panel, and it clears Log first so that later
 * Contains checks only see that run.
 */
using System.Linq;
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
            // Five calls on row 0 step through stages 32, 17, 27 and 36 and then return the end
            // marker -1, so GetLevel advances a position that is kept between calls. At that
            // position rows 44 and 45 give -3 and -2 instead. Once SetCurrentLevelIndex(-2) has
            // put LevelsConfig.CurrentLevelIndex back to 0, row 44 gives its first entry, 9.
            Assert.Equal(new[] { 32, 17, 27, 36, -1 }, Enumerable.Range(0, 5).Select(_ => cfg.GetLevel(0)));
            Assert.Equal(-3, cfg.GetLevel(44));
            Assert.Equal(-2, cfg.GetLevel(45));
            cfg.SetCurrentLevelIndex(-2);
            Assert.Equal(0, LevelsConfig.CurrentLevelIndex);
            Assert.Equal(9, cfg.GetLevel(44));

            GameManager.CurrentSelectLevelIndex = 7;
            // EnterNextLevel saves the selected index plus one (7 becomes 8) and puts the row
            // position back to 0. ResetLevel then sets both the static and the saved index to 0.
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
            // Choose endless mode, wait for the switch, start, play one second, hit, and wait 0.3
            // s for the revive panel to open.
            Run("click Title EndLessModeBtnClick", "tick 0.5", "click GameWorld GameStart", "tick 1", "hit", "tick 0.3");
        }

        [Fact]
        public void ReviveGoldAdCountdownAndPlatformBranches()
        {
            HitAfterStart();
            // 39 is one short of the 40 gold that a coin revive costs in
            // ReviveCountsDownAndGoesOnFor40Gold. So the not-enough-gold toast shows, no gold is
            // taken, and the panel stays until its ten-second countdown ends and the title shows
            // the game-over text.
            GameManager.Gold = 39;
            Run("button CoinReviveBtn", "tick 0.3");
            Assert.Contains("Toast: 金币不足", Log.ToString());
            Assert.Equal(39, GameManager.Gold);
            Assert.True(Find("Revive") != null);
            Run("tick 10");
            Assert.True(Find("Revive") == null);
            Assert.Equal("游戏结束", Get<Text>("GameTitle").text);

            HitAfterStart();
            // On Android an ad revive shows a reward ad, closes the panel without going back to
            // the title, and leaves Bo_GameRevive false. If the revived run is hit again, the game
            // is back at the title 10.3 s later.
            Run("button AdReviveBtn", "tick 0.3");
            Assert.Contains("shows reward", Log.ToString());
            Assert.True(Find("Revive") == null && Find("Title") == null && !GameCtrl.Bo_GameRevive);
            Run("click GameWorld GameStart", "hit", "tick 10.3");
            Assert.True(Find("Revive") == null && Find("Title") != null);

            HitAfterStart();
            // When the networks report not ready, the no-ad toast shows and the panel stays open
            // until its countdown runs out.
            foreach (var ad in Find("TJSDK").GetComponents<StandInAdNetwork>()) ad.ready = false;
            Run("button AdReviveBtn", "tick 0.3");
            Assert.Contains("Toast: 暂无广告，请稍后尝试", Log.ToString());
            Assert.True(Find("Revive") != null);
            Run("tick 10");
            Assert.True(Find("Revive") == null && Find("Title") != null);

            HitAfterStart();
            // With hasAd off, pressing the ad button and waiting out the countdown still ends at
            // the title.
            foreach (var ad in Find("TJSDK").GetComponents<StandInAdNetwork>()) ad.hasAd = false;
            Run("button AdReviveBtn", "tick 10.3");
            Assert.True(Find("Revive") == null && Find("Title") != null);

            // On a non-Android platform no reward ad is logged, yet the revive goes ahead and both
            // panels are gone.
            HitAfterStart("", RuntimePlatform.LinuxPlayer);
            Run("button AdReviveBtn", "tick 0.3");
            Assert.DoesNotContain("shows reward", Log.ToString());
            Assert.True(Find("Revive") == null && Find("Title") == null);
        }

        [Fact]
        public void ChallengeRevivesDropProgress12BeforeHalfTheStageAnd25PastIt()
        {
            Start();
            // 80 gold pays for two coin revives of 40 each.
            GameManager.Gold = 80;
            Run("click Title ChallengeModeBtnClick", "tick 0.5", "click GameWorld GameStart", "tick 2", "hit", "tick 0.3");
            var progress = GameManager.LevelProgress;
            Run("button CoinReviveBtn", "tick 0.3", "click GameWorld GameStart", "tick 0.1");
            // The first hit comes 2 s in, before half the stage, so the revive takes 12 off the
            // progress. The extra 0.22 is what 0.1 s of play adds back, which matches 2.2 per
            // second, the RiseSpeed that Start sets. The comparison uses two decimals.
            Assert.Equal(progress - 12 + 0.22f, GameManager.LevelProgress, 2);

            // Eight more seconds carry the run past half the stage, so this revive takes 25 off.
            Run("tick 8", "hit", "tick 0.3");
            progress = GameManager.LevelProgress;
            Run("button CoinReviveBtn", "tick 0.3", "click GameWorld GameStart", "tick 0.1");
            Assert.Equal(progress - 25 + 0.22f, GameManager.LevelProgress, 2);
        }

        [Fact]
        public void PlayTaskThresholdsAndClaims()
        {
            Start();
            // At a score of 499 tasks 0 and 1 are met but tasks 2 and 3 are not; a score of 1000
            // meets task 3.
            GameManager.Score = 499;
            Assert.True(PlayTask.CheckTaskIsCanGet(0) && PlayTask.CheckTaskIsCanGet(1));
            Assert.False(PlayTask.CheckTaskIsCanGet(2) || PlayTask.CheckTaskIsCanGet(3));
            GameManager.Score = 1000;
            Assert.True(PlayTask.CheckTaskIsCanGet(3));
            // After a claim, CheckTaskIsCanGet turns false and CheckTaskHasComplete turns true, so
            // a task pays only once.
            PlayTask.GetTaskReward(3);
            Assert.False(PlayTask.CheckTaskIsCanGet(3));
            Assert.True(PlayTask.CheckTaskHasComplete(3));

            Assert.False(PlayTask.CheckTaskIsCanGet(4) || PlayTask.CheckTaskIsCanGet(5));
            // Signing in and entering challenge mode together make tasks 4 and 5 claimable.
            Run("click Title EnterSignPanel", "tick 0.3", "button Open", "button CloseSignBtn", "tick 0.3", "click Title ChallengeModeBtnClick");
            Assert.True(PlayTask.CheckTaskIsCanGet(4) && PlayTask.CheckTaskIsCanGet(5));
            Assert.False(PlayTask.CheckTaskIsCanGet(6));
            // One more challenge play through DoingTask(5) makes task 6 claimable. The twice-task
            // in PlayChallengeModeTask turns true at the same time, so the two classes read the
            // same play count.
            PlayTask.DoingTask(5);
            Assert.True(PlayTask.CheckTaskIsCanGet(6));
            Assert.False(PlayTask.CheckTaskIsCanGet(7));
            Assert.True(PlayChallengeModeTask.CheckPlayChallengeModeTwiceTaskCanGet());
            // Twelve more plays leave PlayChallengeModeCount at 10, so the count stops at 10.
            for (int i = 0; i < 12; i++) PlayTask.DoingTask(5);
            Assert.Equal(10, PlayTask.PlayChallengeModeCount);

            Assert.False(PlayTask.CheckTaskIsCanGet(8) || PlayTask.CheckTaskIsCanGet(9));
            // Tasks 8 and 9 each become claimable after a single DoingTask call.
            PlayTask.DoingTask(8);
            PlayTask.DoingTask(9);
            Assert.True(PlayTask.CheckTaskIsCanGet(8) && PlayTask.CheckTaskIsCanGet(9));
        }
    }
}
