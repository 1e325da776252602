/*
 * Keeps the lobby player panel in step with shared player data. Whenever the shared data changes,
 * it pushes the nickname and danger value to the view and also sends the nickname to the network
 * connector. On a language change it asks the view to retranslate. It hands its translator to the
 * view when the binder is set.
 */
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using GameCore.Lobby.PlayerInfo.Enums;
using GameCore.Lobby.PlayerInfo.Interfaces;
using GameCore.Shared;
using Network.Interfaces;
using System;

namespace GameCore.Lobby.PlayerInfo.Controllers
{
    public class LobbyPlayerInfoController : ILobbyPlayerInfo, ILogic<ELobbyPlayerInfoLogicUnit>, IDisposable
    {
        private readonly SharedData _sharedData;
        private readonly ITranslator _translator;
        private readonly INetworkConnector _networkConnector;

        private IBinder<ELobbyPlayerInfoLogicUnit> _binder;

        public LobbyPlayerInfoController(
            SharedData sharedData,
            ITranslator translator,
            INetworkConnector networkConnector)
        {
            _sharedData = sharedData;
            _translator = translator;
            _networkConnector = networkConnector;
            // Both subscriptions start in the constructor, but the handlers use the binder, so
            // BinderInitialize has to run before the first change event. Dispose removes both
            // subscriptions.
            _sharedData.OnChange += OnSharedDataChange;
            _translator.OnLanguageChange += OnLanguageChange;
        }

        public void BinderInitialize(IBinder<ELobbyPlayerInfoLogicUnit> binder)
        {
            _binder = binder;
            _binder.InvokeEvent(ELobbyPlayerInfoLogicUnit.SetTranslator, _translator);
        }

        private void OnSharedDataChange()
        {
            SetNickname(_sharedData.PlayerNickname);
            _networkConnector.SetNickname(_sharedData.PlayerNickname);
            SetDanger(_sharedData.PlayerDangerPublic);
        }

        private void OnLanguageChange()
        {
            _binder.InvokeEvent(ELobbyPlayerInfoLogicUnit.Retranslate, null);
        }

        public void SetNickname(string nickname)
        {
            // Sends the nickname currently held in shared data.
            _binder.InvokeEvent(ELobbyPlayerInfoLogicUnit.SetNickname, _sharedData.PlayerNickname);
        }

        public void SetDanger(int danger)
        {
            _binder.InvokeEvent(ELobbyPlayerInfoLogicUnit.SetDanger, danger);
        }

        public void Dispose()
        {
            _sharedData.OnChange -= OnSharedDataChange;
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }
}
