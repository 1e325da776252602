/*
 * Runs the game inside a plain process and steps its frames by hand. Boot clears EngineLoop and
 * Photon state, routes Unity's log and scene-load messages to Log, adds the EntryPoint on a new
 * GameObject, lets the caller reach it and then loads the first scene. Run and RunUntil advance
 * EngineLoop at a fixed 1/30 s per frame until a frame limit, a condition or a quit request stops
 * them.
 */
using System;
using Infrastructures;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameHost
{
    // Plays Unity's part for a player build: puts the entry point on a GameObject, loads the first scene, runs frames.
    public static class Host
    {
        public const float FrameTime = 1f / 30f;

        public static Action<string> Log;

        /// <summary>
        /// Wired before Host is first used, so every component EngineLoop reports as added passes
        /// through SceneContent.Add.
        /// </summary>
        static Host()
        {
            EngineLoop.ComponentAdded += SceneContent.Add;
        }

        public static EntryPoint Boot(string firstScene = "Login", Action<EntryPoint> beforeFirstScene = null)
        {
            EngineLoop.Reset();
            PhotonNetwork.ResetStandIn();
            Application.logMessageReceived += (message, stackTrace, type) =>
                Log?.Invoke(type == LogType.Log ? message : type + ": " + message + (type == LogType.Exception ? "\n" + stackTrace : ""));
            SceneManager.sceneLoaded += (scene, mode) => Log?.Invoke("Scene loaded: " + scene.name);
            var entryPoint = new GameObject("infrastructures").AddComponent<EntryPoint>();
            beforeFirstScene?.Invoke(entryPoint);
            SceneManager.LoadScene(firstScene);
            return entryPoint;
        }

        public static void Run(int frames)
        {
            for (var i = 0; i < frames && !EngineLoop.QuitRequested; i++)
                EngineLoop.RunFrame(FrameTime);
        }

        public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (var i = 0; i < maxFrames && !EngineLoop.QuitRequested; i++)
            {
                if (condition())
                    return true;
                EngineLoop.RunFrame(FrameTime);
            }
            // Checked once more after the last frame, so a condition met by that frame still
            // counts.
            return condition();
        }
    }
}
