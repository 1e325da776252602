/*
 * Collects the base scene's view components and anchor Transforms in one MonoBehaviour, so setup
 * code can reach them through a single scene object. Every field is a public serialized reference
 * assigned in the Unity Inspector, and a field left unassigned stays null at runtime. Many of
 * these view types also appear in the lobby and game storages, but each scene's storage refers to
 * its own instances.
 */
using GameCore.Base.Dialogues.Views;
using GameCore.Base.WeaponSeeker.Views;
using GameCore.Base.BaseWindows.Views;
using GameCore.Lobby.CurrencyShop.Views;
using GameCore.Lobby.Leagues.RankWindow.View;
using GameCore.Lobby.PlayerInfo.Views;
using General.DailyTasks.Lobby.Views;
using General.MessageBox.Views;
using General.Offerwall.Common.Views;
using General.ScreenFade.Views;
using General.SettingsWindow.Views;
using GameCore.Base.TriggersControllers.Views;
using GameCore.Game.Common.Inventory.InventoryWindow.Views;
using GameCore.Game.Common.SpawnPoints.Views;
using GameCore.Game.Common.HudController.Views;
using GameCore.Game.Common.InputController.Views;
using GameCore.Lobby.ItemAwardWindow.Views;
using GameCore.Lobby.MainMenu.Views;
using GameCore.Lobby.PurchaseInProgress.Views;
using General.Shop.Bank.Views;
using General.Shop.Skins.Views;
using UnityEngine;
using GameCore.Base.SpawnPointsProviderWeaponObjects.Views;

namespace Infrastructures.MonoBehaviorStorages
{
    public class BaseMonoBehaviorStorage : MonoBehaviour
    {
        /// <summary>
        /// Unity stores Inspector assignments under the field name, so renaming any of these fields
        /// drops the assigned reference unless it is reassigned or migrated with
        /// FormerlySerializedAs.
        /// </summary>
        public BasePlaceTriggerView BasePlaceTriggerView;
        public SpawnPointProviderWalkingCameraView SpawnPointProviderWalkingCameraView;
        public WeaponSeekerView WeaponSeekerView;
        public SpawnPointProviderPlayerView SpawnPointProviderPlayerView;
        public SpawnPointProviderWeaponObjectsView SpawnPointProviderWeaponObjectsView;
        public BaseWindowsView BaseWindowsView;
        public DailyTaskSkipMessageView DailyTaskSkipMessageView;
        public DailyTasksWindowView DailyTasksWindowView;
        public DialoguesView DialoguesView;
        public DrawBalanceView DrawBalanceView;
        public HudControllerView HudControllerView;
        public InputControllerView InputControllerView;
        public InventoryWindowView InventoryWindowView;
        public ItemAwardWindowView ItemAwardWindowView;
        public LobbyPlayerInfoView LobbyPlayerInfoView;
        public MainMenuView MainMenuView;
        public MessageBoxControllerView MessageBoxControllerView;
        /// <summary>
        /// The field name differs from its type, OfferwallInfoLobbyView, and the serialized link
        /// follows the name.
        /// </summary>
        public OfferwallInfoLobbyView OfferwallInfoView;
        public OfferwallWindowView OfferwallWindowView;
        public PurchaseInProgressView PurchaseInProgressView;
        public RankWindowView RankWindowView;
        public ScreenFadeView ScreenFadeView;
        public SettingsControlsView SettingsControlsView;
        public SettingsGeneralView SettingsGeneralView;
        public SettingsLanguageView SettingsLanguageView;
        public SettingsServerView SettingsServerView;
        public SettingsViewFilterView SettingsViewFilterView;
        public ShopBankView ShopBankView;
        public ShopSkinsView ShopSkinsView;
        /// <summary>
        /// The remaining fields hold plain Transforms rather than view components. They are
        /// assigned in the Inspector the same way.
        /// </summary>
        public Transform RankCameraParent;
        public Transform ShopBankCameraParent;
        public Transform ShopSkinsCameraParent;
        public Transform WeaponObjectParent;
        public Transform WeaponSelectorParent;
    }
}
