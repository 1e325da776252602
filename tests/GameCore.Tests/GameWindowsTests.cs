/*
 * Drives a Deathmatch match started by StartDeathmatch and checks the scene through its views.
 * Buttons, canvas groups and texts are found by child name with Part, their clicks are invoked
 * directly, the host is advanced with Host.Run, and the tests assert on alpha values, active
 * flags, positions and sent analytics events. Player, Bot and PlayerId read the local avatar and
 * the first bot, and the tests read them only after a match has started. WalkedByTheStick measures
 * how far the virtual stick moves the player, which is how the window-lock test tells locked
 * controls from free ones. The last two tests leave the match: one builds grenades from their data
 * after a fresh boot, and one reuses a hub test from BaseTests to pick up a rack weapon before
 * firing.
 */
using System.Linq;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.Characters.Decals.Views;
using GameCore.Game.Common.GameEventsInfo.Views;
using GameCore.Game.Common.Inventory.Grenade.Controllers;
using GameCore.Game.Common.Map.View;
using GameCore.Shared;
using GameHost;
using Infrastructures;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static GameCore.Tests.GameTests;

namespace GameCore.Tests
{
    // The Game scene's windows, HUD feedback and connection handling in a Deathmatch room, reached through its views.
    public class GameWindowsTests
    {
        /// <summary>
        /// The local avatar's transform. WalkedByTheStick compares its position before and after
        /// stick input.
        /// </summary>
        private static Transform Player => LocalAvatar.transform;

        /// <summary>
        /// The first entry of Bots. Every test that uses it first calls KeepOneBot, so it is the
        /// only opponent left.
        /// </summary>
        private static HittingControllerView Bot => Bots[0];

        /// <summary>
        /// The Id of the player's own HittingControllerView. Passing it as the first Hit argument
        /// on a bot's HitCollider credits that hit to the player.
        /// </summary>
        private static int PlayerId => Player.GetComponent<HittingControllerView>().Id;

        /// <summary>
        /// Fires the named child button's onClick without pointer input. Two host steps then
        /// follow, so the click's effect can be asserted right after.
        /// </summary>
        private static void Press(Component view, string button)
        {
            Part<Button>(view, button).onClick.Invoke();
            Host.Run(2);
        }

        /// <summary>
        /// Holds the Vertical axis at full forward for 20 host steps and returns the straight-line
        /// distance covered. Locked controls give under 0.1 and free controls give over 1.
        /// </summary>
        private static float WalkedByTheStick()
        {
            var start = Player.position;
            CrossPlatformInputManager.SetAxis("Vertical", 1f);
            Host.Run(20);
            // The axis is reset to zero so the player stops walking in later steps and later
            // measurements start from rest.
            CrossPlatformInputManager.SetAxis("Vertical", 0f);
            return Vector3.Distance(start, Player.position);
        }

        [Fact]
        public void TheInventoryButtonOpensTheInventoryAndCloseHidesIt()
        {
            StartDeathmatch();
            // Whether the inventory is open is read from the active flag of the _inventoryObject
            // child, not from the window view itself.
            var inventory = Storage.InventoryWindowView.transform.Find("_inventoryObject").gameObject;
            Assert.False(inventory.activeSelf);

            Press(Storage.InventoryWindowView, "_inventoryButton");
            Assert.True(inventory.activeSelf);

            Press(Storage.InventoryWindowView, "_closeButton");
            Assert.False(inventory.activeSelf);
        }

