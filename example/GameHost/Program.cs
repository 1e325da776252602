/*
 * Command-line start of the host. It reads option pairs and boots the given scene. With --restart
 * it first stores SharedRestartGameData with the map and mode. It then runs the frames and prints
 * the final scene and frame count.
 */
using System;
using GameCore.Shared.Data;
using General.Enums;
using Shared.Interfaces;
using UnityEngine;

namespace GameHost
{
    public static class Program
    {
        // dotnet run --project example/GameHost [--frames N] [--scene Login|Loading|...] [--restart Deathmatch|Survival [--map Map01]]
        public static int Main(string[] args)
        {
            var frames = 600;
            var scene = "Login";
            string restartMode = null;
            var map = "Map01";
            // Arguments are read two at a time, so a last option without a value is skipped:
            // "--frames" alone keeps 600.
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--frames": frames = int.Parse(args[i + 1]); break;
                    case "--scene": scene = args[i + 1]; break;
                    case "--restart": restartMode = args[i + 1]; break;
                    case "--map": map = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }

            Host.Log = Console.WriteLine;

            Host.Boot(scene, entryPoint =>
            {
                if (restartMode == null)
                    return;
                // An unknown mode name throws here, inside Boot, before the first scene loads.
                var mode = Enum.Parse<EGameMode>(restartMode);
                entryPoint.SharedContainer.Container.Resolve<ISharedRestartGameDataController>().SetData(new SharedRestartGameData(map, mode));
            });
            Host.Run(frames);
            Console.WriteLine("Ended in scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " after " + EngineLoop.FrameCount + " frames");
            return 0;
        }
    }
}
