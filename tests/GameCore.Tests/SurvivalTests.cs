/*
 * Plays Survival matches from the player's side. Each test starts a match through StartSurvival,
 * usually lands with Land, and then loots, fights or waits out the round while reading the HUD,
 * player info and battle results views. BoardTheAirplane moves the landing-area start time back in
 * the room properties so the airplane phase begins without waiting, and Land builds on it to put
 * the player on the ground. Boxes, ItemsAround and WalkIntoABoxWith pick loot boxes that stand
 * alone, so the take window shows only one box's items. Tests that raise Time.timeScale reset it
 * in a finally block, since the scale is global and would speed up every later test.
 */
using System.Linq;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.DropItems.Items.Views;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameHost;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using General.ABTests.Interfaces;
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
        /// <summary>
        /// The optional callback goes to StartMatch and runs before the first scene, where a test
        /// can seed stored data.
        /// </summary>
        private static EntryPoint StartSurvival(System.Action<EntryPoint> beforeFirstScene = null) => StartMatch(EGameMode.Survival, "Map01", beforeFirstScene);

        // The master wrote the landing area's start into the room; moving it back and resuming the app ends the wait.
        private static void BoardTheAirplane()
        {
            PhotonNetwork.room.SetCustomProperties(new Hashtable { { "roomLandingAreaStartTime", (float)PhotonNetwork.time - 59.9f } });
            EngineLoop.SendApplicationPause(false);
            // Thirty steps let the resumed app act on the moved start time.
            Host.Run(30);
        }

        [Fact]
        public void PlayerBoardsTheAirplaneJumpsWithTheButtonAndLandsByParachute()
        {
            StartSurvival();
            BoardTheAirplane();
            var airdropShown = Part<CanvasGroup>(Storage.HudControllerView, "_airdropButton");
            // The jump button stays hidden right after boarding and must appear within 600 steps.
            Assert.Equal(0f, airdropShown.alpha);

            Assert.True(Host.RunUntil(() => airdropShown.alpha == 1f, 600));
            // Visibility is read from the HUD's CanvasGroup, but the click goes to the input
            // view's Button.
            Part<Button>(Storage.InputControllerView, "_airdropButton").onClick.Invoke();
            Host.Run(5);

            // Five steps after the press the player is above 20 m and out of the airplane, and the
            // jump button is hidden again.
            Assert.True(LocalAvatar.transform.position.y > 20f);
            Assert.Equal(0f, airdropShown.alpha);
            Assert.True(Host.RunUntil(() => LocalAvatar.transform.position.y < 1.5f, 1200));
            Host.Run(5);
            // A visible crosshair after landing marks the switch back to the normal game HUD.
            Assert.Equal(1f, Part<CanvasGroup>(Storage.HudControllerView, "_crosshire").alpha);
            Assert.DoesNotContain(Game.Log, line => line.StartsWith("Exception") || line.StartsWith("Error"));
        }

        private static HitCollider LocalBody => LocalAvatar.GetComponent<HitCollider>();

        /// <summary>
        /// Hit points are shown as text such as 40/100.
        /// </summary>
        private static Text Hp => Part<Text>(Storage.PlayerInfoView, "_hpText");

        // Boards, jumps at once and lands by parachute: the player stands on the ground with the game input.
        private static EntryPoint Land(System.Action<EntryPoint> beforeFirstScene = null)
        {
            var entryPoint = StartSurvival(beforeFirstScene);
            BoardTheAirplane();
            Assert.True(Host.RunUntil(() => Part<CanvasGroup>(Storage.HudControllerView, "_airdropButton").alpha == 1f, 600));
            Part<Button>(Storage.InputControllerView, "_airdropButton").onClick.Invoke();
            Host.Run(5);
            // Setting the player's height to 3 cuts the parachute descent short; the jump button
            // then showing marks standing on the ground.
            LocalAvatar.transform.position = new Vector3(LocalAvatar.transform.position.x, 3f, LocalAvatar.transform.position.z);
            Assert.True(Host.RunUntil(() => Part<CanvasGroup>(Storage.HudControllerView, "_jumpButton").alpha == 1f, 300));
            Host.Run(5);
            // The entry point is returned so tests can resolve services from the same boot.
            return entryPoint;
        }

        /// <summary>
        /// Counts only active rows, since inactive rows in the content are not shown.
        /// </summary>
        private static int Rows(Transform content) => content.Cast<Transform>().Count(row => row.gameObject.activeSelf);

        // Boxes alone in their reach and far from the bots first: landed bots loot the boxes near them and drop their own when killed.
        private static DropItemView[] Boxes => Object.FindObjectsOfType<DropItemView>()
            .Where(box => ItemsAround(box.transform.position) == box.DropItem.GetItems().Count())
            .OrderByDescending(box => Bots.Select(bot => Vector3.Distance(bot.transform.position, box.transform.position)).DefaultIfEmpty(0f).Min())
            .ToArray();

        /// <summary>
        /// Sums the items of every box within 2.5 m, the box at the position included. Boxes keeps
        /// a box only when this sum equals its own count: a box of 3 beside one of 2 gives 5 and is
        /// skipped, while an empty neighbour doesn't exclude it.
        /// </summary>
        private static int ItemsAround(Vector3 position) => Object.FindObjectsOfType<DropItemView>()
            .Where(box => Vector3.Distance(box.transform.position, position) < 2.5f)
            .Sum(box => box.DropItem.GetItems().Count());

        private static DropItemView WalkIntoABoxWith(EInventoryItemType type, EInventoryItemType? without = null)
        {
            // When without is null no item type equals it, so only the wanted type narrows the
            // search; First throws if no box qualifies.
            var box = Boxes.First(view => view.DropItem.GetItems().Any(item => item.ItemType == type)
                && view.DropItem.GetItems().All(item => item.ItemType != without));
            LocalAvatar.transform.position = box.transform.position;
            // Two steps let standing on the box open the take window.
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
            // At first every item of the box shows as an active row.
            Assert.Equal(box.DropItem.GetItems().Count(), Rows(content));
            // The collector leaves what the inventory has no room or use for.
            Assert.True(Host.RunUntil(() => box.DropItem.GetItems().All(item => item.ItemType != EInventoryItemType.AidKit), 300));
            Host.Run(30);
            // Once the collector stops, the rows shrink to what is left in the box.
            Assert.Equal(box.DropItem.GetItems().Count(), Rows(content));
            // The aid kit button shows once a kit is in the inventory.
            Assert.Equal(1f, Part<CanvasGroup>(Storage.HudControllerView, "_aidKitButton").alpha);
        }

        [Fact]
        public void DyingRanksBehindTheAliveAndPaysTheBattleRewardAndLowersTheDanger()
        {
            var entryPoint = Land();
            var sharedData = entryPoint.Resolve<SharedData>();
            // Setting both danger values to 500 gives a known start against which the drop after
            // death is checked.
            sharedData.PlayerDangerPublic = 500;
            sharedData.PlayerDangerInternal = 500;
            // The alive count includes the player, and dying first must rank last among them.
            var alive = Avatars.Length;
            var bot = Bots[0].Id;
            // The soft currency balance before the match pays out.
            var soft = SoftCurrency(entryPoint);

            // 1000 damage from a bot kills the player at once.
            LocalBody.Hit(bot, GameTests.Rifle, 1000);
            // The round runs out under the kill camera: the death's results stand and are paid once.
            MoveRoundStartBack(599.9f);
            var rank = Part<Text>(Storage.BattleResultsView, "_rankText");
            Assert.True(Host.RunUntil(() => rank.text != "", 600));
            // 120 more steps after the rank appears give any second payout time to show up, so the
            // +50 check proves a single payment.
            Host.Run(120);

            Assert.EndsWith("#" + alive, rank.text);
            Assert.Equal("50", Part<Text>(Storage.BattleResultsView, "_rewardText").text);
            Assert.Equal(soft + 50, SoftCurrency(entryPoint));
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
            // Game time runs 30 times faster so the 60-second shrink is reached within the step
            // budgets; the finally block resets it for later tests.
            Time.timeScale = 30f;
            try
            {
                // Waits for the zone to show at its full size, allowing a scale just under 1000.
                Assert.True(Host.RunUntil(() => zone.gameObject.activeSelf && zone.localScale.x > 990f, 600));
                // Inside the zone but out of the bots' sight range: only the zone may hurt the player.
                player.position = new Vector3(zone.position.x + 150f, player.position.y, zone.position.z);
                var start = Time.time;
                Assert.True(Host.RunUntil(() => zone.localScale.x <= 600.01f, 600));
                // Measured in game time, the shrink must take 60 s, give or take 2.
                Assert.InRange(Time.time - start, 58f, 62f);
                Host.Run(10);
                // Ten more steps then confirm the zone stopped at 600, to two decimals.
                Assert.Equal(600f, zone.localScale.x, 2);

                // Inside the zone the player has lost nothing.
                Assert.Equal(100, HpNow);
                // 310 m out is past the edge: at a scale of 600 across, the edge lies 300 m from
                // the centre.
                player.position = new Vector3(zone.position.x + 310f, player.position.y, zone.position.z);
                Host.Run(10);
                // Outside the zone HP must fall from 100 by 8 to 12.
                Assert.InRange(HpNow, 88, 92);
            }
            finally
            {
                Time.timeScale = 1f;
            }
        }

        // The bots leave the airplane over free landing points, or all together where it leaves the jump area, and land by parachute.
        private static void RunUntilTheBotsLand()
        {
            var jumped = new System.Collections.Generic.HashSet<HittingControllerView>();
            Assert.True(Host.RunUntil(() =>
            {
                // A bot counts as jumped once it has been seen above 20 m, so a bot that never
                // left the ground is not taken as landed.
                jumped.UnionWith(Bots.Where(bot => bot.transform.position.y > 20f));
                // The wait ends only when every bot has jumped and is below 2 m, with 1500 steps
                // allowed.
                return Bots.All(bot => jumped.Contains(bot) && bot.transform.position.y < 2f);
            }, 1500));
        }

        [Fact]
        public void BotsJumpFromTheAirplaneLandAndTakeTheBoxesItems()
        {
            StartSurvival();
            // Nineteen bots are spawned, all on the ground before boarding.
            Assert.Equal(19, Bots.Length);
            Assert.All(Bots, bot => Assert.True(bot.transform.position.y < 5f));

            BoardTheAirplane();
            RunUntilTheBotsLand();
            // This is the box count once the bots are down, and looting must make it fall.
            var boxes = Object.FindObjectsOfType<DropItemView>().Length;

            // Ten times game speed shortens the bots' walk to the boxes; the finally block
            // restores it.
            Time.timeScale = 10f;
            try
            {
                Assert.True(Host.RunUntil(() => Object.FindObjectsOfType<DropItemView>().Length < boxes, 600));
            }
            finally
            {
                Time.timeScale = 1f;
            }
        }

        [Fact]
        public void KillingEveryBotWinsFirstPlaceWithAKillRewardAndRaisesTheDanger()
        {
            var entryPoint = Land();
            var sharedData = entryPoint.Resolve<SharedData>();
            var dangerBefore = sharedData.PlayerDangerPublic;
            // The kills wait until every bot has landed.
            RunUntilTheBotsLand();

            foreach (var bot in Bots)
                bot.GetComponent<HitCollider>().Hit(LocalAvatar.Id, GameTests.Rifle, 1000);
            var rank = Part<Text>(Storage.BattleResultsView, "_rankText");
            Assert.True(Host.RunUntil(() => rank.text != "", 300));

            Assert.EndsWith("#1", rank.text);
            Assert.True(int.Parse(Part<Text>(Storage.BattleResultsView, "_rewardText").text) > 50); // each kill pays by the round's time
            Assert.True(sharedData.PlayerDangerPublic > dangerBefore);
            // After the results the player has left the room.
            Assert.False(PhotonNetwork.inRoom);
        }

        // The round's start is moved back to its last moment: the player still alive ranks by the count of the alive.
        [Fact]
        public void APlayerAliveWhenTheRoundRunsOutRanksAmongTheAlive()
        {
            Land();
            // Counted before the round ends, with the player included.
            var alive = Avatars.Length;
            MoveRoundStartBack(599.9f);

            var rank = Part<Text>(Storage.BattleResultsView, "_rankText");
            Assert.True(Host.RunUntil(() => rank.text != "", 300));
            Assert.EndsWith("#" + alive, rank.text);
        }

        [Fact]
        public void AnAidKitFromALootBoxRestoresHealthOverItsTime()
        {
            Land();
            // Armor is excluded so that the hit below lowers health rather than armor.
            WalkIntoABoxWith(EInventoryItemType.AidKit, without: EInventoryItemType.Armor);
            Assert.True(Host.RunUntil(() => Part<CanvasGroup>(Storage.HudControllerView, "_aidKitButton").alpha == 1f, 300));
            // 60 damage from 100 leaves 40.
            LocalBody.Hit(Bots[0].Id, GameTests.Rifle, 60);
            Assert.True(Host.RunUntil(() => HpNow == 40, 300));

            Part<Button>(Storage.InputControllerView, "_aidKitButton").onClick.Invoke();
            // Sixty steps after use, health still reads 40, because healing does not land at once.
            Host.Run(60);
            Assert.Equal(40, HpNow);
            // Health then rises above 40 within 600 steps.
            Assert.True(Host.RunUntil(() => HpNow > 40, 600));
        }

        private static Text Armor => Part<Text>(Storage.PlayerInfoView, "_armorText");

        [Fact]
        public void ArmorFromALootBoxTakesABulletHitInsteadOfHealth()
        {
            Land();
            WalkIntoABoxWith(EInventoryItemType.Armor);
            // Waits until the armor text shows more than zero, then lets 120 steps settle the
            // value before reading it.
            Assert.True(Host.RunUntil(() => Armor.text != "" && !Armor.text.StartsWith("0/"), 300));
            Host.Run(120);
            var armor = int.Parse(Armor.text.Split('/')[0]);

            // A 10-point hit leaves health at 100 and takes exactly 10 from armor.
            LocalBody.Hit(Bots[0].Id, GameTests.Rifle, 10);
            Host.Run(120);

            Assert.Equal(100, HpNow);
            Assert.Equal(armor - 10, int.Parse(Armor.text.Split('/')[0]));
        }

        // A player saved in the A/B test's good-weapon group finds the strongest weapon added to the first box opened, and only to it.
        [Fact]
        public void TheGoodWeaponGroupFindsAnExtraWeaponInTheFirstBoxOnly()
        {
            Land(entryPoint =>
            {
                // Writes the group into secure prefs and reloads the group storage before the
                // first scene, so the match starts in that group.
                entryPoint.Resolve<IPlayerPrefsSecure>().SetString("ABTestsGroups", "[{\"Id\":6,\"GroupValue\":1}]");
                entryPoint.Resolve<IABTestsGroupsStorage>().Load();
            });
            var content = Part<RectTransform>(Storage.TakeBackpackWindowView, "_content");
            // Takes the two isolated boxes farthest from any bot, so no bot loots them first.
            var boxes = Boxes.Take(2).ToArray();

            var items = boxes.Select(box => box.DropItem.GetItems().Count()).ToArray();

            LocalAvatar.transform.position = boxes[0].transform.position;
            Host.Run(2);
            // The first box opened shows one row more than its own items.
            Assert.Equal(items[0] + 1, Rows(content));

            LocalAvatar.transform.position = boxes[1].transform.position;
            Host.Run(2);
            // The second box shows only its own items.
            Assert.Equal(items[1], Rows(content));
        }
    }
}
