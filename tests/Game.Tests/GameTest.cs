/*
 * Gives the game tests a common base. Start resets the engine, PlayerPrefs and the static fields
 * of GameCtrl, GameManager, LevelsConfig and the two skin panels, points Console at Log, builds
 * the host scene for the given channel, ad switch and platform, and then runs half a second. Run
 * passes each command string in turn to Commands.Run, while Find and Get look objects and
 * components up by name. These statics and Console are shared by the whole process, so the
 * assembly turns off parallel tests, and Dispose puts the first console writer back.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A fresh scene from the host's builder, empty PlayerPrefs and the game's static state reset;
    /// what the game logs is kept in Log.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        readonly TextWriter console = Console.Out;
        protected readonly StringWriter Log = new StringWriter();

        protected void Start(string channel = "", bool adOpen = false, RuntimePlatform platform = RuntimePlatform.Android)
        {
            Engine.Reset();
            PlayerPrefs.DeleteAll();
            GameCtrl.GameInitEvent = null;
            GameCtrl.GameStartEvent = null;
            GameCtrl.GameOverEvent = null;
            GameCtrl.Bo_GameStart = false;
            GameCtrl.Bo_GameRevive = false;
            GameCtrl.RiseSpeed = 2.2f;
            GameManager.CurrentGameMode = GameManager.LevelModeEnum.LevelMode;
            GameManager.CurrentSelectLevelIndex = 0;
            GameManager.HasPassLevel = false;
            GameManager.HasPlayParticle = false;
            GameManager.HasEnterStageBeginLocalPositionFlag = false;
            GameManager.Score = 0;
            LevelsConfig.CurrentLevelIndex = 0;
            UIBalloonSkin.Check = null;
            UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem = null;
            Application.platform = platform;
            // Redirected before HostScene.Build, so whatever the scene logs while it is being
            // built also lands in Log.
            Console.SetOut(Log);
            HostScene.Build(channel, adOpen);
            // Each test starts with half a second of simulated time already run, so the scene has
            // ticked once before the first command.
            Run("tick 0.5");
        }

        protected void Run(params string[] commands)
        {
            foreach (var command in commands)
            {
                Commands.Run(command);
            }
        }

        protected static GameObject Find(string name)
        {
            return GameObject.Find(name);
        }

        protected static T Get<T>(string name)
        {
            return GameObject.Find(name).GetComponent<T>();
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }
    }
}
