/*
 * Collects the lobby scene's view components and the avatar controller's parent Transform in one
 * MonoBehaviour, so setup code reaches them through a single scene object. Each field is a public
 * reference assigned in the Unity Inspector and stays null if left unassigned. The class name is
 * spelled with Behaviour, unlike the other storages, so type lookups must use that exact name.
 */
using General.DailyTasks.Lobby.Views;
using General.MessageBox.Views;
using General.Offerwall.Common.Views;
using General.Shop.Bank.Views;
using General.Shop.Skins.Views;
using General.SettingsWindow.Views;
using GameCore.Lobby.CurrencyShop.Views;
using GameCore.Lobby.ItemAwardWindow.Views;
using GameCore.Lobby.Leagues.RankWindow.View;
using GameCore.Lobby.MainMenu.Views;
using GameCore.Lobby.PlayerInfo.Views;
using GameCore.Lobby.PurchaseInProgress.Views;
using GameCore.Lobby.LobbyAvatarInputController.Views;
using GameCore.Lobby.LobbyWindows.Views;
using GameCore.Lobby.MapSelector.Views;
using GameCore.Lobby.RoomCreator.Views;
using GameCore.Lobby.RoomSelector.Views;
using GameCore.Lobby.SelectMode.Views;
using UnityEngine;

namespace Infrastructures.MonoBehaviorStorages
{
    public class LobbyMonoBehaviourStorage : MonoBehaviour
    {
        /// <summary>
        /// Inspector assignments are stored by field name, so renaming a field drops its scene
        /// reference unless FormerlySerializedAs preserves it.
        /// </summary>
        public DailyTaskSkipMessageView DailyTaskSkipMessageView;
        public DailyTasksWindowView DailyTasksWindowView;
        public DrawBalanceView DrawBalanceView;
        public ItemAwardWindowView ItemAwardWindowView;
        public LobbyAvatarInputView LobbyAvatarInputView;
        public LobbyPlayerInfoView LobbyPlayerInfoView;
        public LobbyWindowsView LobbyWindowsView;
        public MainMenuView MainMenuView;
        public MapSelectorControllerView MapSelectorControllerView;
        public MessageBoxControllerView MessageBoxControllerView;
        /// <summary>
        /// Named OfferwallInfoView but typed OfferwallInfoLobbyView, matching the same field in the
        /// base storage.
        /// </summary>
        public OfferwallInfoLobbyView OfferwallInfoView;
        public OfferwallWindowView OfferwallWindowView;
        public PurchaseInProgressView PurchaseInProgressView;
        public RankWindowView RankWindowView;
        public RoomCreatorControllerView RoomCreatorControllerView;
        public RoomSelectorControllerView RoomSelectorControllerView;
        public SelectModeView SelectModeView;
        public SettingsControlsView SettingsControlsView;
        public SettingsGeneralView SettingsGeneralView;
        public SettingsLanguageView SettingsLanguageView;
        public SettingsServerView SettingsServerView;
        public SettingsViewFilterView SettingsViewFilterView;
        public ShopBankView ShopBankView;
        public ShopSkinsView ShopSkinsView;
        /// <summary>
        /// The only plain Transform here; every field above is a view component.
        /// </summary>
        public Transform LobbyAvatarControllerParent;
    }
}
