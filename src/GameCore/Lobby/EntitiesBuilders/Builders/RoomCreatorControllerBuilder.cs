/*
 * Sets what happens when the room creator asks for a new room. The lobby is blocked, and a network
 * room is created or joined with the current map, the mode's player limit from config, a
 * SharedData value and the A/B test group id. On success the scene for that mode is loaded. On
 * failure a translated error box appears, and its OK button leads to the Login scene. Build only
 * registers the handler, which then runs each time the room creator calls it.
 */
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Extensions.StateController.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using GameCore.Lobby.EntitiesBuilders.Interfaces;
using GameCore.Lobby.MapSelector.Interfaces;
using General.Enums;
using General.MessageBox.Interfaces;
using Network.Interfaces;
using GameCore.Lobby.RoomCreator.Interfaces;
using GameCore.Shared;
using General.ABTests.Interfaces;

namespace GameCore.Lobby.EntitiesBuilders.Builders
{
    internal class RoomCreatorControllerBuilder: IRoomCreatorControllerBuilder
    {
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        private readonly IMapSelector _mapSelector;
        private readonly IMessageBox _messageBox;
        private readonly INetworkRoomCreator<EGameMode> _networkRoomCreator;
        private readonly IRoomCreatorController _roomCreatorController;
        private readonly ISceneNavigation<ESceneType> _sceneNavigation;
        private readonly IStateController<ELobbyState> _stateController;
        private readonly ITranslator _translator;
        private readonly IABTestLandingAreaTime _aBTestLandingAreaTime;
        private readonly SharedData _sharedData;

        public RoomCreatorControllerBuilder(IRoomCreatorController roomCreatorController,
                                            IConfigsProvider<EConfigProperty> configsProvider,
                                            IStateController<ELobbyState> stateController,
                                            INetworkRoomCreator<EGameMode> networkRoomCreator,
                                            IMapSelector mapSelector,
                                            ISceneNavigation<ESceneType> sceneNavigation,
                                            SharedData sharedData,
                                            ITranslator translator,
                                            IMessageBox messageBox,
                                            IABTestLandingAreaTime aBTestLandingAreaTime)
        {
            _configsProvider = configsProvider;
            _mapSelector = mapSelector;
            _messageBox = messageBox;
            _networkRoomCreator = networkRoomCreator;
            _roomCreatorController = roomCreatorController;
            _sceneNavigation = sceneNavigation;
            _sharedData = sharedData;
            _stateController = stateController;
            _translator = translator;
            _aBTestLandingAreaTime = aBTestLandingAreaTime;
        }
        
        public void Build()
        {
            // Maps each mode to the config key holding its player limit; a mode outside these
            // three throws KeyNotFoundException at the lookup below.
            var maxPlayersCountConfigsDictionary = new System.Collections.Generic.Dictionary<EGameMode, EConfigProperty>
            {
                { EGameMode.Deathmatch, EConfigProperty.MaxCharactersCountInDeathmatch },
                { EGameMode.Survival, EConfigProperty.MaxCharactersCountInSurvival },
                { EGameMode.Polygon, EConfigProperty.MaxCharactersCountInPolygon },
            };
            
            _roomCreatorController.SetOnCreateRoom((roomName, gameMode) => {
                // Polygon has its own scene; every other mode loads the Game scene.
                var sceneForLoading = gameMode == EGameMode.Polygon ? ESceneType.Polygon : ESceneType.Game;
                // Blocked is entered before the network call, and nothing here moves the state
                // back; the failure path leaves for Login instead.
                _stateController.Advance(ELobbyState.Blocked);
                // The map key is sent in its string form.
                var map = _mapSelector.GetCurrentMapKey();
                // The player limit is read from config on each call, using this mode's key, e.g.
                // Survival reads MaxCharactersCountInSurvival.
                _networkRoomCreator.CreateJoinRoom(roomName, map.ToString(),
                    _configsProvider.GetIntegerValue(maxPlayersCountConfigsDictionary[gameMode]), gameMode,
                    _sharedData.PlayerDangerInternal, _aBTestLandingAreaTime.GroupId, result => {
                        if (result) {
                            // A true result loads the chosen scene asynchronously; the scene was
                            // picked before the call, from the mode.
                            _sceneNavigation.LoadSceneAsync(sceneForLoading);
                        } else {
                            // Title, body and button label are translation keys looked up at
                            // failure time; the single OK button loads Login synchronously.
                            _messageBox.ShowMessage(_translator.Get("ERROR"),
                                _translator.Get("CONNECTION_FAILED"),
                                () => _sceneNavigation.LoadScene(ESceneType.Login),
                                _translator.Get("OK"));
                        }
                    });
            });
        }
    }
}
