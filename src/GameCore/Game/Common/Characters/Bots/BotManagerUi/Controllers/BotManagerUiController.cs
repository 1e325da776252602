/*
 * Connects the bot-count UI to the bot manager: add and remove commands arriving through the
 * binder change the bots and are answered with the manager's resulting count. The constructor
 * subscribes to master-change and language-change events, and Dispose unsubscribes them.
 * BinderInitialize must run before Initialize or either event fires, because those paths use the
 * binder without a null check; it also hands the translator to the view. Initialize enables or
 * disables the buttons depending on whether the local player is master.
 */
using GameCore.Game.Common.Characters.Bots.BotManagerUi.Enums;
using GameCore.Game.Common.Characters.Bots.BotManagerUi.Interfaces;
using Network.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using System;
using GameCore.Game.Common.Characters.Bots.Interfaces;

namespace GameCore.Game.Common.Characters.Bots.BotManagerUi.Controllers
{
    public class BotManagerUiController : IBotManagerUi, ILogic<EBotManagerUiLogicUnit>, IDisposable
    {
        private readonly IBotManager _botManager;
        private readonly INetworkEventSystem _networkEventSystem;
        private readonly ITranslator _translator;

        private IBinder<EBotManagerUiLogicUnit> _binder;

        public BotManagerUiController(IBotManager botManager, INetworkEventSystem networkEventSystem, ITranslator translator)
        {
            _botManager = botManager;
            _networkEventSystem = networkEventSystem;
            _translator = translator;
            _networkEventSystem.OnChangeMaster += OnChangeMaster;
            _translator.OnLanguageChange += OnLanguageChange;
        }

        public void BinderInitialize(IBinder<EBotManagerUiLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EBotManagerUiLogicUnit.AddBot, AddBot);
            _binder.AddListenerObject(EBotManagerUiLogicUnit.RemoveBot, RemoveBot);
            _binder.AddListenerObject(EBotManagerUiLogicUnit.RemoveAllBots, RemoveAllBots);

            // The view needs the translator before any count text is formatted.
            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetTranslator, _translator);
        }

        public void Initialize()
        {
            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetButtonsActiveState, _networkEventSystem.LocalPlayerIsMaster);
        }

        private void OnChangeMaster(int playerId)
        {
            // This only enables the buttons when the local player has become master; nothing here
            // disables them.
            if (_networkEventSystem.LocalPlayerIsMaster) _binder.InvokeEvent(EBotManagerUiLogicUnit.SetButtonsActiveState, true);
        }

        private void OnLanguageChange()
        {
            _binder.InvokeEvent(EBotManagerUiLogicUnit.Retranslate, null);
        }

        private void AddBot(object someObject)
        {
            // Zero or negative counts run no iterations but still refresh the display.
            var botsCount = (int)someObject;
            for (var i = 0; i < botsCount; i++)
                _botManager.CreateSpawnDetmatchBot(true);
            
            // This reports the manager's actual count rather than adding the requested number.
            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetNumberOfBots, _botManager.BotsCount);
        }

        private void RemoveBot(object someObject)
        {
            var botsCount = (int)someObject;
            for (var i = 0; i < botsCount; i++)
                _botManager.RemoveRandomBot();
            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetNumberOfBots, _botManager.BotsCount);
        }
        
        private void RemoveAllBots(object someObject)
        {
            _botManager.RemoveAllBots();
            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetNumberOfBots, _botManager.BotsCount);
        }
        
        public void UpdateNumberOfBots()
        {
            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetNumberOfBots, _botManager.BotsCount);
        }
        
        public void Dispose()
        {
            // Removing the handlers stops the events from reaching this controller after disposal.
            _networkEventSystem.OnChangeMaster -= OnChangeMaster;
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }
}
