/*
 * Sets up the lobby's connection handling: connecting to the best of six cloud regions,
 * reconnecting after a disconnect, and changing the disconnect background timeout while an ad is
 * open. During each connection attempt the main menu's battle button is disabled, and the connect
 * callback enables it again. The same region list is also passed to the server settings
 * controller.
 */
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.PluginWrappers.Advertisings.Interfaces;
using GameCore.Lobby.Enums;
using GameCore.Lobby.MainMenu.Interfaces;
using General.AutoConnector.Interfaces;
using General.Enums;
using Network.Interfaces;
using General.SettingsWindow.Interfaces;
using GameCore.Lobby.EntitiesBuilders.Interfaces;

namespace GameCore.Lobby.EntitiesBuilders.Builders
{
    public class NetworkUiLobbyBuilder: INetworkUiBuilder
    {
        private readonly IAds _ads;
        private readonly IAutoConnector _autoConnector;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        private readonly IMainMenuController _menuController;
        private readonly INetworkConnector _networkConnector;
        private readonly INetworkDiconnectObserver _networkDiconnectObserver;
        private readonly ISettingsServerController _settingsServerController;
        private readonly IWindowFSM<ELobbyWindowType> _windowFSM;

        public NetworkUiLobbyBuilder(
            IConfigsProvider<EConfigProperty> configsProvider,
            INetworkDiconnectObserver networkDiconnectObserver,
            INetworkConnector networkConnector,
            IAds ads,
            ISettingsServerController settingsServerController,
            IAutoConnector autoConnector,
            IMainMenuController menuController,
            IWindowFSM<ELobbyWindowType> windowFSM)
        {
            _ads = ads;
            _autoConnector = autoConnector;
            _configsProvider = configsProvider;
            _menuController = menuController;
            _networkConnector = networkConnector;
            _networkDiconnectObserver = networkDiconnectObserver;
            _settingsServerController = settingsServerController;
            _windowFSM = windowFSM;
        }

        public void Build()
        {
            // A single list shared by the first connect, every reconnect and the settings
            // controller, so all three work with the same regions.
            CloudRegionCode[] regions = new[] {
                CloudRegionCode.asia,
                CloudRegionCode.ru,
                CloudRegionCode.eu,
                CloudRegionCode.us,
                CloudRegionCode.jp,
                CloudRegionCode.cae,
            };
                
            // If the lobby is already joined, no connection is started and the battle button is
            // left as it is.
            if (!_networkConnector.JoinedInLobby)
            {
                _windowFSM.Advance(ELobbyWindowType.MainMenu);
                _menuController.SetBattleButtonInteractable(false);
                _autoConnector.ConnectToBestServer(regions
                    , () => _menuController.SetBattleButtonInteractable(true));
            }

            // Read once here; the ad handler below restores this value when an ad closes.
            float disconnectPauseTimeout = _configsProvider.GetFloatValue(EConfigProperty.DisconnectApplicationPauseTimeoutLobby);
            _networkDiconnectObserver.SetDisconnectBackgroundTimeout(disconnectPauseTimeout);

            // Captured by the callbacks below: it is true while a reconnect is underway, so
            // repeated disconnect notifications do not start a second one, and the connect
            // callback clears it.
            bool disconnected = false;
            _networkDiconnectObserver.SetDisconnectCallback(() => {

                if (!disconnected)
                {
                    // Returns to the main menu and locks the battle button until the new
                    // connection succeeds.
                    _windowFSM.Advance(ELobbyWindowType.MainMenu);
                    _menuController.SetBattleButtonInteractable(false);
                    _autoConnector.ConnectToBestServer(regions, () => {
                        _menuController.SetBattleButtonInteractable(true);
                        disconnected = false;
                    });
                    disconnected = true;
                }
            });
            
            _ads.SetOnShowAd(adIsOpen =>
            {
                if (adIsOpen)
                {
                    // While an ad is open the timeout is set to float.MaxValue, so it is
                    // effectively never reached during the ad.
                    _networkDiconnectObserver.SetDisconnectBackgroundTimeout(float.MaxValue);
                }
                else
                {
                    _networkDiconnectObserver.SetDisconnectBackgroundTimeout(disconnectPauseTimeout);
                }
            });

            // Called last, after all network callbacks are in place.
            _settingsServerController.InitializeRegions(regions);
        }
    }
}
