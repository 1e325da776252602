using System.Linq;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.DropItems.Items.Views;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Shared.Data;
using GameHost;
using General.Enums;
using Infrastructures;
using Infrastructures.MonoBehaviorStorages;
using GameCore.Shared;
using Shared.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace GameCore.Tests
{
    // The Game scene in a Survival room, reached through Loading's restart data: landing area, airplane, parachute.
    public class SurvivalTests
    {
        private static EntryPoint StartSurvival()
        {
            var entryPoint = Game.FreshBoot("Loading", e => e.Resolve<ISharedRestartGameDataController>()
                .SetData(new SharedRestartGameData("Map01", EGameMode.Survival)));
            Assert.True(Game.RunUntilScene("Game"));
            Host.Run(5);
            return entryPoint;
        }

        private static GameMonoBehaviorStorage Storage => Object.FindObjectOfType<GameMonoBehaviorStorage>();

        private static T Part<T>(Component view, string name) where T : Component => view.transform.Find(name).GetComponent<T>();

        private static HittingControllerView[] Avatars => Object.FindObjectsOfType<HittingControllerView>();

        private static HittingControllerView LocalAvatar => Avatars.Single(avatar => avatar.name.EndsWith("_LOCAL"));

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

        [Fact]
        public void BotsWaitInTheLandingAreaThenJumpFromTheAirplaneAndLand()
        {
            StartSurvival();
            var bots = Avatars.Where(avatar => !avatar.name.EndsWith("_LOCAL")).ToArray();
            Assert.Equal(19, bots.Length);
            Assert.All(bots, bot => Assert.True(bot.transform.position.y < 5f));

            BoardTheAirplane();
            Assert.True(Host.RunUntil(() => bots.Any(bot => bot.transform.position.y > 20f), 600));
            Assert.True(Host.RunUntil(() => bots.Any(bot => bot.transform.position.y < 5f && bot.transform.position.magnitude > 50f), 900));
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
        public void AnAidKitFromALootBoxRestoresHealth()
        {
            Land();
            WalkIntoABoxWith(EInventoryItemType.AidKit, without: EInventoryItemType.Armor);
            Assert.True(Host.RunUntil(() => Part<CanvasGroup>(Storage.HudControllerView, "_aidKitButton").alpha == 1f, 300));
            var bot = Avatars.First(avatar => !avatar.name.EndsWith("_LOCAL")).Id;
            LocalBody.Hit(bot, GameTests.Rifle, 60);
            Assert.True(Host.RunUntil(() => Hp.text == "40/100%", 300));

            Part<Button>(Storage.InputControllerView, "_aidKitButton").onClick.Invoke();
            Host.Run(240);

            Assert.True(int.Parse(Hp.text.Split('/')[0]) > 40);
        }

        [Fact]
        public void KillingEveryBotWinsFirstPlaceWithTheRewardAndRaisesTheDanger()
        {
            var entryPoint = Land();
            var sharedData = entryPoint.Resolve<SharedData>();
            var dangerBefore = sharedData.PlayerDangerPublic;
            var local = LocalAvatar.Id;
            var bots = Avatars.Where(avatar => !avatar.name.EndsWith("_LOCAL")).ToArray();
            Assert.True(Host.RunUntil(() => bots.All(bot => bot.transform.position.y < 5f && bot.transform.position.magnitude > 50f), 1500));
            foreach (var bot in Avatars.Where(avatar => !avatar.name.EndsWith("_LOCAL")))
                bot.GetComponent<HitCollider>().Hit(local, GameTests.Rifle, 1000);
            var rank = Part<Text>(Storage.BattleResultsView, "_rankText");
            Assert.True(Host.RunUntil(() => rank.text != "", 300));

            Assert.EndsWith("#1", rank.text);
            Assert.True(sharedData.PlayerDangerPublic > dangerBefore);
            Assert.False(PhotonNetwork.inRoom);
        }
    }
}
