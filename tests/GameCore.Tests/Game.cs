/*
 * Runs the program through the host so that each test starts from known state. Boot empties the
 * shared Log, routes the host's log into it and resets the analytics and billing classes' recorded
 * state before handing over the scene and the pre-scene hook. FreshBoot also wipes PlayerPrefs
 * first. The Log, the host and the active scene are all shared, so the assembly attribute below
 * runs the tests one at a time.
 */
using System.Collections.Generic;
using GameHost;
using Infrastructures;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameCore.Tests
{
    // Boots the program through the host, as a player's start would, and reads what the game holds.
    public static class Game
    {
        public static readonly List<string> Log = new List<string>();

        public static EntryPoint Boot(string scene = "Login", System.Action<EntryPoint> beforeFirstScene = null)
        {
            Log.Clear();
            Host.Log = Log.Add;
            AnalyticsSdk.AnalyticsStandIn.ClearForTests();
            BillingSdk.BillingStandIn.ResetForTests();
            return Host.Boot(scene, beforeFirstScene);
        }

        public static EntryPoint FreshBoot(string scene = "Login", System.Action<EntryPoint> beforeFirstScene = null)
        {
            PlayerPrefs.DeleteAll();
            return Boot(scene, beforeFirstScene);
        }

        public static T Resolve<T>(this EntryPoint entryPoint)
        {
            // Every service a test checks comes from the entry point's shared container.
            return entryPoint.SharedContainer.Container.Resolve<T>();
        }

        public static string Scene => SceneManager.GetActiveScene().name;

        /// <summary>
        /// Becomes true as soon as the active scene has the given name, and false after maxFrames
        /// without it.
        /// </summary>
        public static bool RunUntilScene(string scene, int maxFrames = 600)
        {
            return Host.RunUntil(() => Scene == scene, maxFrames);
        }
    }
}
