using System.Linq;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.DropItems.Items.Views;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameHost;
using General.Enums;
using Infrastructures;
using GameCore.Shared;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameCore.Tests.GameTests;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace GameCore.Tests
{
    // The Game scene in a Survival room, reached through Loading's restart data: landing area, airplane, parachute.
    public class SurvivalTests
    {
        private static EntryPoint StartSurvival() => StartMatch(EGameMode.Survival, "Map01");

        // The master wrote the landing area's start into the room; moving it back and resuming the app ends the wait.
        private static void BoardTheAirplane()
        {
            PhotonNetwork.room.SetCustomProperties(new Hashtable { { "roomLandingAreaStartTime", (float)PhotonNetwork.time - 59.9f } });
            EngineLoop.SendApplicationPause(false);
            Host.Run(30);
        }

        [Fact]
        public void PlayerBoardsTheAirplaneJumpsWithTheButtonAndLandsByParachute()
        {
            StartSurvival();
            BoardTheAirplane();
            var airdropShown = Part<CanvasGroup>(Storage.HudControllerView, "_airdropButton");
            Assert.Equal(0f, airdropShown.alpha);

            Assert.True(Host.RunUntil(() => airdropShown.alpha == 1f, 600));
            Part<Button>(Storage.InputControllerView, "_airdropButton").onClick.Invoke();
            Host.Run(5);

            Assert.True(LocalAvatar.transform.position.y > 20f);
            Assert.Equal(0f, airdropShown.alpha);
            Assert.True(Host.RunUntil(() => LocalAvatar.transform.position.y < 1.5f, 1200));
            Host.Run(5);
            Assert.Equal(1f, Part<CanvasGroup>(Storage.HudControllerView, "_crosshire").alpha);
            Assert.DoesNotContain(Game.Log, line => line.StartsWith("Exception") || line.StartsWith("Error"));
        }

        private static HitCollider LocalBody => LocalAvatar.GetComponent<HitCollider>();

        private static Text Hp => Part<Text>(Storage.PlayerInfoView, "_hpText");

        // Boards, jumps at once and lands by parachute: the player stands on the ground with the game input.
        private static EntryPoint Land()
        {
            var entryPoint = StartSurvival();
            BoardTheAirplane();
            Assert.True(Host.RunUntil(() => Part<CanvasGroup>(Storage.HudControllerView, "_airdropButton").alpha == 1f, 600));
            Part<Button>(Storage.InputControllerView, "_airdropButton").onClick.Invoke();
            Host.Run(5);
            LocalAvatar.transform.position = new Vector3(LocalAvatar.transform.position.x, 3f, LocalAvatar.transform.position.z);
            Assert.True(Host.RunUntil(() => Part<CanvasGroup>(Storage.HudControllerView, "_jumpButton").alpha == 1f, 300));
            Host.Run(5);
            return entryPoint;
        }

        private static int Rows(Transform content) => content.Cast<Transform>().Count(row => row.gameObject.activeSelf);

        private static DropItemView WalkIntoABoxWith(EInventoryItemType type, EInventoryItemType? without = null)
        {
            var box = Object.FindObjectsOfType<DropItemView>().First(view => view.DropItem.GetItems().Any(item => item.ItemType == type)
                && view.DropItem.GetItems().All(item => item.ItemType != without));
            LocalAvatar.transform.position = box.transform.position;
            Host.Run(2);
            return box;
        }

        [Fact]
        public void WalkingIntoALootBoxShowsItsItemsAndTakesThemIntoTheInventory()
        {
            Land();
            var box = WalkIntoABoxWith(EInventoryItemType.AidKit);
            var window = Storage.TakeBackpackWindowView;
            var content = Part<RectTransform>(window, "_content");

            Assert.True(window.transform.Find("_window").gameObject.activeSelf);
            Assert.Equal(box.DropItem.GetItems().Count(), Rows(content));
            Assert.True(Host.RunUntil(() => Rows(content) == 0, 300));
            Assert.Empty(box.DropItem.GetItems());
            Assert.Equal(1f, Part<CanvasGroup>(Storage.HudControllerView, "_aidKitButton").alpha);
        }

        [Fact]
        public void DyingRanksBehindTheAliveAndPaysTheBattleRewardAndLowersTheDanger()
        {
            var entryPoint = Land();
            var sharedData = entryPoint.Resolve<SharedData>();
            sharedData.PlayerDangerPublic = 500;
            sharedData.PlayerDangerInternal = 500;
            var alive = Avatars.Length;
            var bot = Avatars.First(avatar => !avatar.name.EndsWith("_LOCAL")).Id;

            LocalBody.Hit(bot, GameTests.Rifle, 1000);
            var rank = Part<Text>(Storage.BattleResultsView, "_rankText");
            Assert.True(Host.RunUntil(() => rank.text != "", 600));

            Assert.EndsWith("#" + alive, rank.text);
            Assert.Equal("50", Part<Text>(Storage.BattleResultsView, "_rewardText").text);
            Assert.True(sharedData.PlayerDangerPublic < 500);
            Assert.True(sharedData.PlayerDangerInternal < 500);
        }

        private static int HpNow => int.Parse(Hp.text.Split('/')[0]);

        // Steps of Jsons/DeathArea: the first shrinks the zone to 0.6 of its 1000 m in 60 s, then hurts 1 HP a second outside it.
        [Fact]
        public void TheDeathZoneShrinksByItsStepsAndHurtsOnlyOutsideIt()
        {
            Land();
            var zone = Part<Transform>(Object.FindObjectOfType<GameCore.Game.Survival.DeathArea.Views.DeathAreaView>(), "_areaObject");
            var player = LocalAvatar.transform;
            Time.timeScale = 30f;
            try
            {
                Assert.True(Host.RunUntil(() => zone.gameObject.activeSelf && zone.localScale.x > 990f, 600));
                var start = Time.time;
                Assert.True(Host.RunUntil(() => zone.localScale.x <= 600.01f, 600));
                Assert.InRange(Time.time - start, 58f, 62f);
                Host.Run(10);
                Assert.Equal(600f, zone.localScale.x, 2);

                player.position = new Vector3(zone.position.x, player.position.y, zone.position.z);
                Host.Run(10);
                Assert.Equal(100, HpNow);
                player.position = new Vector3(zone.position.x + 310f, player.position.y, zone.position.z);
                Host.Run(10);
                Assert.InRange(HpNow, 88, 92);
            }
            finally
            {
                Time.timeScale = 1f;
            }
        }

    }
}