        [Fact]
        public void AnOpenWindowLocksTheControlsAndBlocksWindowsItHasNoWayTo()
        {
            StartDeathmatch();
            // With every bot removed and 60 steps run, the player's movement during the walk
            // depends only on the stick.
            Press(Storage.BotManagerUiView, "_removeAllBotsButton");
            Host.Run(60);
            var settings = Part<CanvasGroup>(Storage.SettingsGeneralView, "_canvasGroup");
            var inventory = Storage.InventoryWindowView.transform.Find("_inventoryObject").gameObject;

            Press(Storage.SettingsGeneralView, "_openButton");
            Assert.Equal(1f, settings.alpha);
            // While settings are open, the inventory button has no effect and the stick barely
            // moves the player.
            Press(Storage.InventoryWindowView, "_inventoryButton");
            Assert.False(inventory.activeSelf);
            Assert.True(WalkedByTheStick() < 0.1f);

            // Closing settings releases both locks: the walk now exceeds 1 and the same inventory
            // button opens its panel.
            Press(Storage.SettingsGeneralView, "_closeButton");
            Assert.Equal(0f, settings.alpha);
            Assert.True(WalkedByTheStick() > 1f);
            Press(Storage.InventoryWindowView, "_inventoryButton");
            Assert.True(inventory.activeSelf);
        }

        [Fact]
        public void SettingsSaveTheNicknameAndControlsGoesBackToGeneral()
        {
            var entryPoint = StartDeathmatch();
            var general = Part<CanvasGroup>(Storage.SettingsGeneralView, "_canvasGroup");
            var controls = Part<CanvasGroup>(Storage.SettingsControlsView, "_canvasGroup");

            Press(Storage.SettingsGeneralView, "_openButton");
            // The nickname is typed into the field but only applied by _nicknameChangeButton. The
            // assert reads it back from SharedData resolved through the boot's entry point.
            Part<InputField>(Storage.SettingsGeneralView, "_nicknameInputField").text = "Sniper42";
            Press(Storage.SettingsGeneralView, "_nicknameChangeButton");
            Assert.Equal("Sniper42", entryPoint.Resolve<SharedData>().PlayerNickname);

            Press(Storage.SettingsControlsView, "_openButton");
            // Press waits only two steps, so 30 more let the switch between the general and
            // controls panels finish before their alpha is read.
            Host.Run(30);
            Assert.Equal(0f, general.alpha);
            Assert.Equal(1f, controls.alpha);
            Press(Storage.SettingsControlsView, "_backButton");
            Host.Run(30);
            Assert.Equal(1f, general.alpha);
            Press(Storage.SettingsGeneralView, "_closeButton");
            // The change_settings analytics event must be among the sent events once settings are
            // closed after the nickname change.
            Assert.Contains(AnalyticsSdk.AnalyticsStandIn.SentEvents, e => e.Name == "change_settings");
        }

        [Fact]
        public void TheOfferIsNotShownInBattle()
        {
            StartDeathmatch();

            var offer = Part<CanvasGroup>(Storage.OfferwallInfoGameView, "_canvasGroup");
            Assert.Equal(0f, offer.alpha);
            // Hidden means both invisible and neither interactable nor catching raycasts.
            Assert.False(offer.interactable || offer.blocksRaycasts);
            // A null message text is treated as empty, so the check passes either way.
            Assert.Equal("", Part<Text>(Storage.OfferwallWindowView, "_messageText").text ?? "");
        }

        [Fact]
        public void TheRadarShowsTheBotsAndOpensTheMapWhoseZoomsAreCounted()
        {
            StartDeathmatch();
            Host.Run(30);
            // One MapPointView is subtracted before comparing, so eight points under the radar
            // give 8 - 1 = 7.
            Assert.Equal(7, Storage.RadarView.GetComponentsInChildren<MapPointView>().Length - 1);

            Press(Storage.RadarView, "_buttonMap");
            var map = Storage.FullScreenMapView;
            Assert.Equal(1f, Part<CanvasGroup>(map, "_canvasGroup").alpha);
            var zoom = map.transform.Find("_mapZoomView");
            Press(zoom, "_buttonZoomIn");
            // After one zoom-in the map image's x scale is 1.25. The zoom-out and close that
            // follow are also counted.
            Assert.Equal(1.25f, map.transform.Find("_imageMap").localScale.x);
            Press(zoom, "_buttonZoomOut");
            Press(map, "_buttonClose");
            Assert.Equal(0f, Part<CanvasGroup>(map, "_canvasGroup").alpha);

            // Exit asks for confirmation through the message box, and its action button ends the
            // battle, which sends battle_finish.
            Part<Button>(Storage.GameSceneLogicView, "_exitButton").onClick.Invoke();
            Part<Button>(Storage.MessageBoxControllerView, "_actionButton").onClick.Invoke();
            var finish = AnalyticsSdk.AnalyticsStandIn.SentEvents.Last(e => e.Name == "battle_finish");
            // Last picks the most recent battle_finish. Its mini_map value is a JSON string with
            // one map open, one zoom-in and one zoom-out, matching the presses above.
            Assert.Equal("{\"use_count\":1,\"zoom_in_count\":1,\"zoom_out_count\":1}", finish.Parameters["mini_map"]);
        }

