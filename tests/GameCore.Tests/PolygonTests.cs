using System.Linq;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Polygon.SpawnPoints.Views;
using GameHost;
using General.Enums;
using UnityEngine;
using Xunit;
using static GameCore.Tests.GameTests;

namespace GameCore.Tests
{
    // The Game scene in a Polygon (training range) room: target bots, weapon boxes, a closed room.
    public class PolygonTests
    {
        private static void StartPolygon()
        {
            StartMatch(EGameMode.Polygon, "Map01");
            Host.Run(25);
        }

        private static Transform SpawnPoints(string parent) =>
            Object.FindObjectOfType<SpawnPointProviderPolygonView>().transform.Find(parent);

        private static bool Near(Vector3 point, Component avatar) =>
            new Vector2(point.x - avatar.transform.position.x, point.z - avatar.transform.position.z).magnitude < 1.5f;

        [Fact]
        public void TrainingRangeSpawnsTargetBotsAndWeaponBoxesInAClosedRoom()
        {
            StartPolygon();

            Assert.Equal("Game", Game.Scene);
            Assert.DoesNotContain(Game.Log, line => line.StartsWith("Exception") || line.StartsWith("Error"));
            Assert.Equal("TRUE", PhotonNetwork.room.CustomProperties["C4"]);
            var bots = Avatars.Where(avatar => !avatar.name.EndsWith("_LOCAL")).ToArray();
            Assert.Equal(6, bots.Length);
            Assert.True(GameObject.FindGameObjectsWithTag("DropItem").Length >= 5);
        }

        [Fact]
        public void AShotStandBotDiesAndRespawnsAtAStandPoint()
        {
            StartPolygon();
            var stands = SpawnPoints("_spawnPointsStandParent").Cast<Transform>().Select(point => point.position).ToArray();
            var bot = Avatars.First(avatar => stands.Any(point => Near(point, avatar)));
            var body = bot.GetComponent<CapsuleCollider>();

            bot.GetComponent<HitCollider>().Hit(LocalAvatar.Id, GameTests.Rifle, 1000);
            Host.Run(1);
            Assert.False(body.enabled);

            Assert.True(Host.RunUntil(() => body.enabled, 300));
            Assert.Contains(stands, point => Near(point, bot));
        }

        [Fact]
        public void TheKilledPlayerRespawnsAtTheFixedPoint()
        {
            StartPolygon();
            var hud = Storage.HudControllerView.transform.Find("_hudParent").gameObject;
            var player = LocalAvatar;
            player.transform.position = new Vector3(10f, 0f, 10f);
            Host.Run(2);

            player.GetComponent<HitCollider>().Hit(Avatars.First(avatar => avatar != player).Id, GameTests.Rifle, 1000);
            Assert.True(Host.RunUntil(() => !hud.activeSelf, 2));
            Assert.True(Host.RunUntil(() => hud.activeSelf, 900));

            Assert.True(Near(SpawnPoints("_spawnPointForPlayer").position, player));
        }
    }
}
