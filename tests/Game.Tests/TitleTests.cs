/*
 * Drives one scripted run from the start menu through a hit and a NoBtn press, then checks the
 * game-over title, score record, ad log entry and extra panels.
 */
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TitleTests : GameTest
    {
        [Fact]
        public void TitleShowsStartMenuThenGameOverLayoutAfterARun()
        {
            Start();
            Assert.True(Find("StartMenu") != null);
            Assert.True(Find("GameOverInfo") == null);

            // Steps run in the listed order, so each click or button press acts on whatever state
            // the ticks before it left.
            Run("click Title EndLessModeBtnClick", "tick 0.5", "click GameWorld GameStart", "tick 5", "hit", "tick 0.5", "button NoBtn", "tick 0.5");

            Assert.True(Find("StartMenu") == null);
            Assert.Equal("游戏结束", Get<Text>("GameTitle").text);
            Assert.True(GameManager.ScoreRecord >= 10);
            Assert.Contains("Ad gdt: shows normal", Log.ToString());
            Assert.True(Find("CommitPanel") != null);
            Assert.True(Find("PushIcon") != null && Find("WXMiniIcon") != null);
        }
    }
}
