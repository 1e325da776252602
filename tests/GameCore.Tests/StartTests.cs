/*
 * Follows the path from a boot to the Base scene and into a match: the region choice, the Loading
 * scene with and without restart data, and matchmaking. Tests boot the game and run it with
 * Game.RunUntilScene until a scene loads. They then read services from the entry point and
 * Photon's state.
 */
using System.Linq;
using Engine.Extensions.ConfigsProvider.Interfaces;
using GameCore.Lobby.Matchmaking.Interafeces;
using GameCore.Shared;
using GameCore.Shared.Data;
using GameHost;
using General.Enums;
using Infrastructures.MonoBehaviorStorages;
using Network.Interfaces;
using Shared.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameCore.Tests
{
    public class StartTests
    {
        [Fact]
        public void GameStartsAtLoginConnectsToTheBestRegionAndReachesBase()
        {
            var game = Game.FreshBoot();

            Assert.True(Game.RunUntilScene("Base"));
            // The first run chooses eu and reports it with a preferred_region event.
            Assert.Equal(CloudRegionCode.eu, game.Resolve<SharedData>().PreferredRegion);
            Assert.True(PhotonNetwork.insideLobby);
            Assert.Contains(AnalyticsSdk.AnalyticsStandIn.SentEvents, e => e.Name == "preferred_region");

            game = Game.Boot();
            // This is read before the second run starts, so the region comes from saved data, and
            // no new preferred_region event follows.
            Assert.Equal(CloudRegionCode.eu, game.Resolve<SharedData>().PreferredRegion);
            Assert.True(Game.RunUntilScene("Base"));
            Assert.DoesNotContain(AnalyticsSdk.AnalyticsStandIn.SentEvents, e => e.Name == "preferred_region");
        }

        [Fact]
        public void RestartDataMakesLoadingMatchmakeAndLoadGame()
        {
            // The callback runs before the first scene, so Loading finds the restart data already
            // set.
            var first = Game.FreshBoot("Loading", entryPoint => entryPoint.Resolve<ISharedRestartGameDataController>()
                .SetData(new SharedRestartGameData("Map02", EGameMode.Deathmatch)));

            Assert.True(Game.RunUntilScene("Game"));
            var roomData = first.Resolve<INetworkRoomDataProvider<EGameMode>>();
            Assert.Equal(EGameMode.Deathmatch, roomData.GetGameMode());
            Assert.Equal("Map02", roomData.GetMapKey());
            var game = Game.Boot("Loading");
            // A later boot into Loading finds no restart data: it is used up once the match
            // starts.
            Assert.False(game.Resolve<ISharedRestartGameDataController>().HasData);
        }

        [Fact]
        public void LoadingWithoutRestartDataShowsTheProgressBar()
        {
            Game.FreshBoot("Loading");
            Host.Run(3);

            var view = Object.FindObjectOfType<LoadingMonoBehaviorStorage>().ProgressBarControllerView;
            Assert.Equal("Loading", Game.Scene);
            Assert.True(view.gameObject.activeSelf);
            // Without restart data Loading stays in its scene and the bar fills to 1.
            Assert.Equal(1f, view.transform.Find("_fillImage").GetComponent<Image>().fillAmount);
        }

        [Fact]
        public void EloFilterAsksForAnOpenRoomOfTheModeWithinTheDangerWindow()
        {
            var game = Game.FreshBoot();
            game.Resolve<SharedData>().PlayerDangerInternal = 1000;

            // With danger 1000 the filter's C5 window is 750 to 1250, 250 on each side.
            var filter = game.Resolve<IMatchmakingRules>().GetSqlFilter(EGameMode.Survival, 20);

            // The filter also requires C7 to equal the landing-area A/B group id.
            Assert.Equal("C4 = 'FALSE' AND C2 == 'Survival' AND C5 > 750 AND C5 < 1250 AND C7 = " + game.Resolve<General.ABTests.Interfaces.IABTestLandingAreaTime>().GroupId, filter);
        }

        [Fact]
        public void MatchmakingCreatesARoomWithTheModeAndDangerWhenNoneMatches()
        {
            var game = Game.FreshBoot();
            Assert.True(Game.RunUntilScene("Base"));
            bool? joined = null;

            // No room matches, so a new one is made with 8 places and 1200 written to C5, as the
            // checks below read back.
            game.Resolve<INetworkMatchmaking<EGameMode>>().JoinOrCreateRoom("Map01", 8, EGameMode.Deathmatch,
                game.Resolve<IMatchmakingRules>().GetSqlFilter(EGameMode.Deathmatch, 8), 1200, 1, result => joined = result);
            Host.RunUntil(() => joined.HasValue, 60);

            Assert.True(joined);
            Assert.Equal(8, PhotonNetwork.room.MaxPlayers);
            Assert.Equal(1200, System.Convert.ToInt32(PhotonNetwork.room.CustomProperties["C5"]));
        }
    }
}
