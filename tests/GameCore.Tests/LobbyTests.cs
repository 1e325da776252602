/*
 * Boots the game into the Lobby scene with Game.FreshBoot and drives the lobby's windows, tabs,
 * map selector, room creator and room list through their views. The boot callback can rebind
 * services in the shared container before the lobby runs. Storage waits for the Lobby scene and
 * finds its LobbyMonoBehaviourStorage. Connected then waits until the battle button is
 * interactable, which the tests treat as being connected. Private children and fields are reached
 * by name, through Part, CanvasGroupOf and Get, and two test doubles swap in services:
 * DebugBuildConfig reports a debug build, and ServerRooms supplies the room list and, when asked,
 * the room joiner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Text.Json;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.PluginWrappers.Cryptography.Controllers;
using Engine.PluginWrappers.Localization.Interfaces;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Components;
using GameCore.Lobby.Enums;
using GameCore.Lobby.LobbyWindows.Views;
using GameCore.Lobby.RoomSelector.Views;
using GameCore.Lobby.SearchGame.Views;
using GameCore.Shared;
using GameHost;
using General.ABTests.Enums;
using General.ABTests.Interfaces;
using General.Enums;
using Infrastructures;
using Infrastructures.MonoBehaviorStorages;
using Network.Common.Data;
using Network.Constants;
using Network.Interfaces;
using Network.Interfaces.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace GameCore.Tests
{
    /// <summary>
    /// Each test starts from its own Game.FreshBoot, and some boot twice to compare two setups.
    /// </summary>
    public class LobbyTests
    {
        [Fact]
        public void LobbyOpensAtTheMainMenuWithThePlayersProfile()
        {
            // The nickname is set in the boot callback, and the profile panel's texts are searched
            // for it afterwards.
            Game.FreshBoot("Lobby", entryPoint => entryPoint.Resolve<SharedData>().PlayerNickname = "Hunter42");
            var lobby = Storage();
            Host.Run(15);

            Assert.Equal(1f, CanvasGroupOf(lobby.MainMenuView).alpha);
            Assert.Equal(1f, CanvasGroupOf(lobby.LobbyWindowsView).alpha);
            Assert.Equal(0f, CanvasGroupOf(lobby.ShopBankView).alpha);
            Assert.Contains(Texts(lobby.LobbyPlayerInfoView), text => text == "Hunter42");
            // The ui_screen event is matched on any parameter value equal to screen_main_menu,
            // whatever its key.
            Assert.Contains(AnalyticsSdk.AnalyticsStandIn.SentEvents, e => e.Name == "ui_screen" && e.Parameters.Values.Contains("screen_main_menu"));
        }

        [Fact]
        public void BattleWaitsForTheConnectionAndReconnectsAfterADrop()
        {
            Game.FreshBoot("Lobby");
            var lobby = Storage();
            var battle = Part<Button>(lobby.MainMenuView, "_battleGameButton");
            // Right after boot the battle button is disabled. It must become interactable within
            // 120 steps, together with the client being inside the Photon lobby.
            Assert.False(battle.interactable);

            Assert.True(Host.RunUntil(() => battle.interactable, 120));
            Assert.True(PhotonNetwork.insideLobby);
            // The bank is opened first so the test can check that a dropped connection closes it.
            Press(lobby.MainMenuView, "_bankShowButton");
            Host.Run(15);
            Assert.Equal(1f, CanvasGroupOf(lobby.ShopBankView).alpha);

            // After the drop, the battle button turns off within 5 steps and the bank closes back
            // to the main menu. The button comes back once the client is in the lobby again.
            PhotonNetwork.DropConnectionForTests();
            Assert.True(Host.RunUntil(() => !battle.interactable, 5));
            Host.Run(15);
            Assert.Equal(0f, CanvasGroupOf(lobby.ShopBankView).alpha);
            Assert.Equal(1f, CanvasGroupOf(lobby.MainMenuView).alpha);
            Assert.True(Host.RunUntil(() => battle.interactable, 120));
            Assert.True(PhotonNetwork.insideLobby);
        }

        [Fact]
        public void BattleOffersTheModesAndAModeMatchmakesIntoTheGameScene()
        {
            Game.FreshBoot("Lobby");
            var lobby = Connected();

            Press(lobby.MainMenuView, "_battleGameButton");
            Host.Run(15);
            Assert.Equal(1f, CanvasGroupOf(lobby.SelectModeView).alpha);
            // The start_battle ui_button event is matched on any parameter value, as on the main
            // menu screen.
            Assert.Contains(AnalyticsSdk.AnalyticsStandIn.SentEvents, e => e.Name == "ui_button" && e.Parameters.Values.Contains("start_battle"));

            Press(lobby.SelectModeView, "_deathmatchButton");
            Assert.True(Game.RunUntilScene("Game"));
            // The room's GameMode custom property carries the chosen mode's name.
            Assert.Equal("Deathmatch", PhotonNetwork.room.CustomProperties[RoomPropertyKeys.GameMode]);
        }

        [Fact]
        public void PolygonIsOfferedOnlyInADebugBuild()
        {
            Game.FreshBoot("Lobby");
            var lobby = Connected();
            // In a normal build the survival and deathmatch areas show, and the polygon area stays
            // hidden.
            Assert.True(Part<Transform>(lobby.SelectModeView, "_survivalModeAreaObject").gameObject.activeSelf);
            Assert.True(Part<Transform>(lobby.SelectModeView, "_deathmatchModeAreaObject").gameObject.activeSelf);
            Assert.False(Part<Transform>(lobby.SelectModeView, "_polygonModeAreaObject").gameObject.activeSelf);

            // The second boot wraps the config provider in DebugBuildConfig, so IsDebugBuild reads
            // true, and rebinds it in the shared container.
            Game.FreshBoot("Lobby", entryPoint =>
            {
                var debugBuild = new DebugBuildConfig(entryPoint.Resolve<IConfigsProvider<EConfigProperty>>());
                entryPoint.SharedContainer.Container.Rebind<IConfigsProvider<EConfigProperty>>().FromInstance(debugBuild);
            });
            lobby = Connected();
            Assert.True(Part<Transform>(lobby.SelectModeView, "_polygonModeAreaObject").gameObject.activeSelf);

            Press(lobby.MainMenuView, "_battleGameButton");
            Press(lobby.SelectModeView, "_polygonButton");
            // Polygon first puts the client in a room and then loads a scene named Polygon, which
            // is detected through the game log.
            Assert.True(Host.RunUntil(() => PhotonNetwork.inRoom, 10));
            Assert.Equal("Polygon", PhotonNetwork.room.CustomProperties[RoomPropertyKeys.GameMode]);
            Assert.True(Host.RunUntil(() => Game.Log.Contains("Scene loaded: Polygon"), 30));
        }

        [Fact]
        public void WindowFsmOnlyTakesItsTransitions()
        {
            Game.FreshBoot("Lobby");
            var lobby = Connected();

            // Bank is pressed while the mode selector is open. The window controller has no
            // SelectMode to ShopBank transition, so it logs that and keeps SelectMode shown.
            Press(lobby.MainMenuView, "_battleGameButton");
            Press(lobby.MainMenuView, "_bankShowButton");
            Host.Run(15);
            Assert.Equal(1f, CanvasGroupOf(lobby.SelectModeView).alpha);
            Assert.Equal(0f, CanvasGroupOf(lobby.ShopBankView).alpha);
            Assert.Contains(Game.Log, line => line.Contains("No transition from SelectMode to ShopBank"));

            // Closing the selector returns to the main menu, and from there the bank transition is
            // allowed: it hides the main menu while the tab bar frame stays.
            Press(lobby.SelectModeView, "_closeAreaButton");
            Host.Run(15);
            Assert.Equal(0f, CanvasGroupOf(lobby.SelectModeView).alpha);
            Assert.Equal(1f, CanvasGroupOf(lobby.MainMenuView).alpha);

            Press(lobby.MainMenuView, "_bankShowButton");
            Host.Run(15);
            Assert.Equal(1f, CanvasGroupOf(lobby.ShopBankView).alpha);
            Assert.Equal(0f, CanvasGroupOf(lobby.MainMenuView).alpha);
            Assert.Equal(1f, CanvasGroupOf(lobby.LobbyWindowsView).alpha);
        }

        [Fact]
        public void TabBarOpensTheShopTabTheABTestChoseAndComingSoonTabsWarn()
        {
            var game = Game.FreshBoot("Lobby");
            var lobby = Connected();
            // The tab buttons are a private array on the windows view, read by reflection.
            var tabs = Get<LobbyWindowButton[]>(lobby.LobbyWindowsView, "_windowButtons");
            var shopTab = tabs.Single(tab => tab.LobbyWindowType == ELobbyWindowType.ShopSkins);
            // Group 1 of the shop-first-tab test means the bank opens first, and any other group
            // means the skins shop.
            var shopFirst = game.Resolve<IABTestsGroupsStorage>().GetGroupOrCreateNew(EABTestType.LobbyShopFirstTabTest) == 1
                ? (Component)lobby.ShopBankView : lobby.ShopSkinsView;

            shopTab.Button.onClick.Invoke();
            Host.Run(15);
            Assert.Equal(1f, CanvasGroupOf(shopFirst).alpha);
            // The tab of the open window is disabled, while the main menu tab stays clickable.
            Assert.False(shopTab.Button.interactable);
            Assert.True(tabs.Single(tab => tab.LobbyWindowType == ELobbyWindowType.MainMenu).Button.interactable);

            // A coming-soon button keeps the main menu and opens a message box captioned WARNING.
            Get<Button[]>(lobby.LobbyWindowsView, "_commingSoonButtons")[0].onClick.Invoke();
            Host.Run(15);
            Assert.Equal(1f, CanvasGroupOf(lobby.MainMenuView).alpha);
            Assert.Equal(1f, CanvasGroupOf(lobby.MessageBoxControllerView).alpha);
            Assert.Equal("WARNING", Part<Text>(lobby.MessageBoxControllerView, "_captionText").text);
        }

        // The remote list leaves out the shop-first-tab test, so the player saved in its bank group opens the skins shop.
        [Fact]
        public void ARemoteABTestsListDecidesWhichTestsRun()
        {
            var lobby = OpenShopTabWithRemoteABTests(tampered: false);
            Assert.Equal(1f, CanvasGroupOf(lobby.ShopSkinsView).alpha);
            Assert.Equal(0f, CanvasGroupOf(lobby.ShopBankView).alpha);
        }

        [Fact]
        public void ARemoteFileThatFailsDecryptionIsRefusedForTheShippedList()
        {
            // A wrong hash gets the remote list refused, so the shipped list applies and the saved
            // group 1 opens the bank.
            var lobby = OpenShopTabWithRemoteABTests(tampered: true);
            Assert.Equal(1f, CanvasGroupOf(lobby.ShopBankView).alpha);
        }

        [Fact]
        public void MapSelectorCyclesThroughTheEnabledMaps()
        {
            Game.FreshBoot("Lobby");
            var selector = Storage().MapSelectorControllerView;
            // The first map shown is Desert Town with the Map01 icon.
            Assert.Equal("Desert Town", Part<Text>(selector, "_mapNameText").text);
            Assert.Equal("Map01", Part<Image>(selector, "_mapIcon").sprite.name);

            Press(selector, "_rightButton");
            Assert.Equal("Harbor", Part<Text>(selector, "_mapNameText").text);
            Assert.Equal("Docks, cranes and containers by the sea.", Part<Text>(selector, "_descriptionText").text);
            // Left from Desert Town wraps to Forest Base, and right from Forest Base wraps back to
            // Desert Town, so the selector cycles in both directions.
            Press(selector, "_leftButton");
            Press(selector, "_leftButton");
            Assert.Equal("Forest Base", Part<Text>(selector, "_mapNameText").text);
            Press(selector, "_rightButton");
            Assert.Equal("Desert Town", Part<Text>(selector, "_mapNameText").text);
        }

        [Fact]
        public void CustomRoomIsCreatedWithTheTypedNameTheModeAndTheMap()
        {
            var game = Game.FreshBoot("Lobby");
            var lobby = Connected();
            OpenRoomCreator(lobby);

            // The room name is typed straight into the field, survival is chosen, and the map
            // moves one step right to Harbor, key Map02.
            Part<InputField>(lobby.RoomCreatorControllerView, "_roomNameInputField").text = "Friends only";
            Press(lobby.RoomCreatorControllerView, "_survivalButton");
            Press(lobby.MapSelectorControllerView, "_rightButton");
            Press(lobby.RoomCreatorControllerView, "_createRoomButton");

            // The create button turns non-interactable right after the press, before the Game
            // scene loads.
            Assert.False(Part<Button>(lobby.RoomCreatorControllerView, "_createRoomButton").interactable);
            Assert.True(Game.RunUntilScene("Game"));
            Assert.Equal("Friends only", PhotonNetwork.room.Name);
            Assert.Equal("Survival", PhotonNetwork.room.CustomProperties[RoomPropertyKeys.GameMode]);
            Assert.Equal("Map02", PhotonNetwork.room.CustomProperties[RoomPropertyKeys.MapKey]);
            // Since the mode is survival, the room's max players equals the
            // MaxCharactersCountInSurvival config value.
            Assert.Equal(game.Resolve<IConfigsProvider<EConfigProperty>>().GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival), PhotonNetwork.room.MaxPlayers);
        }

        [Fact]
        public void CustomRoomThatCannotBeCreatedShowsAnErrorThatLeadsToLogin()
        {
            var game = Game.FreshBoot("Lobby");
            var lobby = Connected();
            OpenRoomCreator(lobby);

            // Disconnecting first makes the creation fail. The resulting box carries the
            // translated ERROR caption, and its cancel button leads to Login.
            PhotonNetwork.Disconnect();
            Press(lobby.RoomCreatorControllerView, "_createRoomButton");
            Host.Run(15);
            Assert.Equal(game.Resolve<ITranslator>().Get("ERROR"), Part<Text>(lobby.MessageBoxControllerView, "_captionText").text);
            Assert.Equal(1f, CanvasGroupOf(lobby.MessageBoxControllerView).alpha);

            Press(lobby.MessageBoxControllerView, "_cancelButton");
            Assert.True(Game.RunUntilScene("Login", 10));
        }

        [Fact]
        public void RoomListShowsOpenRoomsOnlyAndRefreshesEveryTwoSeconds()
        {
            // r1 is open with 3 of 8 players on Map02. r2, named Closed one, is full at 8 of 8 and
            // has its flag set. Only Alpha is expected as a row.
            var server = new ServerRooms(new NetworkRoomInfo("r1", "Alpha", "Map02", 8, 3, false), new NetworkRoomInfo("r2", "Closed one", "Map01", 8, 8, true));
            // With JoinSucceeds false, Use replaces only the rooms provider and leaves the joiner
            // as bound.
            Game.FreshBoot("Lobby", server.Use);
            var lobby = Connected();
            var selector = OpenRoomSelector(lobby);

            var row = Assert.Single(Rows(selector));
            Assert.Equal("Alpha", Part<Text>(row, "_roomNameText").text);
            // The row shows Harbor, the map's display name for key Map02, and the player count as
            // current/max, 3/8.
            Assert.Equal("Harbor", Part<Text>(row, "_mapNameText").text);
            Assert.Equal("3/8", Part<Text>(row, "_playerCountText").text);
            Assert.False(Part<Transform>(selector, "_noRoomsFoundText").gameObject.activeSelf);

            // GetRooms hands out this same list, so clearing it empties the next refresh, which
            // the 70 steps must reach.
            server.Rooms.Clear();
            Host.Run(70);
            Assert.Empty(Rows(selector));
            Assert.True(Part<Transform>(selector, "_noRoomsFoundText").gameObject.activeSelf);
        }

        [Fact]
        public void JoiningAListedRoomLoadsTheGameAndAVanishedRoomKeepsTheLobby()
        {
            var server = new ServerRooms(new NetworkRoomInfo("r1", "Alpha", "Map02", 8, 3, false));
            Game.FreshBoot("Lobby", server.Use);
            var lobby = Connected();
            var row = Rows(OpenRoomSelector(lobby)).Single();

            // With the joiner as bound, the click leaves the client in the Lobby and re-enables
            // the join button within 5 steps.
            Part<Button>(row, "_joinButton").onClick.Invoke();
            Host.Run(5);
            Assert.Equal("Lobby", Game.Scene);
            Assert.True(Part<Button>(row, "_joinButton").interactable);

            // A second boot with JoinSucceeds also rebinds the joiner. The click then reaches
            // JoinToRoom, which creates and enters r1 and records its id.
            server = new ServerRooms(new NetworkRoomInfo("r1", "Alpha", "Map02", 8, 3, false)) { JoinSucceeds = true };
            Game.FreshBoot("Lobby", server.Use);
            row = Rows(OpenRoomSelector(Connected())).Single();
            Part<Button>(row, "_joinButton").onClick.Invoke();
            Assert.True(Game.RunUntilScene("Game"));
            Assert.Equal("r1", server.Joined);
        }

        [Fact]
        public void SearchGameWindowIsOneOfTheLobbyWindows()
        {
            var game = Game.FreshBoot("Lobby");
            var lobby = Connected();
            var search = Object.FindObjectOfType<SerachGameView>();

            // The window is shown through the Lobby container's window controller. Pressing bank
            // then hides it like any other lobby window.
            SceneService<IWindowController<ELobbyWindowType>>(game).ShowWindow(ELobbyWindowType.SearchGame);
            Assert.Equal(1f, CanvasGroupOf(search).alpha);
            Press(lobby.MainMenuView, "_bankShowButton");
            Assert.Equal(0f, CanvasGroupOf(search).alpha);
        }

        [Fact]
        public void AvatarPreviewJumpsOnATapTurnsOnADragAndShootsInTheShotArea()
        {
            Game.FreshBoot("Lobby");
            var lobby = Connected();
            // The avatar model is the single active child of the avatar parent. It holds exactly
            // one weapon, which must be one of five prefabs once (Clone) is stripped from its
            // name.
            var model = lobby.LobbyAvatarControllerParent.Cast<Transform>().Single(child => child.gameObject.activeSelf);
            var weapon = model.GetComponentsInChildren<WeaponPoints>().Single().gameObject;
            Assert.Contains(weapon.name.Replace("(Clone)", ""), new[] { "M249", "SCARb", "MGLMK1S", "M82A1", "BenelliM4" });
            var input = lobby.LobbyAvatarInputView;
            var ground = model.position.y;

            // A tap with no drag lifts the model within one step, and within 30 more it is back at
            // its starting height to three decimals.
            input.OnPointerDown(Pointer(Vector2.zero));
            input.OnPointerUp(Pointer(Vector2.zero));
            Host.Run(1);
            Assert.True(model.position.y > ground);
            Host.Run(30);
            Assert.Equal(ground, model.position.y, 3);

            // The drag is framed by begin and end calls as the event system would send them. Only
            // the OnDrag event carries a delta, -60 on x, which leaves the yaw at 30 degrees.
            input.OnBeginDrag(Pointer(Vector2.zero));
            input.OnDrag(new PointerEventData(null) { position = Vector2.zero, delta = new Vector2(-60f, 0f) });
            Assert.Equal(30f, model.localEulerAngles.y, 1);
            input.OnEndDrag(Pointer(Vector2.zero));

            var flash = weapon.GetComponentInChildren<ShotFlashHolder>();
            // A press at x = 600 falls in the shot area and activates the weapon's flash holder at
            // once, without running the host.
            input.OnPointerDown(Pointer(new Vector2(600f, 0f)));
            Assert.True(Part<Transform>(flash, "_shotFlashHolder").gameObject.activeSelf);
        }

        /// <summary>
        /// Waits up to 2 for the Lobby scene, failing the test otherwise, then returns the first
        /// LobbyMonoBehaviourStorage found.
        /// </summary>
        private static LobbyMonoBehaviourStorage Storage()
        {
            Assert.True(Game.RunUntilScene("Lobby", 2));
            return Object.FindObjectOfType<LobbyMonoBehaviourStorage>();
        }

        /// <summary>
        /// Waits up to 120 host steps for the battle button to become interactable, the sign of
        /// being connected used throughout. The test fails if it never does.
        /// </summary>
        private static LobbyMonoBehaviourStorage Connected()
        {
            var lobby = Storage();
            Assert.True(Host.RunUntil(() => Part<Button>(lobby.MainMenuView, "_battleGameButton").interactable, 120));
            return lobby;
        }

        // Serves an A/B tests' list holding only the landing-area test from a remote data folder, encrypted as the game reads it,
        // to a player saved in the shop-first-tab test's bank group.
        private static LobbyMonoBehaviourStorage OpenShopTabWithRemoteABTests(bool tampered)
        {
            // Each call gets a new temporary folder. The finally block deletes it and clears the
            // variable, so later boots do not read it.
            var folder = Directory.CreateTempSubdirectory().FullName;
            var encrypt = new EncryptController("1073741824"); // PluginsBootstrapper's remote data password
            var data = encrypt.EncryptString("[{\"Id\":2,\"Name\":\"LandingAreaTimeTest\"}]");
            // The file holds Data and Hash. Hash is the salted MD5 of the encrypted data, or the
            // string 0 when tampered, which the game must refuse.
            File.WriteAllText(Path.Combine(folder, "ab_tests"), JsonSerializer.Serialize(new { Data = data, Hash = tampered ? "0" : encrypt.GetSaltMD5(data) }));
            // The folder is handed to the boot through the environment variable named by
            // FolderVariable.
            Environment.SetEnvironmentVariable(RemoteDataSdk.RemoteDataStandIn.FolderVariable, folder);
            try
            {
                Game.FreshBoot("Lobby", entryPoint =>
                {
                    // Group 1 is saved for test id 3 and the groups storage is reloaded, so the
                    // saved group is in place before the shop tab is clicked.
                    entryPoint.Resolve<IPlayerPrefsSecure>().SetString("ABTestsGroups", "[{\"Id\":3,\"GroupValue\":1}]");
                    entryPoint.Resolve<IABTestsGroupsStorage>().Load();
                });
                var lobby = Connected();
                Get<LobbyWindowButton[]>(lobby.LobbyWindowsView, "_windowButtons").Single(tab => tab.LobbyWindowType == ELobbyWindowType.ShopSkins).Button.onClick.Invoke();
                Host.Run(15);
                return lobby;
            }
            finally
            {
                Environment.SetEnvironmentVariable(RemoteDataSdk.RemoteDataStandIn.FolderVariable, null);
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Opens the room selector tab, presses its create button, and checks that the creator
        /// window is visible after 15 steps.
        /// </summary>
        private static void OpenRoomCreator(LobbyMonoBehaviourStorage lobby)
        {
            Press(OpenRoomSelector(lobby), "_createButton");
            Host.Run(15);
            Assert.Equal(1f, CanvasGroupOf(lobby.RoomCreatorControllerView).alpha);
        }

        /// <summary>
        /// Finds the room selector tab by its window type, clicks it, and waits 15 steps for the
        /// window to show.
        /// </summary>
        private static RoomSelectorControllerView OpenRoomSelector(LobbyMonoBehaviourStorage lobby)
        {
            Get<LobbyWindowButton[]>(lobby.LobbyWindowsView, "_windowButtons").Single(tab => tab.LobbyWindowType == ELobbyWindowType.RoomSelectorWindow).Button.onClick.Invoke();
            Host.Run(15);
            Assert.Equal(1f, CanvasGroupOf(lobby.RoomSelectorControllerView).alpha);
            return lobby.RoomSelectorControllerView;
        }

        /// <summary>
        /// Rows are the active children under _content, each read as a RoomRowView, so hidden rows
        /// are not counted.
        /// </summary>
        private static RoomRowView[] Rows(RoomSelectorControllerView selector)
        {
            return Part<Transform>(selector, "_content").Cast<Transform>().Where(child => child.gameObject.activeSelf)
                .Select(child => child.GetComponent<RoomRowView>()).ToArray();
        }

        /// <summary>
        /// A pointer event with no event system behind it, carrying only a position.
        /// </summary>
        private static PointerEventData Pointer(Vector2 position)
        {
            return new PointerEventData(null) { position = position };
        }

        /// <summary>
        /// Invokes onClick with no host steps afterwards, so callers add Host.Run where the effect
        /// takes time.
        /// </summary>
        private static void Press(Component view, string button)
        {
            Part<Button>(view, button).onClick.Invoke();
        }

        /// <summary>
        /// Returns component T of the named child, found by Transform.Find under the view. The
        /// child must exist, because Find gives null otherwise.
        /// </summary>
        private static T Part<T>(Component view, string name)
        {
            return view.transform.Find(name).GetComponent<T>();
        }

        private static CanvasGroup CanvasGroupOf(Component view)
        {
            return Part<CanvasGroup>(view, "_canvasGroup");
        }

        /// <summary>
        /// Strings of every active Text under the view, nested ones included.
        /// </summary>
        private static IEnumerable<string> Texts(Component view)
        {
            return view.GetComponentsInChildren<Text>().Select(text => text.text);
        }

        /// <summary>
        /// Reads a private instance field by reflection. The field must be declared on the target's
        /// runtime type, because private fields of a base class are not found this way.
        /// </summary>
        private static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        // The search window has no player's way in: it is reached through the Lobby's own container.
        private static T SceneService<T>(EntryPoint entryPoint)
        {
            // EntryPoint's _infrastructure object holds _container, the Zenject DiContainer that T
            // is resolved from.
            var infrastructure = Get<object>(entryPoint, "_infrastructure");
            return Get<Zenject.DiContainer>(infrastructure, "_container").Resolve<T>();
        }

        /// <summary>
        /// Forwards every call to the wrapped provider, except that IsDebugBuild always reads true.
        /// </summary>
        private class DebugBuildConfig : IConfigsProvider<EConfigProperty>
        {
            private readonly IConfigsProvider<EConfigProperty> _config;

            public DebugBuildConfig(IConfigsProvider<EConfigProperty> config) => _config = config;
            public void LoadData(string path) => _config.LoadData(path);
            public int GetIntegerValue(EConfigProperty property) => _config.GetIntegerValue(property);
            public float GetFloatValue(EConfigProperty property) => _config.GetFloatValue(property);
            public bool GetBooleanValue(EConfigProperty property) => property == EConfigProperty.IsDebugBuild || _config.GetBooleanValue(property);
        }

        // Other players' rooms, as the server lists them; a join enters the room on the Photon stand-in.
        private class ServerRooms : INetworkRoomsProvider, INetworkRoomJoiner<EGameMode>
        {
            /// <summary>
            /// The live list that GetRooms returns, so changing it changes what the next refresh
            /// sees.
            /// </summary>
            public readonly List<INetworkRoomInfo> Rooms;
            /// <summary>
            /// Read only in Use, so it must be set before the boot for the joiner to be replaced.
            /// </summary>
            public bool JoinSucceeds;
            /// <summary>
            /// Id of the room entered through JoinToRoom, or null until a join happens.
            /// </summary>
            public string Joined;

            public ServerRooms(params INetworkRoomInfo[] rooms) => Rooms = rooms.ToList();

            /// <summary>
            /// Passed as the boot callback. It always replaces the rooms provider, and it replaces
            /// the joiner only when JoinSucceeds is true.
            /// </summary>
            public void Use(EntryPoint entryPoint)
            {
                entryPoint.SharedContainer.Container.Rebind<INetworkRoomsProvider>().FromInstance(this);
                if (JoinSucceeds)
                    entryPoint.SharedContainer.Container.Rebind<INetworkRoomJoiner<EGameMode>>().FromInstance(this);
            }

            public IEnumerable<INetworkRoomInfo> GetRooms() => Rooms;

            /// <summary>
            /// Single requires the id to be listed exactly once. The room is created with that id,
            /// its max players and map, and the Deathmatch mode, then the id is recorded and
            /// success is reported at once.
            /// </summary>
            public void JoinToRoom(string roomId, Action<bool> resultCallback)
            {
                var room = Rooms.Single(info => info.Id == roomId);
                PhotonNetwork.CreateRoom(roomId, new RoomOptions
                {
                    MaxPlayers = (byte)room.MaxPlayers,
                    CustomRoomProperties = new ExitGames.Client.Photon.Hashtable { { RoomPropertyKeys.MapKey, room.MapKey }, { RoomPropertyKeys.GameMode, "Deathmatch" } }
                }, null);
                Joined = roomId;
                resultCallback(true);
            }

            /// <summary>
            /// Random joins always report failure.
            /// </summary>
            public void JoinToRandomRoom(EGameMode gameMode, string sqlFilter, Action<bool> resultCallback) => resultCallback(false);
            public void Dispose() { }
        }
    }
}