        [Fact]
        public void AKillShowsARowInTheFeedThatGoesAway()
        {
            var entryPoint = StartDeathmatch();
            KeepOneBot();
            var feed = Storage.GameEventsInfoView.transform.Find("_gameEventsInfo");
            var nickname = entryPoint.Resolve<SharedData>().PlayerNickname;
            // A row counts only if its sender text object is active and shows the player's
            // nickname, so an inactive text that still holds the name is ignored.
            bool IsPlayersKill(GameEventsInfoRowView row) => row.transform.Find("_playerSenderText").gameObject.activeSelf
                && Part<Text>(row, "_playerSenderText").text == nickname;
            Assert.DoesNotContain(feed.GetComponentsInChildren<GameEventsInfoRowView>(), IsPlayersKill);

            // A 1000-point rifle hit on the one remaining bot, credited to the player.
            Bot.GetComponent<HitCollider>().Hit(PlayerId, Rifle, 1000);
            Host.Run(2);

            // Exactly one matching row must appear, and its target text must not be empty.
            var row = Assert.Single(feed.GetComponentsInChildren<GameEventsInfoRowView>(), IsPlayersKill);
            Assert.NotEqual("", Part<Text>(row, "_playerTargetText").text);
            // After 240 more steps no matching row remains, which checks that the feed row times
            // out.
            Host.Run(240);
            Assert.DoesNotContain(feed.GetComponentsInChildren<GameEventsInfoRowView>(), IsPlayersKill);
        }

        [Fact]
        public void ThePanelCountsKillsAndRankAndBotsCarryHiddenNameDecals()
        {
            StartDeathmatch();
            Host.Run(100);
            // The true argument includes inactive decals, which is needed because every decal is
            // expected to be hidden.
            var decals = Storage.DecalControllerView.transform.Find("_decalsParent").GetComponentsInChildren<DecalView>(true);
            Assert.Equal(7, decals.Length);
            Assert.All(decals, decal => Assert.NotEqual("", Part<Text>(decal, "_nicknameText").text));
            Assert.All(decals, decal => Assert.False(decal.gameObject.activeSelf));

            KeepOneBot();
            Bot.GetComponent<HitCollider>().Hit(PlayerId, Rifle, 1000);
            Host.Run(2);

            // After the single kill, the kill counter ends in ": 1" and the rank ends in "/2",
            // consistent with only the player and the kept bot being left.
            Assert.EndsWith(": 1", Part<Text>(Storage.PlayerInfoView, "_killedText").text);
            Assert.EndsWith("/2", Part<Text>(Storage.PlayerInfoView, "_rankText").text);
        }

