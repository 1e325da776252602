/*
 * Drives the Base hub through its scene objects rather than through services. BootToHub
 * fresh-boots into Base, waits for the avatar to travel across the ground and then hands back the
 * entry point. After that, each test finds UI parts by child name, clicks buttons by invoking
 * their onClick listeners and teleports the avatar onto place triggers. It then checks the views,
 * the resolved services, Game.Log and the events recorded by AnalyticsStandIn. Hub and Avatar are
 * looked up in the scene on every read, so they always give the objects of the scene that is
 * currently loaded.
 */
using System.Linq;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Shared;
using GameHost;
using General.Enums;
using Infrastructures.MonoBehaviorStorages;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

namespace GameCore.Tests
{
    // The hub as a player meets it: boots to Base, waits for the fly-over, then acts through the scene's views.
    public class BaseTests
    {
        /// <summary>
        /// FindObjectOfType runs on every read, so after a reboot this gives the new scene's object
        /// rather than a stale one.
        /// </summary>
        internal static BaseMonoBehaviorStorage Hub => Object.FindObjectOfType<BaseMonoBehaviorStorage>();
        internal static AvatarControllerLocalView Avatar => Object.FindObjectOfType<AvatarControllerLocalView>();

        internal static Infrastructures.EntryPoint BootToHub()
        {
            var game = Game.FreshBoot("Base");
            var start = Avatar.transform.position;
            // Sums the x and z distances from the start: a shift of 0.6 in x and 0.5 in z gives
            // 1.1 and ends the wait, while y is left out so height changes alone don't count. If
            // this takes over 300 frames, the assert fails the test.
            Assert.True(Host.RunUntil(() => Mathf.Abs(Avatar.transform.position.x - start.x) + Mathf.Abs(Avatar.transform.position.z - start.z) > 1f, 300));
            Host.Run(30);
            return game;
        }

        /// <summary>
        /// Transform.Find with a plain name searches only the direct children of the view. A
        /// missing child gives null there, and the GetComponent call then throws.
        /// </summary>
        internal static T Part<T>(Component view, string field) where T : Component
        {
            return view.transform.Find(field).GetComponent<T>();
        }

        internal static void Press(Component view, string button)
        {
            // Calls the click listeners directly, so Selectable.interactable is not consulted. The
            // two frames that follow let listeners' follow-up work run.
            Part<Button>(view, button).onClick.Invoke();
            Host.Run(2);
        }

        internal static void MoveAvatarTo(Vector3 position)
        {
            // Sets both the Rigidbody and the transform so the physics position and the position
            // read back agree at once. Three frames follow for trigger callbacks.
            Avatar.GetComponent<Rigidbody>().position = position;
            Avatar.transform.position = position;
            Host.Run(3);
        }

        [Fact]
        public void HubSetupShowsTheHudBadgeAndBalance()
        {
            var game = BootToHub();
            var sharedData = game.Resolve<SharedData>();

            Assert.True(Part<Transform>(Hub.HudControllerView, "_hudParent").gameObject.activeSelf);
            Assert.Equal(sharedData.PlayerNickname, Part<Text>(Hub.LobbyPlayerInfoView, "_playerNicknameText").text);
            // A fresh boot wipes PlayerPrefs, so the wallet starts empty and the label must show
            // 0.
            Assert.Equal("0", Part<Text>(Hub.DrawBalanceView, "_softCurrencyCountText").text.Trim());
            Assert.NotNull(GameObject.Find("_BulletsParent"));
            // The main-menu screen line reaches Game.Log through Host.Log, which Game.Boot points
            // at it.
            Assert.Contains("ui_screen {screen=screen_main_menu}", string.Join("\n", Game.Log));
            Assert.Equal("Base", Game.Scene);
        }

        [Fact]
        public void TheStickWalksTheAvatarJumpLiftsItAndTheCameraSwitchesToFirstPerson()
        {
            BootToHub();
            var start = Avatar.transform.position;

            // Holds the stick forward for 30 frames and releases it before measuring, so the walk
            // does not carry into the jump check.
            CrossPlatformInputManager.SetAxis("Vertical", 1f);
            Host.Run(30);
            CrossPlatformInputManager.SetAxis("Vertical", 0f);
            var walked = Avatar.transform.position;
            Assert.True(Vector3.Distance(start, walked) > 2f);

            Press(Hub.InputControllerView, "_jumpButton");
            Host.Run(3);
            // Three frames after the jump press, the avatar must be more than 0.2 units above
            // where the walk ended.
            Assert.True(Avatar.transform.position.y > walked.y + 0.2f);

            // Sixty frames let the jump settle. The camera must then be over 2 units from the
            // avatar before the switch and under 1 unit after it.
            Host.Run(60);
            Assert.True(Vector3.Distance(Camera.main.transform.position, Avatar.transform.position) > 2f);
            Press(Hub.InputControllerView, "_switchCameraButton");
            Host.Run(30);
            Assert.True(Vector3.Distance(Camera.main.transform.position, Avatar.transform.position) < 1f);
        }

