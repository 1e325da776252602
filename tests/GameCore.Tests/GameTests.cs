/*
 * Drives the Game scene end to end through its own buttons, room properties and hit colliders,
 * asserting what the HUD, results window, saved currency and scene flow show afterwards. Each test
 * boots through StartMatch, which leaves the Game scene loaded and stepped, then looks up views
 * through Storage and Part, which re-query the live scene on every use. Round timing is forced by
 * rewriting the room's start time and sending a resume, so the helpers that end a round must run
 * after the match has started. Private view fields are read by reflection where no public member
 * exposes them.
 */
using System.Linq;
using Engine.Extensions.CurrencyStorage.Controllers;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using GameCore.Shared;
using GameCore.Shared.Data;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.Barrels.Views;
using GameCore.Game.Common.Inventory.Bullets.Implementations;
using GameCore.Game.Common.Inventory.InventoryWindow.Views;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Views;
using GameCore.Game.Common.TabMenu.Views;
using GameHost;
using General.Enums;
using Infrastructures;
using Infrastructures.MonoBehaviorStorages;
using Shared.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace GameCore.Tests
{
    // The Game scene in a Deathmatch room, reached as a player does: Loading's restart data matchmakes and loads it.
    public class GameTests
    {
        internal static EntryPoint StartDeathmatch() => StartMatch(EGameMode.Deathmatch, "Map02");

        /// <summary>
        /// The optional hook runs inside the boot callback before the restart data is set. This
        /// lets a caller prepare services before Loading reads the map and mode and matchmakes.
        /// </summary>
        internal static EntryPoint StartMatch(EGameMode mode, string map, System.Action<EntryPoint> beforeFirstScene = null)
        {
            var entryPoint = Game.FreshBoot("Loading", e =>
            {
                beforeFirstScene?.Invoke(e);
                e.Resolve<ISharedRestartGameDataController>().SetData(new SharedRestartGameData(map, mode));
            });
            // Fails the test outright if matchmaking and loading never reach the Game scene.
            Assert.True(Game.RunUntilScene("Game"));
            // Steps the host a little further so that Game scene objects such as the bots and the
            // round timer have started before the tests look for them.
            Host.Run(5);
            return entryPoint;
        }

        /// <summary>
        /// A property, not a cached field, so it finds the storage of whichever Game scene is
        /// loaded now, including one reloaded after Play Again.
        /// </summary>
        internal static GameMonoBehaviorStorage Storage => Object.FindObjectOfType<GameMonoBehaviorStorage>();

        /// <summary>
        /// Reads the private _elements array of the selector view under WeaponSelectorParent.
        /// Renaming that field breaks this lookup at run time, not at compile time.
        /// </summary>
        internal static WeaponSelectorElement[] SelectorElements => (WeaponSelectorElement[])typeof(WeaponSelectorViewDefault)
            .GetField("_elements", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .GetValue(Storage.WeaponSelectorParent.GetComponentInChildren<WeaponSelectorViewDefault>());

        /// <summary>
        /// Walks a child path under the view by name. A missing child makes transform.Find return
        /// null, so the test fails here with a NullReferenceException rather than at an assertion.
        /// </summary>
        internal static T Part<T>(Component view, string name) where T : Component => view.transform.Find(name).GetComponent<T>();

        // The master wrote the round's start into the room; moving it back and resuming the app resyncs the timer.
        internal static void MoveRoundStartBack(float seconds)
        {
            // Sets the round start to Photon's current time minus the given seconds. Passing 10,
            // for example, makes the round look 10 seconds older.
            PhotonNetwork.room.SetCustomProperties(new Hashtable { { "roomRoundStartTime", (float)PhotonNetwork.time - seconds } });
            // Simulates the app returning from the background, which is what triggers the resync.
            EngineLoop.SendApplicationPause(false);
        }

        // The timer resyncs to the round's last seconds.
        internal static void RunRoundOut()
        {
            // Compared with EndRoundAtOnce's 301, this stops just short of the end. The round then
            // runs out while the next steps run, not on resume.
            MoveRoundStartBack(299.9f);
            Host.Run(60);
        }

        // Bots fight each other once their spawn invulnerability ends: with one bot left in the room, no other bot kills it or takes the lead from the player. Runs past the new bot's invulnerability.
        internal static void KeepOneBot()
        {
            Part<Button>(Storage.BotManagerUiView, "_removeAllBotsButton").onClick.Invoke();
            Host.Run(2);
            // Re-adding a single bot gives the player exactly one opponent, which keeps the kill
            // and rank assertions deterministic.
            Part<Button>(Storage.BotManagerUiView, "_addBotButton").onClick.Invoke();
            Host.Run(100);
        }

        // The round's start moves back past its end: the round ends on resume, before the fighting bots change the standings.
        internal static void EndRoundAtOnce()
        {
            // 301 seconds back lies past the round's end, where RunRoundOut's 299.9 stays just
            // inside it.
            MoveRoundStartBack(301f);
            Host.Run(60);
        }

        internal static int SoftCurrency(EntryPoint entryPoint)
        {
            // A fresh storage over the same secure prefs, loaded from disk. The result is
            // therefore what the game actually saved, not an in-memory balance.
            var storage = new CurrencyStorage<ECurrencyType>(entryPoint.Resolve<IPlayerPrefsSecure>());
            storage.Load();
            return storage.GetCurrency(ECurrencyType.Soft);
        }

        [Fact]
        public void DeathmatchRoomBuildsTheMatchWithBotsAndStartsTheRound()
        {
            StartDeathmatch();

            // The match start must have been reported as a battle_start analytics event.
            Assert.Contains(AnalyticsSdk.AnalyticsStandIn.SentEvents, e => e.Name == "battle_start");
            // Any logged line starting with Exception or Error during the boot fails the test.
            Assert.DoesNotContain(Game.Log, line => line.StartsWith("Exception") || line.StartsWith("Error"));
            Assert.NotNull(PhotonNetwork.room.CustomProperties["roomRoundStartTime"]);
            // The timer text sits two levels down: _timeView holds the time view, whose _timerText
            // child shows the countdown.
            var timer = Part<Text>(Storage.GameRoundTimerView.transform.Find("_timeView").GetComponent<GameCore.Game.Common.GameRound.Views.GameTimeView>(), "_timerText");
            var shown = timer.text;
            Host.Run(31);
            // After 31 steps the countdown must have moved and still show something.
            Assert.NotEqual(shown, timer.text);
            Assert.NotEqual("", timer.text);
            Assert.Equal("Game", Game.Scene);
        }

        [Fact]
        public void RoundRunningOutShowsResultsPaysTheRewardAndClosesTheRoom()
        {
            var entryPoint = StartDeathmatch();
            var before = SoftCurrency(entryPoint);
            var room = PhotonNetwork.room;
            // The room's C4 property reads FALSE while the round runs and must flip to TRUE when
            // it ends.
            Assert.Equal("FALSE", room.CustomProperties["C4"]);

            RunRoundOut();

            Assert.Equal("TRUE", room.CustomProperties["C4"]);
            var results = Storage.BattleResultsView;
            Assert.True(results.gameObject.activeSelf);
            // A round with no kills pays 50 soft currency, shown in the results and added to the
            // saved balance.
            Assert.Equal("50", Part<Text>(results, "_rewardText").text);
            Assert.Equal(before + 50, SoftCurrency(entryPoint));
            // Once the round ends the client is out of the Photon room.
            Assert.False(PhotonNetwork.inRoom);
        }

        [Fact]
        public void ResultsOkPlaysAgainAndCloseGoesBackToLogin()
        {
            var entryPoint = StartDeathmatch();
            RunRoundOut();

            // Clearing the log means the first Scene loaded line found below comes from the OK
            // press, not from the first boot.
            Game.Log.Clear();
            Part<Button>(Storage.BattleResultsView, "_okButton").onClick.Invoke();
            Assert.True(Host.RunUntil(() => Game.Log.Contains("Scene loaded: Game"), 600));
            // OK goes through Loading again before Game, the same path as the first start.
            Assert.Equal("Scene loaded: Loading", Game.Log.First(line => line.StartsWith("Scene loaded")));
            Host.Run(5);

            // Storage is re-queried here, so this targets the second match's views.
            RunRoundOut();
            Assert.True(Storage.BattleResultsView.gameObject.activeSelf);
            Part<Button>(Storage.BattleResultsView, "_closeButton").onClick.Invoke();
            Assert.True(Game.RunUntilScene("Login"));
        }

        [Fact]
        public void LeavingAsksFirstThenGoesToLogin()
        {
            StartDeathmatch();

            Part<Button>(Storage.GameSceneLogicView, "_exitButton").onClick.Invoke();
            // The exit button only opens a message box; confirming it with its action button
            // leaves for Login.
            Part<Button>(Storage.MessageBoxControllerView, "_actionButton").onClick.Invoke();

            Assert.True(Game.RunUntilScene("Login"));
        }

        [Fact]
        public void PlayersTableListsThePlayerAndTheBotsFillingTheRoom()
        {
            StartDeathmatch();
            var table = Storage.PlayersTableControllerView;

            Part<Button>(table, "_openButton").onClick.Invoke();
            Host.Run(1);

            Assert.Equal(1f, Part<CanvasGroup>(table, "_canvasGroup").alpha);
            // Eight rows are the local player plus the seven bots counted on the bot tab below.
            Assert.Equal(8, table.Rows.Count());
            Assert.Equal("8", Part<Text>(table, "_numberOfPlayersText").text);
            // The yellow row is the local player's, and there is exactly one.
            Assert.Single(table.Rows, row => row.color == Color.yellow);

            // Reads the private tabInfos array to reach the tab buttons and their windows.
            var tabs = (TabInfo[])typeof(TabMenuControllerView).GetField("tabInfos", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Storage.TabMenuControllerView);
            var botTab = tabs.Single(tab => tab.WindowType == EGameTabType.BotManagerUiTab);
            botTab.Button.onClick.Invoke();
            // Opening the bot tab leaves its window as the only active tab window.
            Assert.Equal(botTab, tabs.Single(tab => tab.Window.activeSelf));
            Assert.EndsWith(":7", Part<Text>(Storage.BotManagerUiView, "_numberOfBotsText").text);
        }

        [Fact]
        public void BotsWalkFromTheirSpawnPointsAndShoot()
        {
            StartDeathmatch();
            var bots = Bots;
            var starts = bots.Select(bot => bot.transform.position).ToArray();

            Host.Run(150);

            Assert.Equal(7, bots.Length);
            // starts holds positions in the order of bots, so IndexOf pairs each bot with its own
            // spawn position. At least one bot must have moved more than one unit.
            Assert.Contains(bots, bot => Vector3.Distance(bot.transform.position, starts[System.Array.IndexOf(bots, bot)]) > 1f);
            // Bullets are parented under _BulletsParent, so a non-empty parent shows that
            // something fired.
            Assert.True(GameObject.Find("_BulletsParent").transform.childCount > 0);
        }

        [Fact]
        public void AHitLowersHpDeathRespawnsThePlayerInvulnerable()
        {
            StartDeathmatch();
            // Running 100 steps first lets the player's spawn invulnerability end, so the first
            // 30-point hit lands.
            Host.Run(100);
            var player = LocalAvatar.GetComponent<HitCollider>();
            // The first argument of Hit is the attacker's id; a bot is named as killer so the kill
            // and death are credited.
            var killer = Bots[0].Id;
            var hp = Part<Text>(Storage.PlayerInfoView, "_hpText");
            var hud = Storage.HudControllerView.transform.Find("_hudParent").gameObject;

            player.Hit(killer, Rifle, 30);
            Assert.True(Host.RunUntil(() => hp.text != "100/100%", 300));

            player.Hit(killer, Rifle, 1000);
            // A 1000-point hit kills, and the HUD hides within two steps.
            Assert.True(Host.RunUntil(() => !hud.activeSelf, 2));
            // The HUD coming back, within up to 900 steps, marks the respawn.
            Assert.True(Host.RunUntil(() => hud.activeSelf, 900));
            player.Hit(killer, Rifle, 30);
            // Right after respawning, the same 30-point hit leaves HP at full, and the check that
            // follows keeps it full for 30 more steps.
            Assert.True(Host.RunUntil(() => hp.text == "100/100%", 300));
            Host.Run(30);
            Assert.Equal("100/100%", hp.text);
            Part<Button>(Storage.PlayersTableControllerView, "_openButton").onClick.Invoke();
            // The player's yellow row must no longer show a zero between the slashes after dying
            // once.
            Assert.Contains(Storage.PlayersTableControllerView.Rows, row => row.color == Color.yellow && !row.text.Contains(" / 0 / "));
        }

        internal static HittingControllerView[] Avatars => Object.FindObjectsOfType<HittingControllerView>();

        /// <summary>
        /// The local avatar is the one whose name ends in _LOCAL; Single fails if there are none or
        /// several.
        /// </summary>
        internal static HittingControllerView LocalAvatar => Avatars.Single(avatar => avatar.name.EndsWith("_LOCAL"));

        internal static HittingControllerView[] Bots => Avatars.Where(avatar => !avatar.name.EndsWith("_LOCAL")).ToArray();

        /// <summary>
        /// The Damage value here is only the weapon data. The damage a hit deals is the separate
        /// number passed to Hit or to the bullet.
        /// </summary>
        internal static readonly WeaponData Rifle = new WeaponData { Id = 1, WeaponType = EWeaponType.Rifle, Damage = 30 };

        [Fact]
        public void AKillAddsTheKillRateToTheRewardAndTheAdDoublesIt()
        {
            var entryPoint = StartDeathmatch();
            var before = SoftCurrency(entryPoint);
            KeepOneBot();
            // The attacker id is the player's, so the one remaining bot's death counts as the
            // player's kill.
            Bots[0].GetComponent<HitCollider>().Hit(LocalAvatar.Id, Rifle, 1000);

            EndRoundAtOnce();
            var results = Storage.BattleResultsView;
            // One kill raises the base 50 to 60; the reward window then doubles 60 to 120.
            Assert.Equal("60", Part<Text>(results, "_rewardText").text);
            Assert.EndsWith("#1", Part<Text>(results, "_rankText").text);
            Assert.Equal("1", Part<Text>(results, "_killsText").text);

            Part<Button>(results, "_rewardButton").onClick.Invoke();
            Assert.True(results.transform.Find("_rewardWindow").gameObject.activeSelf);
            Assert.Equal("120", Part<Text>(results, "_rewardWithBonusText").text);
            Part<Button>(results, "_takeRewardButton").onClick.Invoke();

            Assert.Equal("120", Part<Text>(results, "_rewardText").text);
            // The doubled amount, not 60, is what reaches the saved balance.
            Assert.Equal(before + 120, SoftCurrency(entryPoint));
        }

        [Fact]
        public void RankCountsKillsThenFewerDeathsAndMatchesThePlayersTable()
        {
            StartDeathmatch();
            Host.Run(100);
            // Here a bot kills the player, so the player has a death and no kill.
            LocalAvatar.GetComponent<HitCollider>().Hit(Bots[0].Id, Rifle, 1000);
            Host.Run(1);
            var table = Storage.PlayersTableControllerView;
            Part<Button>(table, "_openButton").onClick.Invoke();
            // FindIndex is zero-based, hence +1 to get a place; it is read before the round ends
            // so the two can be compared.
            var place = table.Rows.ToList().FindIndex(row => row.color == Color.yellow) + 1;
            Part<Button>(table, "_closeButton").onClick.Invoke();

            EndRoundAtOnce();

            // With a death and no kills the player cannot lead, and the results rank must equal
            // the place the table showed.
            Assert.True(place > 1);
            Assert.Equal("#" + place, Part<Text>(Storage.BattleResultsView, "_rankText").text);
            Assert.Equal("50", Part<Text>(Storage.BattleResultsView, "_rewardText").text);
        }

        private static void ShootAt(Component target)
        {
            // Takes a bullet from the 9mm pool at the origin; InitializationView then places it
            // and sets its direction.
            var bullet = QuickPool.PoolsManager.Spawn("9mm", Vector3.zero, Quaternion.identity).GetComponent<StandartBullet>();
            bullet.InitializationLogic(-1, 100, Rifle);
            // The bullet starts 0.5 units up and 3 units in front of the target on negative z, and
            // flies along +z into it.
            bullet.InitializationView(target.transform.position + new Vector3(0f, 0.5f, -3f), Vector3.forward, PhotonNetwork.time);
        }

        [Fact]
        public void AShotBarrelExplodesAndHurtsOnlyThoseWithinItsRadius()
        {
            StartDeathmatch();
            Host.Run(100);
            Part<Button>(Storage.BotManagerUiView, "_removeAllBotsButton").onClick.Invoke();
            Host.Run(5);
            // Only barrels whose _model is still shown are intact. Sorting by x puts the first and
            // last as far apart as possible, so one explosion does not reach the other test
            // position.
            var barrels = Object.FindObjectsOfType<BarrelView>().Where(barrel => barrel.transform.Find("_model").gameObject.activeSelf).OrderBy(barrel => barrel.transform.position.x).ToArray();
            var player = LocalAvatar.transform;
            var hp = Part<Text>(Storage.PlayerInfoView, "_hpText");

            // Seven units to the left of the first barrel is meant to be outside its blast.
            player.position = barrels[0].transform.position - new Vector3(7f, 0f, 0f);
            Host.Run(60); // the HP text eases towards the last hit the bots made
            var before = hp.text;
            ShootAt(barrels[0]);
            Host.Run(2);
            // An exploded barrel hides its _model.
            Assert.False(barrels[0].transform.Find("_model").gameObject.activeSelf);
            Assert.Equal(before, hp.text);

            // Two units from the last barrel is meant to be inside its blast, so HP must change
            // within two steps.
            player.position = barrels[^1].transform.position + new Vector3(2f, 0f, 0f);
            Host.Run(1);
            before = hp.text;
            ShootAt(barrels[^1]);
            Assert.True(Host.RunUntil(() => hp.text != before, 2));
        }

        [Fact]
        public void TheAlternateControlsLayoutMovesTheHudElementsAndIsSaved()
        {
            var entryPoint = StartDeathmatch();
            var shotButton = (RectTransform)GameObject.Find("HUD").transform.Find("ShotButton");
            // The default layout places the shot button at (-220, 220).
            Assert.Equal(new Vector2(-220f, 220f), shotButton.anchoredPosition);

            Part<Button>(Storage.SettingsControlsView, "_alternateLayoutButton").onClick.Invoke();

            Assert.Equal(new Vector2(-380f, 260f), shotButton.anchoredPosition);
            Assert.Equal(new Vector2(160f, 160f), shotButton.sizeDelta);
            // The choice is stored in SharedData's GameUiLayoutMode, not only applied to the HUD.
            Assert.Equal(GameCore.Game.Common.Enums.EGameUiLayoutMode.UiLayoutAlternate, entryPoint.Resolve<SharedData>().GameUiLayoutMode);
        }

        [Fact]
        public void BotManagerAddsAndRemovesBots()
        {
            StartDeathmatch();
            var manager = Storage.BotManagerUiView;
            var count = Part<Text>(manager, "_numberOfBotsText");

            Part<Button>(manager, "_addBotButton").onClick.Invoke();
            // Counts move one per press: 7 becomes 8, then two removals leave 6.
            Assert.EndsWith(":8", count.text);
            Part<Button>(manager, "_removeBotButton").onClick.Invoke();
            Part<Button>(manager, "_removeBotButton").onClick.Invoke();
            Assert.EndsWith(":6", count.text);
            Part<Button>(manager, "_removeAllBotsButton").onClick.Invoke();
            Host.Run(2);

            Assert.EndsWith(":0", count.text);
            // With every bot removed, the local player's avatar is the only one left.
            Assert.Single(Avatars);
        }

        [Fact]
        public void TheWeaponSelectorHoldsTheStartWeaponsAndSwitchesTheCurrentOne()
        {
            StartDeathmatch();
            var elements = SelectorElements;
            // A slot with its NoWeaponImage hidden holds a weapon.
            var filled = elements.Where(element => !element.NoWeaponImage.gameObject.activeSelf).ToArray();
            Assert.True(filled.Length > 1);
            // Exactly one filled slot is non-interactable: the weapon currently in hand.
            Assert.Single(filled, element => !element.SelectButton.interactable);

            var other = filled.First(element => element.SelectButton.interactable);
            other.SelectButton.onClick.Invoke();
            Host.Run(2);

            Assert.False(other.SelectButton.interactable);
            Assert.Single(filled, element => !element.SelectButton.interactable);

            // With the fists in hand, a weapon thrown out of the inventory leaves every other weapon selectable.
            Part<Button>(Storage.WeaponSelectorParent.GetComponentInChildren<WeaponSelectorViewDefault>(), "_defaultWeaponButton").onClick.Invoke();
            Part<Button>(Storage.InventoryWindowView, "_inventoryButton").onClick.Invoke();
            var window = Storage.InventoryWindowView.GetComponentInChildren<InventoryGroupWeaponWindowView>(true);
            // The first non-empty slot in the weapon group is the one dragged out.
            var slot = window.GetComponentsInChildren<InventoryGroupElementView>(true).First(element => !element.IsEmpty).GetRectTransform();
            var throwArea = Part<RectTransform>(window, "_throwOutItemAreaRectTransform");
            // The blank layout stacks every slot and the throw-out area at the origin: the dragged slot moves out of the stack.
            slot.position = new Vector3(-200f, 0f, 0f);
            window.OnBeginDrag(new PointerEventData(null) { position = slot.position });
            // Ending the drag over the throw-out area removes that weapon from the inventory.
            window.OnEndDrag(new PointerEventData(null) { position = throwArea.position });
            Host.Run(2);

            var left = filled.Where(element => !element.NoWeaponImage.gameObject.activeSelf).ToArray();
            // The thrown weapon's selector slot empties, leaving one fewer filled slot.
            Assert.Equal(filled.Length - 1, left.Length);
            Assert.All(left, element => Assert.True(element.SelectButton.interactable));
        }
    }
}
