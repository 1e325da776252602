/*
 * Drives a Polygon match through the shared GameTests helpers and checks it from outside.
 * StartPolygon starts the match on Map01 and lets it settle. Each test then finds avatars, spawn
 * points and views in the live scene, acts on them with a hit, a move or a button press, and runs
 * the host until an expected state appears. Distances are measured on the ground plane only, so a
 * bot's height never decides whether it stands at a point. Host.RunUntil returns false when its
 * step budget runs out, and the Assert.True around it turns that into a failure.
 */
using System.Linq;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.DropItems.Items.Views;
using GameCore.Game.Common.Inventory.Bullets.Implementations;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using GameCore.Game.Polygon.SpawnPoints.Views;
using GameHost;
using General.Enums;
using UnityEngine;
using UnityEngine.UI;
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
            // The extra 25 steps let the freshly loaded scene spawn its bots and boxes before any
            // test looks for them.
            Host.Run(25);
        }

        /// <summary>
        /// Finds a named child of the polygon spawn-point provider; the tests either enumerate its
        /// children as points or read its own position.
        /// </summary>
        private static Transform SpawnPoints(string parent) =>
            Object.FindObjectOfType<SpawnPointProviderPolygonView>().transform.Find(parent);

        /// <summary>
        /// Measures horizontal distance and ignores height: a point at (3, 9, 4) and an avatar at
        /// the origin are 5 apart.
        /// </summary>
        private static float Distance(Vector3 point, Component avatar) =>
            new Vector2(point.x - avatar.transform.position.x, point.z - avatar.transform.position.z).magnitude;

        /// <summary>
        /// 1.5 m is the tolerance for standing at a point.
        /// </summary>
        private static bool Near(Vector3 point, Component avatar) => Distance(point, avatar) < 1.5f;

        [Fact]
        public void TrainingRangeSpawnsTargetBotsAndWeaponBoxesInAClosedRoom()
        {
            StartPolygon();

            Assert.Equal("Game", Game.Scene);
            Assert.DoesNotContain(Game.Log, line => line.StartsWith("Exception") || line.StartsWith("Error"));
            // The matchmaking filter asks for rooms with C4 = 'FALSE', so TRUE keeps this room out
            // of the search.
            Assert.Equal("TRUE", PhotonNetwork.room.CustomProperties["C4"]);
            Assert.Equal(6, Bots.Length);
            // Only a lower bound is set on tagged drop items, so extra items don't fail the test.
            Assert.True(GameObject.FindGameObjectsWithTag("DropItem").Length >= 5);
        }

        [Fact]
        public void AShotStandBotDiesAndRespawnsAtAStandPoint()
        {
            StartPolygon();
            // Collects the position of every child of the stand parent; the bot under test is the
            // one standing at any of them.
            var stands = SpawnPoints("_spawnPointsStandParent").Cast<Transform>().Select(point => point.position).ToArray();
            var bot = Avatars.First(avatar => stands.Any(point => Near(point, avatar)));
            var body = bot.GetComponent<CapsuleCollider>();

            // 1000 damage from the local player's id with the rifle is a kill, and one step later
            // the bot's body collider is off.
            bot.GetComponent<HitCollider>().Hit(LocalAvatar.Id, GameTests.Rifle, 1000);
            Host.Run(1);
            Assert.False(body.enabled);

            // Up to 300 steps are allowed for the respawn, seen as the collider turning back on;
            // the bot may return at any stand point, not only its first.
            Assert.True(Host.RunUntil(() => body.enabled, 300));
            Assert.Contains(stands, point => Near(point, bot));
        }

        [Fact]
        public void TheKilledPlayerRespawnsAtTheFixedPoint()
        {
            StartPolygon();
            // The HUD parent hides while the player is dead and returns on respawn, so its active
            // state marks both moments.
            var hud = Storage.HudControllerView.transform.Find("_hudParent").gameObject;
            var player = LocalAvatar;
            // Moving the player away first means the final Near check can only pass after a real
            // respawn.
            player.transform.position = new Vector3(10f, 0f, 10f);
            Host.Run(2);

            // The killer must be another avatar's id, so the first avatar that isn't the player is
            // used.
            player.GetComponent<HitCollider>().Hit(Avatars.First(avatar => avatar != player).Id, GameTests.Rifle, 1000);
            Assert.True(Host.RunUntil(() => !hud.activeSelf, 2));
            Assert.True(Host.RunUntil(() => hud.activeSelf, 900));

            Assert.True(Near(SpawnPoints("_spawnPointForPlayer").position, player));
        }

        [Fact]
        public void AWayBotWalksToTheWaysEndAndStartsOverAtItsStart()
        {
            StartPolygon();
            var start = GameObject.Find("WayStart").transform.position;
            var finish = GameObject.Find("WayFinish").transform.position;
            // The way bot is the avatar nearest WayStart, and it must begin within 3 m of it.
            var bot = Avatars.OrderBy(avatar => Distance(start, avatar)).First();
            Assert.True(Distance(start, bot) < 3f);

            Assert.True(Host.RunUntil(() => Distance(finish, bot) < 3f, 1200));
            // After reaching the finish it must be back within 1.5 m of the start, a tighter
            // check, within 300 more steps.
            Assert.True(Host.RunUntil(() => Distance(start, bot) < 1.5f, 300));
        }

        [Fact]
        public void TheAreaBotWalksAmongTheAreaPointsAndShootsThePlayerInRange()
        {
            StartPolygon();
            var area = SpawnPoints("_spawnPointsAreaParent").Cast<Transform>().Select(point => point.position).ToArray();
            // Single throws unless exactly one avatar is within 5 m of an area point.
            var bot = Avatars.Single(avatar => area.Any(point => Distance(point, avatar) < 5f));
            // This is the point the bot stands at now; the wait below needs it near a different
            // point more than 5 m from this one.
            var from = area.OrderBy(point => Distance(point, bot)).First();
            // Any live bullet in the scene counts as shooting, since the player fires nothing
            // here.
            bool Shooting() => Object.FindObjectsOfType<StandartBullet>().Length > 0;

            // The area bot picks its next point when it comes within 3 m of the last; the player, far away, is no target.
            Assert.True(Host.RunUntil(() => area.Any(point => Distance(point, bot) < 3.5f && Vector3.Distance(point, from) > 5f), 1200));
            Assert.False(Shooting());
            // Moves the player to a spot the bot treats as in range; bullets must then appear
            // within 300 steps.
            LocalAvatar.transform.position = new Vector3(90f, 1f, 5f);
            Assert.True(Host.RunUntil(Shooting, 300));
        }

        [Fact]
        public void TakingAWeaponFromAWeaponBoxPutsItInTheWeaponSelector()
        {
            StartPolygon();
            var box = Object.FindObjectsOfType<DropItemView>().First();
            // Every item in the box is counted, and this is the number of rows the take window
            // must show.
            var weapons = box.DropItem.GetItems().Count();
            var window = Storage.TakeBackpackWindowView;
            var content = Part<RectTransform>(window, "_content");
            var elements = SelectorElements;
            // Selector slots whose no-weapon image is hidden hold a weapon.
            var filled = elements.Count(element => !element.NoWeaponImage.gameObject.activeSelf);

            LocalAvatar.transform.position = box.transform.position;
            // Two steps let standing on the box open the take window.
            Host.Run(2);
            var rows = content.Cast<Transform>().Where(row => row.gameObject.activeSelf).ToArray();
            Assert.Equal(weapons, rows.Length);
            // Selecting the first row and pressing Take moves that one item out: the box loses one
            // item and one more slot fills.
            Part<Button>(rows[0].GetComponent<TakeBackpackItemView>(), "_selectItemButton").onClick.Invoke();
            Part<Button>(window, "_takeButton").onClick.Invoke();
            Host.Run(2);

            Assert.Equal(weapons - 1, box.DropItem.GetItems().Count());
            Assert.Equal(filled + 1, elements.Count(element => !element.NoWeaponImage.gameObject.activeSelf));
        }
    }
}
