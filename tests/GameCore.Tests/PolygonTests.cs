using System.Linq;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Shared.Data;
using GameHost;
using General.Enums;
using Shared.Interfaces;
using UnityEngine;
using Xunit;

namespace GameCore.Tests
{
    // The Game scene in a Polygon (training range) room: target bots, weapon boxes, a closed room.
    public class PolygonTests
    {
        [Fact]
        public void TrainingRangeSpawnsTargetBotsAndWeaponBoxesInAClosedRoom()
        {
            Game.FreshBoot("Loading", e => e.Resolve<ISharedRestartGameDataController>()
                .SetData(new SharedRestartGameData("Map01", EGameMode.Polygon)));
            Assert.True(Game.RunUntilScene("Game"));
            Host.Run(30);

            Assert.Equal("Game", Game.Scene);
            Assert.DoesNotContain(Game.Log, line => line.StartsWith("Exception") || line.StartsWith("Error"));
            Assert.Equal("TRUE", PhotonNetwork.room.CustomProperties["C4"]);
            var bots = Object.FindObjectsOfType<HittingControllerView>().Where(avatar => !avatar.name.EndsWith("_LOCAL")).ToArray();
            Assert.Equal(6, bots.Length);
            Assert.True(GameObject.FindGameObjectsWithTag("DropItem").Length >= 5);
        }
    }
}
