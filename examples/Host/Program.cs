using System;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The engine's part: builds the scene, runs frames, and turns typed commands into taps.
    /// Usage: Host [--channel NAME] [--platform Android|Desktop] [--adOpen] &lt; script
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var channel = "";
            var adOpen = false;
            Application.platform = RuntimePlatform.Android;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--channel":
                        channel = args[++i];
                        break;
                    case "--platform":
                        Application.platform = args[++i] == "Desktop" ? RuntimePlatform.LinuxPlayer : RuntimePlatform.Android;
                        break;
                    case "--adOpen":
                        adOpen = true;
                        break;
                }
            }
            HostScene.Build(channel, adOpen);
            Engine.Frame(Commands.FrameTime);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Commands.Run(line);
            }
        }
    }
}
