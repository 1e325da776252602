/*
 * Handles the local client's forced exit from a match and keeps a camera running when the local
 * player object goes away. Build stores the player and subscribes OnPlayerDispose to its OnDispose
 * event. That handler clears the stored player, so a later Disconnect skips hiding it. Disconnect
 * reports the battle end to analytics and locks input. It then hides the player, the HUD and
 * remote humans, removes bots and ends both round controllers. Unless the battle results screen is
 * open, it shows an error box whose button loads the Login scene.
 */
using UnityEngine;
using Zenject;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class DisconnectEventBuilder : Interfaces.IDisconnectEventBuilder, System.IDisposable
    {
        /// <summary>
        /// Collaborators assigned once in the constructor and never replaced afterwards.
        /// </summary>
        private Common.InputController.Interfaces.IInputController _inputController;
        private Common.Characters.Bots.Interfaces.IBotManager _botManager;
        private Common.Characters.CharacterStorage.Interfaces.ICharactersStorage _charactersStorage;
        private Common.BattleResults.Interfaces.IBattleResultsController _battleResultsController;
        private General.AnalyticsEvents.Interfaces.IAnalyticsEvents _analyticsEvents;

        private Common.GameRound.Interfaces.IGameRoundController _gameRoundController;
        private General.MessageBox.Interfaces.IMessageBox _messageBox;
        private Engine.Extensions.SceneNavigation.Interfaces.ISceneNavigation<General.Enums.ESceneType> _sceneNavigation;

        private Common.SpawnPoints.Interfaces.ISpawnPointProviderWalkingCamera _pointProviderWalkingCamera;
        private Common.KillCamera.Interface.IKillCameraController _killCameraController;
        private Common.HudController.Interfaces.IHudController _hudController;
        private Engine.Extensions.ConfigsProvider.Interfaces.IConfigsProvider<General.Enums.EConfigProperty> _configsProvider;
        private Common.GameRound.Interfaces.IGameRoundLandingAreaController _gameRoundLandingAreaController;
        private Common.WalkingCamera.Interfaces.IWalkingCamera _walkingCamera;
        private Engine.PluginWrappers.Localization.Interfaces.ITranslator _translator;
        private General.ScreenFade.Interfaces.IScreenFadeController _screenFadeController;
        private Engine.Extensions.WindowFSM.Interfaces.IWindowFSM<Common.Enums.EGameWindowType> _windowFSM;

        /// <summary>
        /// Set by Build and cleared by OnPlayerDispose and Dispose; Disconnect treats null as no
        /// player to hide.
        /// </summary>
        private Characters.Player.Interfaces.IPlayer _player;

        public DisconnectEventBuilder(Common.InputController.Interfaces.IInputController inputController, 
            Common.Characters.Bots.Interfaces.IBotManager botManager, 
            Common.Characters.CharacterStorage.Interfaces.ICharactersStorage charactersStorage,
            Common.BattleResults.Interfaces.IBattleResultsController battleResultsController, 
            General.AnalyticsEvents.Interfaces.IAnalyticsEvents analyticsEvents, 
            Common.GameRound.Interfaces.IGameRoundController gameRoundController, 
            General.MessageBox.Interfaces.IMessageBox messageBox, 
            Engine.Extensions.SceneNavigation.Interfaces.ISceneNavigation<General.Enums.ESceneType> sceneNavigation, 
            Common.SpawnPoints.Interfaces.ISpawnPointProviderWalkingCamera pointProviderWalkingCamera, 
            Common.KillCamera.Interface.IKillCameraController killCameraController, 
            Common.HudController.Interfaces.IHudController hudController,
            Engine.Extensions.ConfigsProvider.Interfaces.IConfigsProvider<General.Enums.EConfigProperty> configsProvider,
            Common.GameRound.Interfaces.IGameRoundLandingAreaController gameRoundLandingAreaController,
            Common.WalkingCamera.Interfaces.IWalkingCamera walkingCamera, 
            Engine.PluginWrappers.Localization.Interfaces.ITranslator translator, 
            General.ScreenFade.Interfaces.IScreenFadeController screenFadeController,
            Engine.Extensions.WindowFSM.Interfaces.IWindowFSM<Common.Enums.EGameWindowType> windowFSM)
        {
            _analyticsEvents = analyticsEvents;
            _battleResultsController = battleResultsController;
            _botManager = botManager;
            _charactersStorage = charactersStorage;
            _configsProvider = configsProvider;
            _gameRoundController = gameRoundController;
            _gameRoundLandingAreaController = gameRoundLandingAreaController;
            _hudController = hudController;
            _inputController = inputController;
            _killCameraController = killCameraController;
            _messageBox = messageBox;
            _pointProviderWalkingCamera = pointProviderWalkingCamera;
            _sceneNavigation = sceneNavigation;
            _screenFadeController = screenFadeController;
            _translator = translator;
            _walkingCamera = walkingCamera;
            _windowFSM = windowFSM;
        }

        /// <summary>
        /// Must run before the player is disposed for OnPlayerDispose to fire; each call adds
        /// another subscription to the player's OnDispose.
        /// </summary>
        public void Build(Characters.Player.Interfaces.IPlayer player)
        {
            _player = player;

            _player.OnDispose += OnPlayerDispose;
        }

        public void Disconnect()
        {
            // Analytics are sent only while the battle results screen is closed, so a disconnect
            // after results appear is not reported as a battle finish.
            if(_battleResultsController.IsOpen == false)
            {
                // The bot count is read here, before RemoveAllBots clears the bots further down in
                // this method.
                var currentBotsCount = _botManager.BotsCount;

                // Player count is the mode's configured character cap minus current bots, e.g. a
                // Survival cap of 20 with 5 bots gives 15; every mode other than Survival uses the
                // Deathmatch cap.
                var playersCount = _gameRoundController.CurrentGameMode == General.Enums.EGameMode.Survival
                    ? _configsProvider.GetIntegerValue(General.Enums.EConfigProperty.MaxCharactersCountInSurvival) - currentBotsCount
                    : _configsProvider.GetIntegerValue(General.Enums.EConfigProperty.MaxCharactersCountInDeathmatch) - currentBotsCount;

                _analyticsEvents.AnalyticsBattleFinishController.SetBalance(currentBotsCount, playersCount);
                // Reports the finish as a disconnect with no player result and passes zero for
                // both numeric arguments.
                _analyticsEvents.SendEventBattleFinish(General.AnalyticsEvents.Enums.EBattleFinishReason.Disconnect, General.AnalyticsEvents.Enums.EBattleFinishPlayerResult.NoResult, 0, 0);
            }

            // Unlocks the cursor and blocks gameplay input while the match is torn down.
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);

            // Null once OnPlayerDispose has run, in which case the local avatar and weapons are
            // not touched here.
            if (_player != null)
            {
                _player.AvatarsContainer.AvatarController.SetVisible(false);
                _player.WeaponsContainer.SetWeaponsVisibleState(false);
                // Null-conditional because the player may hold no current weapon.
                _player.WeaponsContainer.CurrentWeapon?.SetVisible(false);
                _player.WeaponsContainer.CurrentWeapon?.SetVisibleHands(false);
            }

            _hudController.HideAllElements();
            // Bots are removed outright, which is why the loop below only hides remote human
            // characters.
            _botManager.RemoveAllBots();
            _gameRoundController.GameOver();
            _gameRoundLandingAreaController.GameOver();

            foreach (var character in _charactersStorage.GetCharacters())
            {
                // Skips bots and the local character; only other players' models and held weapons
                // are hidden.
                if (character.IsBot == false && character.IsLocal == false)
                {
                    character.Model.SetVisible(false);
                    character.WeaponsContainer.CurrentWeapon?.SetVisible(false);
                    character.WeaponsContainer.CurrentWeapon?.SetVisibleHands(false);
                }
            }

            // IsOpen is read again after the GameOver calls, so the dialog depends on the results
            // screen state at this point, not at the start of the method.
            if (_battleResultsController.IsOpen == false)
            {
                // The OK callback is the only route from here to the Login scene; title, text and
                // button label come from translation keys.
                _messageBox.ShowMessage(_translator.Get("ERROR"), _translator.Get("DICTONNECT_BY_CLIENT"),
                    () => { _sceneNavigation.LoadSceneAsync(General.Enums.ESceneType.Login); }, _translator.Get("OK"));

                // Moves the window state machine to NothingWindow, then repeats the cursor and
                // input lock after that switch.
                _windowFSM.Advance(Common.Enums.EGameWindowType.NothingWindow);
                _inputController.SetCursorLockState(false);
                _inputController.SetInputLockState(true);
            }
        }

        /// <summary>
        /// Unsubscribes itself so it runs once per subscription, detaches the avatar camera while
        /// the player is still reachable, then forgets the player.
        /// </summary>
        private void OnPlayerDispose()
        {
            _player.OnDispose -= OnPlayerDispose;
            _player.AvatarsContainer.AvatarCameraController?.SetCameraParent(null);
            _player = null;

            // A kill camera on screen is just stopped; otherwise a walking camera flies from a
            // random airplane spawn point and, when it ends, starts a long fade only if the screen
            // is currently unfaded.
            if (_killCameraController.IsShowing)
            {
                _killCameraController.StopAndHide();
            }
            else
            {
                var walkingCamSpawnPoint = _pointProviderWalkingCamera.GetRandomAirplaneSpawnPoint();

                _walkingCamera.Play(walkingCamSpawnPoint, () =>
                {
                    if (_screenFadeController.IsUnfaded) 
                        _screenFadeController.BeginLongFade(null);
                });
            }
        }

        /// <summary>
        /// Only clears the stored player reference.
        /// </summary>
        public void Dispose()
        {
            _player = null;
        }
    }
}
