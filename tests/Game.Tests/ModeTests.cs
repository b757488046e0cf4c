/*
 * Plays each game mode and several title-screen panels through scripted commands against the host
 * scene. The results are checked in GameManager's statics and getters, in named scene objects and
 * in the captured log. In the commands, click names an object and a method, button presses a named
 * button, tick advances simulated seconds, type fills an input, and hit ends a run into the revive
 * panel. Spawned stages show up in the log as StageN(Clone), so regexes over Log check which
 * stages played and in what order.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ModeTests : GameTest
    {
        /// <summary>
        /// Singleline lets .* run across the line breaks between log entries.
        /// </summary>
        static readonly RegexOptions Lines = RegexOptions.Singleline;

        [Fact]
        public void EndlessModePaysAGoldAStageScoresTheHeightAndAHitOpensRevive()
        {
            Start();
            // 25 s of endless play earns exactly 1 gold, the pay for one stage, and a score
            // between 54 and 56. The regex accepts any stage from Stage1 to Stage35.
            Run("click Title EndLessModeBtnClick", "tick 0.5", "click GameWorld GameStart", "tick 25");

            Assert.Equal(1, GameManager.Gold);
            Assert.InRange(GameManager.Score, 54, 56);
            Assert.Matches(new Regex(@"Stage([1-9]|[12]\d|3[0-5])\(Clone\)"), Log.ToString());

            Run("hit", "tick 0.3");
            Assert.True(Find("Revive") != null);
        }

        [Fact]
        public void LevelModePlaysAnOpenLevelsRowAndUnlocksTheNext()
        {
            Start();
            Run("click Title LevelModeBtnClick", "tick 0.5");
            // A locked level shows the Lock sprite and has no LevelNOpen marker object, while
            // Level1 is open from the start.
            Assert.Equal("Lock", Get<Image>("Level2").sprite.name);
            Assert.True(Find("Level2Open") == null && Find("Level1Open") != null);

            // Tapping a locked level starts no game.
            Run("click Level2 OnLevelItemClick", "tick 0.5");
            Assert.True(Find("Game") == null);

            Run("click Level1 OnLevelItemClick", "tick 0.5", "click GameWorld GameStart", "tick 65");
            // Row 0 plays stages 32, 17, 27 and 36 in the order LevelsConfig gives them in
            // ModeRuleTests, and 65 s is enough to finish all four.
            Assert.Matches(new Regex("Stage32.*Stage17.*Stage27.*Stage36", Lines), Log.ToString());
            Assert.Equal("下一关已经解锁", Get<Text>("GameTitle").text);
            // Level and crazy unlocks are stored as separate strings, so passing level 1 leaves
            // the crazy unlock at "0".
            Assert.Equal("1", GameManager.GetUnlockLevel(1));
            Assert.Equal("0", GameManager.GetCrazyUnlockLevel(1));

            Run("click Title LevelModeBtnClick", "tick 0.5");
            Assert.True(Find("Level2Open") != null);

            // SetUnlockLevel(45) opens level 45, and pointing Level45 at index 45 lets the test
            // play the last row for 20 s and check that no exception reached the log.
            GameManager.SetUnlockLevel(45);
            Get<LevelItemClick>("Level45").LevelItemIndex = 45;
            Run("click Level45 OnLevelItemClick", "tick 0.5", "click GameWorld GameStart", "tick 20");
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        [Fact]
        public void CrazyModePlaysFasterAndUnlocksTheNextCrazyLevel()
        {
            Start();
            Run("click Title CrazyModeBtnClick", "tick 0.5", "click Crazy2 OnLevelItemClick", "tick 0.5");
            Assert.True(Find("Game") == null);

            // Crazy level 1 is finished within 36 s, where level 1 needed 65 s. Its unlock goes to
            // the crazy key only.
            Run("click Crazy1 OnLevelItemClick", "tick 0.5", "click GameWorld GameStart", "tick 36");
            Assert.Equal("下一关已经解锁", Get<Text>("GameTitle").text);
            Assert.Equal("1", GameManager.GetCrazyUnlockLevel(1));
            Assert.Equal("0", GameManager.GetUnlockLevel(1));
        }

        [Fact]
        public void ChallengeModeStartsAtTheSavedLevelAndGoesBackToTheFirstAfterTheLast()
        {
            Start();
            // A saved index of 43 makes challenge mode start on row 43. The Flower particle marks
            // a passed stage and has not played by 60 s.
            GameManager.SetCurrentSelectLevelIndexPrefs(43);
            Run("click Title ChallengeModeBtnClick", "tick 0.5", "click GameWorld GameStart", "tick 60");
            Assert.DoesNotContain("ParticleSystem.Play Flower", Log.ToString());
            Run("tick 10");

            // By 70 s row 43 has run Stage12, 31, 16 and 36, and Flower has played exactly once.
            // LevelProgress goes past 100 and the pass panel opens rather than the pass-all panel.
            Assert.Matches(new Regex("Stage12.*Stage31.*Stage16.*Stage36.*ParticleSystem.Play Flower", Lines), Log.ToString());
            Assert.Single(Regex.Matches(Log.ToString(), "ParticleSystem.Play Flower"));
            Assert.True(GameManager.LevelProgress > 100);
            Assert.True(Find("ChallengePassLevelPanel") != null && Find("ChallengePassAllLevelPanel") == null);

            // NextLevel saves 44. Passing that row within 58 s opens the pass-all panel, because
            // 44 is the last row that GetLevel serves.
            Run("button NextLevelBtn", "tick 58");
            Assert.Equal(44, GameManager.GetCurrentSelectLevelIndexPrefs());
            Assert.True(Find("ChallengePassLevelPanel") == null && Find("ChallengePassAllLevelPanel") != null);

            // PassAllBtn sets the saved index back to 0, the first row, and closes the panel.
            Run("button PassAllBtn");
            Assert.Equal(0, GameManager.GetCurrentSelectLevelIndexPrefs());
            Assert.True(Find("ChallengePassAllLevelPanel") == null);
        }

        [Fact]
        public void ReviveCountsDownAndGoesOnFor40Gold()
        {
            Start();
            GameManager.Gold = 40;
            Run("click Title EndLessModeBtnClick", "tick 0.5", "click GameWorld GameStart", "tick 5", "hit", "tick 0.3");
            // The revive countdown starts at 10 and shows whole seconds, so 3 s later it reads 7.
            Assert.Equal("10", Get<Text>("TimeText").text);
            Run("tick 3");
            Assert.Equal("7", Get<Text>("TimeText").text);

            // A coin revive takes all 40 gold and closes both the revive panel and the title.
            // Starting again makes the score keep climbing from where it was.
            Run("button CoinReviveBtn", "tick 0.3");
            Assert.Equal(0, GameManager.Gold);
            Assert.True(Find("Revive") == null && Find("Title") == null);
            int score = GameManager.Score;
            Run("click GameWorld GameStart", "tick 1");
            Assert.True(GameManager.Score > score);
        }

        [Fact]
        public void ChallengePlayMilestonesAreClaimableOnceEach()
        {
            Start();
            // No milestone can be claimed before the first challenge play.
            Assert.False(PlayChallengeModeTask.CheckPlayChallengeModeOnceTaskCanGet());

            PlayChallengeModeTask.PlayChallengeModeCountAdd();
            Assert.True(PlayChallengeModeTask.CheckPlayChallengeModeOnceTaskCanGet());
            Assert.False(PlayChallengeModeTask.CheckPlayChallengeModeTwiceTaskCanGet());
            // Each milestone becomes claimable when the count reaches 1, 2 or 3. Claiming it makes
            // CanGet false and HasComplete true.
            PlayChallengeModeTask.GetPlayChallengeModeOnceTask();
            Assert.False(PlayChallengeModeTask.CheckPlayChallengeModeOnceTaskCanGet());
            Assert.True(PlayChallengeModeTask.CheckPlayChallengeModeOnceTaskHasComplete());

            PlayChallengeModeTask.PlayChallengeModeCountAdd();
            Assert.True(PlayChallengeModeTask.CheckPlayChallengeModeTwiceTaskCanGet());
            Assert.False(PlayChallengeModeTask.CheckPlayChallengeModeThreeTimeTaskCanGet());
            PlayChallengeModeTask.GetPlayChallengeModeTwiceTask();
            Assert.True(PlayChallengeModeTask.CheckPlayChallengeModeTwiceTaskHasComplete());

            PlayChallengeModeTask.PlayChallengeModeCountAdd();
            Assert.True(PlayChallengeModeTask.CheckPlayChallengeModeThreeTimeTaskCanGet());
            // The three-time claim is an instance method, unlike the once and twice claims, so it
            // is reached through a new instance.
            new PlayChallengeModeTask().GetPlayChallengeModeThreeTimeTask();
            Assert.True(PlayChallengeModeTask.CheckPlayChallengeModeThreeTimeTaskHasComplete());
            Assert.False(PlayChallengeModeTask.CheckPlayChallengeModeOnceTaskCanGet() || PlayChallengeModeTask.CheckPlayChallengeModeTwiceTaskCanGet() || PlayChallengeModeTask.CheckPlayChallengeModeThreeTimeTaskCanGet());

            // PlayChallengeModeCountReset clears only the count: the once-milestone stays claimed
            // and cannot be taken again. ResetPlayChallengeModeTask clears the claims, after which
            // a single play makes it claimable again.
            PlayChallengeModeTask.PlayChallengeModeCountReset();
            PlayChallengeModeTask.PlayChallengeModeCountAdd();
            Assert.False(PlayChallengeModeTask.CheckPlayChallengeModeOnceTaskCanGet());
            new PlayChallengeModeTask().ResetPlayChallengeModeTask();
            PlayChallengeModeTask.PlayChallengeModeCountAdd();
            Assert.True(PlayChallengeModeTask.CheckPlayChallengeModeOnceTaskCanGet());
        }

        [Fact]
        public void MusicSwitchMutesAndUnmutesWithTheButtonSprite()
        {
            Start();
            // Each BgmSwitch flips MusicSwitch, sets AudioListener.volume to 0 or 1, and swaps the
            // button sprite between BgmOff and BgmOn.
            Run("click Title BgmSwitch");
            Assert.False(AudioManager.MusicSwitch);
            Assert.Equal(0, AudioListener.volume);
            Assert.Equal("BgmOff", Get<Image>("BgmBtn").sprite.name);

            Run("click Title BgmSwitch");
            Assert.True(AudioManager.MusicSwitch);
            Assert.Equal(1, AudioListener.volume);
            Assert.Equal("BgmOn", Get<Image>("BgmBtn").sprite.name);
        }

        [Fact]
        public void SkinCarouselShowsEachSlotsSpriteOwnedLookAndShrinksAwayFromTheCentre()
        {
            Start();
            // The BalloonSkin2 key marks skin 2 as owned whatever value it holds; the value set is
            // 0.
            PlayerPrefs.SetInt("BalloonSkin2", 0);
            Run("click Title OpenSkinShop", "tick 0.5");

            Assert.Equal("Balloon/0.png", Get<Image>("Skin0Img").sprite.name);
            Assert.Equal("Balloon/28.png", Get<Image>("Skin28Img").sprite.name);
            // Owned skins show in white and unowned ones in half-transparent black. The centred
            // slot, skin 0, has scale 1, while skin 2 has shrunk to 1.3^-3, about 0.455.
            Assert.Equal(Color.white, Get<Image>("Skin2Img").color);
            Assert.Equal(new Color(0, 0, 0, 0.5f), Get<Image>("Skin0Img").color);
            Assert.Equal(1f, Get<Image>("Skin0Img").transform.localScale.x, 3);
            Assert.Equal(Mathf.Pow(1.3f, -3), Get<Image>("Skin2Img").transform.localScale.x, 3);
        }

        [Fact]
        public void FlowerButtonPlaysTheParticle()
        {
            Start();
            Run("click Pirates Click");
            Assert.True(Get<ParticleSystem>("Flower").isPlaying);
            Assert.Contains("ParticleSystem.Play Flower", Log.ToString());
        }

        [Fact]
        public void PanelsFadeInAndOutAndRefuseTapsWhileFading()
        {
            Start();
            // A Close tap made while the shop is still fading in is refused and logged. After 0.3
            // s the fade-in has reached alpha 1.
            Run("click Title OpenGoldShop", "click GoldShop Close");
            Assert.Contains("refused: GoldShop is fading", Log.ToString());
            Run("tick 0.3");
            Assert.Equal(1, Get<CanvasGroup>("GoldShop").alpha);

            // 0.1 s into the fade-out the alpha is between the two ends, and within 0.3 s in all
            // the panel is gone.
            Run("click GoldShop Close", "tick 0.1");
            Assert.InRange(Get<CanvasGroup>("GoldShop").alpha, 0.01f, 0.99f);
            Run("tick 0.2");
            Assert.True(Find("GoldShop") == null);
        }
    }
}
