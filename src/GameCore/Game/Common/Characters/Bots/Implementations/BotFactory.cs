/*
 * Creates bot objects for local and remote use: each bot gets a nickname from its id, a fresh
 * character model, controller and weapon containers, an AI model and an empty inventory. Aim
 * dispersion is taken from the shared game count, and local bots also copy the player's danger
 * values. A game-mode-specific AI logic and an executor are registered with the event mediator and
 * are disposed and unregistered when the bot is disposed. Local bots get a new id not held by any
 * stored character, while remote bots keep the id they are given.
 */
using System;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using General.Enums;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Characters.Bots.AI.Controllers;
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Bots.AI.Model;
using GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.Containers;
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using GameCore.Shared;
using GameCore.Game.Survival.DeathArea.Interfaces;
using GameCore.Game.Survival.SpawnPoints.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotFactory : IBotFactory
    {
        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IBotNamesProvider _botNamesProvider;
        private readonly ISpawnPointProviderPlayer _spawnPointProvider;
        private readonly ISpawnPointProviderLandingArea _spawnPointProviderLandingArea;
        private readonly IInventoryFactory _inventoryFactory;
        private readonly IDropItemMediator _dropItemMediator;
        private readonly IDeathAreaController _deathAreaController;
        private readonly IBotsDispersionDataProvider _botsDispersionDataProvider;
        private readonly SharedData _sharedData;
        private readonly IUnityAPI _unityAPI;

        public BotFactory(ICharactersStorage charactersStorage, IUnityEventMediator unityEventMediator,
            IBotNamesProvider botNamesProvider, ISpawnPointProviderPlayer spawnPointProvider,
            ISpawnPointProviderLandingArea spawnPointProviderLandingArea, IInventoryFactory inventoryFactory,
            IDropItemMediator dropItemMediator, IDeathAreaController deathAreaController,
            IBotsDispersionDataProvider botsDispersionDataProvider, SharedData sharedData, IUnityAPI unityAPI)
        {
            _charactersStorage = charactersStorage;
            _unityEventMediator = unityEventMediator;
            _botNamesProvider = botNamesProvider;
            _spawnPointProvider = spawnPointProvider;
            _spawnPointProviderLandingArea = spawnPointProviderLandingArea;
            _inventoryFactory = inventoryFactory;
            _dropItemMediator = dropItemMediator;
            _deathAreaController = deathAreaController;
            _botsDispersionDataProvider = botsDispersionDataProvider;
            _sharedData = sharedData;
            _unityAPI = unityAPI;
        }

        public IBot CreateLocalBot(EGameMode gameMode)
        {
            var id = GenerateId();
            return CreateBot(id, true, gameMode);
        }

        public IBot CreateRemoteBot(int id, EGameMode gameMode)
        {
            return CreateBot(id, false, gameMode);
        }

        /// <summary>
        /// Local and remote creation share this path; isLocal is passed to the Bot and decides
        /// whether danger values are copied, while AI logic is created and registered for remote
        /// bots as well.
        /// </summary>
        private IBot CreateBot(int id, bool isLocal, EGameMode gameMode)
        {
            var nickname = _botNamesProvider.GetRandomBotNameById(id);
            var characterModel = new CharacterModel(nickname, 100, 100);
            var bot = new Bot(id, isLocal, characterModel, new BotControllersContainer(),
                new WeaponsContainer(), new BotAiModel(EBotAiState.Moving, EBotAiState.FindsTarget),
                _inventoryFactory.CreateEmptyInventory());

            // Dispersion depends on how many games have been played, read from the shared data
            // only at creation time.
            var gameCount = _sharedData.GamesCount;
            var dispersion = _botsDispersionDataProvider.GetDispersion(gameCount);
            bot.AiModel.SetLockTargetDispersion(dispersion);

            if (isLocal)
            {
                bot.StatisticContainer.SetInternalDanger(_sharedData.PlayerDangerInternal);
                bot.StatisticContainer.SetPublicDanger(_sharedData.PlayerDangerPublic);
            }

            // Game modes other than Deathmatch and Survival leave both null; the dispose handler
            // below uses null-conditional calls for that case.
            IBotAiLogic botAiLogic = null;
            IBotAiExecutor botAiExecutor = null;

            if (gameMode == EGameMode.Deathmatch)
            {
                botAiLogic = new BotDeathmatchAiLogic(bot, _charactersStorage, _spawnPointProvider, _unityAPI);
                botAiExecutor = new BotAiLogicExecutor(bot);
            }
            else if (gameMode == EGameMode.Survival)
            {
                botAiLogic = new BotSurvivalAiLogic(bot, _charactersStorage, _spawnPointProvider,
                    _spawnPointProviderLandingArea, _dropItemMediator, _unityAPI, _deathAreaController);
                botAiExecutor = new BotAiLogicExecutor(bot);
            }

            _unityEventMediator.Register((IUpdatable) botAiLogic);
            _unityEventMediator.Register((IUpdatable) botAiExecutor);

            // The closure captures these exact logic and executor instances, so the objects
            // disposed and unregistered are the ones registered above.
            bot.OnDispose += () =>
            {
                botAiLogic?.Dispose();
                botAiExecutor?.Dispose();
                _unityEventMediator.UnRegister((IUpdatable) botAiLogic);
                _unityEventMediator.UnRegister((IUpdatable) botAiExecutor);
            };

            return bot;
        }

        /// <summary>
        /// Unity's integer Random.Range excludes the upper bound, so ids fall in 1000..9998, which
        /// keeps them below the 10000 divisor BotBuilder uses to pick skins and weapons. Draws
        /// repeat until the storage has no character with that id, so the loop runs longer as the
        /// range fills.
        /// </summary>
        private int GenerateId()
        {
            var id = UnityEngine.Random.Range(1000, 9999);
            while (_charactersStorage.GetCharacterById(id) != null)
            {
                id = UnityEngine.Random.Range(1000, 9999);
            }

            return id;
        }
    }
}