        [Fact]
        public void ABotsHitShowsTheDamageIndicatorAndThePlayersHitShowsTheCrosshairHit()
        {
            StartDeathmatch();
            KeepOneBot();
            var indicator = Part<CanvasGroup>(Storage.DamageIndicatorView, "_canvasGroup");
            var crosshairHit = Part<CanvasGroup>(Storage.HudControllerView, "_crossHireHit");
            Assert.Equal(0f, crosshairHit.alpha);

            // The player's own collider is hit with the bot as attacker. This is damage taken, so
            // the damage indicator rises above 0.9 and the crosshair hit stays at 0.
            Player.GetComponent<HitCollider>().Hit(Bot.Id, Rifle, 10);
            Host.Run(1);
            Assert.True(indicator.alpha > 0.9f);
            Assert.Equal(0f, crosshairHit.alpha);

            // The reverse hit, the player hitting the bot, lights the crosshair hit at full alpha,
            // and it fades to 0 within 30 steps.
            Bot.GetComponent<HitCollider>().Hit(PlayerId, Rifle, 10);
            Host.Run(1);
            Assert.Equal(1f, crosshairHit.alpha);
            Host.Run(30);
            Assert.Equal(0f, crosshairHit.alpha);
        }

        [Fact]
        public void ADroppedConnectionEndsTheBattleWithAnErrorAndOkGoesToLogin()
        {
            StartDeathmatch();
            Host.Run(30);

            // The link is cut mid-battle, and five host steps give the game time to react.
            PhotonNetwork.DropConnectionForTests();
            Host.Run(5);

            Assert.Equal(1f, Part<CanvasGroup>(Storage.MessageBoxControllerView, "_canvasGroup").alpha);
            // The HUD parent is deactivated as part of the disconnect ending.
            Assert.False(Storage.HudControllerView.transform.Find("_hudParent").gameObject.activeSelf);
            Assert.Empty(Bots);
            // The battle_finish event records disconnect as its finish_reason.
            Assert.Equal("disconnect", AnalyticsSdk.AnalyticsStandIn.SentEvents.Last(e => e.Name == "battle_finish").Parameters["finish_reason"]);

            // The box's cancel button acts as its OK here and must lead to the Login scene.
            Press(Storage.MessageBoxControllerView, "_cancelButton");
            Assert.True(Game.RunUntilScene("Login"));
        }

        [Fact]
        public void GrenadesAreBuiltFromTheirDataAndAnUnknownOneIsRefused()
        {
            // The boot serves only to resolve the resource provider. The grenade data provider and
            // factory are built by hand outside the container.
            var entryPoint = Game.FreshBoot();
            var data = new GrenadeDataProvider(entryPoint.Resolve<Engine.Extensions.Unity.UnityResourceProviders.Interfaces.IUnityResourceProvider>());
            // The data comes from the Jsons/Grenade resource, which holds two grenades in all.
            data.LoadData("Jsons/Grenade");

            // The factory reads FragGrenade's data, whose damage is 90, from the same provider.
            var grenade = new GrenadeFactory(data).CreateGrenade("FragGrenade");

            Assert.Equal(90, grenade.GrenadeData.Damage);
            Assert.Equal(2, data.GetAllGrenadeData().Count());
            // Any exception type is accepted for an unknown grenade name.
            Assert.ThrowsAny<System.Exception>(() => data.GetGrenadeData("Molotov"));
        }

        // A picked-up rack weapon comes with an empty magazine: held long enough, the shot button reloads it and fires.
        [Fact]
        public void HoldingTheShotButtonInTheHubFires()
        {
            // The hub test runs as setup and leaves the player holding the rack weapon it swapped
            // in.
            new BaseTests().AimingAtARackWeaponAndPressingActionSwapsItIn();
            // The shot button is driven through its pointer-down and pointer-up handlers rather
            // than onClick, because firing depends on the button being held.
            var shot = (IPointerDownHandler)BaseTests.Part<Unity.Components.CustomButton>(BaseTests.Hub.InputControllerView, "_shotButton");
            var bullets = GameObject.Find("_BulletsParent").transform;

            shot.OnPointerDown(new PointerEventData(EventSystem.current));
            // 300 held steps must cover both the reload and the shot that follows.
            Host.Run(300);
            ((IPointerUpHandler)shot).OnPointerUp(new PointerEventData(EventSystem.current));

            // Any child under _BulletsParent counts as a fired bullet.
            Assert.True(bullets.childCount > 0);
        }
    }
}
