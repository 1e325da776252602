/*
 * Collects the game scene's view components, spawn point provider views and a few Transforms in
 * one MonoBehaviour, giving setup code a single scene object to reach them through. All fields are
 * public serialized references assigned in the Unity Inspector, and they are null if left
 * unassigned. Several view types here, such as the HUD, input, inventory, message box and settings
 * views, also appear in the base storage, but each scene's object holds its own instances.
 */
using GameCore.Game.Common.Characters.Bots.BotManagerUi.Views;
using GameCore.Game.Common.DamageIndicator.View;
using GameCore.Game.Common.Map.FullScreen.Views;
using GameCore.Game.Common.Map.Radar.View;
using GameCore.Game.Common.SpawnPoints.Views;
using GameCore.Game.Common.TabMenu.Views;
using GameCore.Game.Survival.DeathArea.Views;
using GameCore.Game.Survival.SpawnPoints.Views;
using General.MessageBox.Views;
using General.Offerwall.Common.Views;
using General.ScreenFade.Views;
using General.SettingsWindow.Views;
using UnityEngine;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using GameCore.Game.Common.KillCamera.View;
using GameCore.Game.Polygon.SpawnPoints.Views;
using GameCore.Game.Common.Inventory.AidKits.Views;
using GameCore.Game.Common.BattleResults.Views;
using GameCore.Game.Common.Characters.Decals.Views;
using GameCore.Game.Common.GameEventsInfo.Views;
using GameCore.Game.Common.GameRound.Views;
using GameCore.Game.Common.GameSceneLogic.Views;
using GameCore.Game.Common.HudController.Views;
using GameCore.Game.Common.InputController.Views;
using GameCore.Game.Common.Inventory.InventoryWindow.Views;
using GameCore.Game.Common.Characters.Player.PlayerInfo;
using GameCore.Game.Common.PlayersTable.Views;

namespace Infrastructures.MonoBehaviorStorages
{
    public class GameMonoBehaviorStorage : MonoBehaviour
    {
        /// <summary>
        /// Unity keys each Inspector assignment by field name, so renaming a field loses the
        /// reference in the scene unless FormerlySerializedAs carries it over.
        /// </summary>
        public AidKitsView AidKitsView;
        public BattleResultsPersonView BattleResultsPersonView;
        public BattleResultsView BattleResultsView;
        public BotManagerUiView BotManagerUiView;
        public DamageIndicatorView DamageIndicatorView;
        public DeathAreaView DeathAreaView;
        public DecalControllerView DecalControllerView;
        public FullScreenMapView FullScreenMapView;
        public GameEventsInfoView GameEventsInfoView;
        /// <summary>
        /// Field name and type differ here and on the next line: GameRoundLandingAreaView and
        /// GameRoundView are stored under timer names, and the serialized link follows those names.
        /// </summary>
        public GameRoundLandingAreaView GameRoundLandingAreaTimerView;
        public GameRoundView GameRoundTimerView;
        public GameSceneLogicView GameSceneLogicView;
        public HudControllerView HudControllerView;
        public InputControllerView InputControllerView;
        public InventoryWindowView InventoryWindowView;
        public KillCameraView KillCameraView;
        public MessageBoxControllerView MessageBoxControllerView;
        /// <summary>
        /// Uses the game variant of the offerwall info view, where the base and lobby storages use
        /// OfferwallInfoLobbyView.
        /// </summary>
        public OfferwallInfoGameView OfferwallInfoGameView;
        public OfferwallWindowView OfferwallWindowView;
        public PlayerInfoView PlayerInfoView;
        public PlayersTableControllerView PlayersTableControllerView;
        public RadarView RadarView;
        public ScreenFadeView ScreenFadeView;
        public SettingsControlsView SettingsControlsView;
        public SettingsGeneralView SettingsGeneralView;
        /// <summary>
        /// Each spawn point provider type gets its own field, so every provider view in the scene
        /// must be dragged in separately.
        /// </summary>
        public SpawnPointProviderAirplaneView SpawnPointProviderAirplaneView;
        public SpawnPointProviderBarrelsView SpawnPointProviderBarrelsView;
        public SpawnPointProviderDropItemView SpawnPointProviderDropItemView;
        public SpawnPointProviderLandingAreaView SpawnPointProviderLandingAreaView;
        public SpawnPointProviderPlayerView SpawnPointProviderPlayerView;
        public SpawnPointProviderPolygonView SpawnPointProviderPolygonView;
        public SpawnPointProviderWalkingCameraView SpawnPointProviderWalkingCameraView;
        public TabMenuControllerView TabMenuControllerView;
        public TakeBackpackWindowView TakeBackpackWindowView;
        /// <summary>
        /// Two Transform references named for opposite corners. They are assigned in the Inspector
        /// like the views above.
        /// </summary>
        public Transform MapPointNorthEast;
        public Transform MapPointSouthWest;
        public Transform WeaponSelectorParent;
    }
}