        [Fact]
        public void AimingAtARackWeaponAndPressingActionSwapsItIn()
        {
            BootToHub();
            Press(Hub.InputControllerView, "_switchCameraButton");
            var rack = GameObject.FindGameObjectsWithTag("Weapon").First();
            var rackName = rack.name;
            var rackPlace = rack.transform.position;
            // Stands the avatar 2 units behind the first Weapon-tagged object on z and turns it to
            // the identity rotation, which faces +z, so the rack is straight ahead.
            MoveAvatarTo(new Vector3(rackPlace.x, Avatar.transform.position.y, rackPlace.z - 2f));
            Avatar.transform.rotation = Quaternion.identity;
            Host.Run(10);

            // Full alpha on the action button's CanvasGroup is taken as the sign that the rack
            // weapon is targeted.
            Assert.Equal(1f, Part<CanvasGroup>(Hub.HudControllerView, "_actionButton").alpha);
            Press(Hub.InputControllerView, "_actionButton");
            Host.Run(5);

            // The swap shows as no Weapon-tagged object left with the rack's name at the rack's
            // exact position.
            Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Weapon"), w => w.name == rackName && w.transform.position == rackPlace);
        }

        [Theory]
        [InlineData(0, EGameMode.Survival)]
        [InlineData(1, EGameMode.Deathmatch)]
        public void WalkingIntoAPortalMatchmakesAndLoadsTheBattle(int portal, EGameMode mode)
        {
            var game = BootToHub();
            var trigger = Part<Transform>(Hub.BasePlaceTriggerView, "_placeTriggers" + portal);
            var home = Avatar.transform.position;

            MoveAvatarTo(trigger.position);
            MoveAvatarTo(home); // stepping out before the battle loads starts no second matchmaking

            // Waits up to 600 frames for the Game scene to become active.
            Assert.True(Game.RunUntilScene("Game"));
            // The mode is read back from the network room data, so it shows what matchmaking chose
            // rather than what the hub holds.
            Assert.Equal(mode, game.Resolve<Network.Interfaces.INetworkRoomDataProvider<EGameMode>>().GetGameMode());
            Assert.DoesNotContain(Game.Log, line => line.StartsWith("Error"));
        }

        [Fact]
        public void TheRankPlaceOpensTheDialogueAndLeavingItClosesIt()
        {
            BootToHub();
            var home = Avatar.transform.position;
            // Trigger 4 is the rank place, and 90 frames let its dialogue open.
            MoveAvatarTo(Part<Transform>(Hub.BasePlaceTriggerView, "_placeTriggers4").position);
            Host.Run(90);

            Assert.True(Part<Transform>(Hub.DialoguesView, "_dialoguesWindows").gameObject.activeSelf);
            Assert.NotEqual("", Part<Text>(Hub.DialoguesView, "_textTitle").text);
            // The weapon selector must be faded out while the dialogue is shown.
            Assert.Equal(0f, Part<CanvasGroup>(Hub.HudControllerView, "_weaponSelector").alpha);

            MoveAvatarTo(home);
            Host.Run(60);
            // Walking back out must fade the dialogue's group to 0 within 60 frames.
            Assert.Equal(0f, Part<CanvasGroup>(Hub.DialoguesView, "_canvasGroup").alpha);
        }

        [Fact]
        public void TheBankPlaceHidesTheHubOverlayAndCloseBringsItBack()
        {
            BootToHub();
            var overlay = Part<CanvasGroup>(Hub.BaseWindowsView, "_canvasGroup");
            var hud = Part<Transform>(Hub.HudControllerView, "_hudParent").gameObject;
            // Trigger 2 is the bank place. Entering it must fade the hub overlay to 0 and
            // deactivate the HUD parent, and the bank's close button must restore both.
            MoveAvatarTo(Part<Transform>(Hub.BasePlaceTriggerView, "_placeTriggers2").position);
            Host.Run(30);
            Assert.Equal(0f, overlay.alpha);
            Assert.False(hud.activeSelf);

            Press(Hub.ShopBankView, "_closeBankButton");
            Host.Run(5);
            Assert.Equal(1f, overlay.alpha);
            Assert.True(hud.activeSelf);
        }

        [Fact]
        public void TheHubReconnectsAfterADrop()
        {
            BootToHub();
            Assert.True(PhotonNetwork.insideLobby);

            // Nothing in the test reconnects after the forced drop, so the hub itself must get
            // back into the lobby within 300 frames.
            PhotonNetwork.DropConnectionForTests();
            Host.Run(5);

            Assert.True(Host.RunUntil(() => PhotonNetwork.insideLobby, 300));
        }

        [Fact]
        public void TheBattleButtonClicksAndIsCounted()
        {
            BootToHub();
            Press(Hub.MainMenuView, "_battleGameButton");

            // Game.Boot cleared the recorded events, so a ui_button event here came from this
            // press.
            Assert.Contains(AnalyticsSdk.AnalyticsStandIn.SentEvents, e => e.Name == "ui_button");
        }

        [Fact]
        public void ASkinCostingMoreThanTheWalletIsNotSold()
        {
            var game = BootToHub();
            MoveAvatarTo(Part<Transform>(Hub.BasePlaceTriggerView, "_placeTriggers3").position);
            Host.Run(30);
            // Trigger 3 opens the skin shop. Single requires exactly one view for Ranger.
            var ranger = Object.FindObjectsOfType<General.Shop.Skins.Views.ShopSkinView>().Single(v => v.SkinName == "Ranger");

            Press(ranger, "_buyButton");
            Host.Run(30);
            // With the wallet at 0 after a fresh boot, Ranger must stay unowned and no
            // soft_currency event may be sent.
            Assert.False(game.Resolve<General.Shop.Skins.Interfaces.IShopSkinsStorage>().SkinThereIs("Ranger"));
            Assert.DoesNotContain(AnalyticsSdk.AnalyticsStandIn.SentEvents, e => e.Name == "soft_currency");
        }
    }
}
