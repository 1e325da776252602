/*
 * Builds bots for the polygon mode. The public entry draws a free id, and the private overload
 * assembles the bot's model, containers, AI model and empty inventory, then attaches an AI logic
 * chosen by bot type. Aiming dispersion comes from the shared games count, and local bots copy the
 * player's danger values from the same shared data. Each AI logic is registered with the Unity
 * event mediator at creation, and is disposed and unregistered through the bot's OnDispose event.
 */
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using GameCore.Game.Common.Characters.Bots.Enums;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Containers;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Polygon.SpawnPoints.Interfaces;
using UnityEngine;
using BotAiModel = GameCore.Game.Common.Characters.Bots.AI.Model.BotAiModel;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotFactoryPolygon : IBotFactoryPolygon
    {
        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IBotNamesProvider _botNamesProvider;
        private readonly IInventoryFactory _inventoryFactory;
        private readonly ISpawnPointProviderPolygon _spawnPointProvider;
        private readonly BotsDispersionDataProvider.Interfaces.IBotsDispersionDataProvider _botsDispersionDataProvider;
        private readonly Shared.SharedData _sharedData;

        public BotFactoryPolygon(ISpawnPointProviderPolygon spawnPointProvider,
            BotsDispersionDataProvider.Interfaces.IBotsDispersionDataProvider botsDispersionDataProvider,
            ICharactersStorage charactersStorage,
            IUnityEventMediator unityEventMediator,
            IBotNamesProvider botNamesProvider, IInventoryFactory inventoryFactory, Shared.SharedData sharedData)
        {
            _charactersStorage = charactersStorage;
            _unityEventMediator = unityEventMediator;
            _botNamesProvider = botNamesProvider;

            _spawnPointProvider = spawnPointProvider;
            _inventoryFactory = inventoryFactory;
            _botsDispersionDataProvider = botsDispersionDataProvider;
            _sharedData = sharedData;
        }

        /// <summary>
        /// Bots made through this entry are always local, and the id comes from GenerateId, so no
        /// stored character had it when it was checked.
        /// </summary>
        public IBot CreateBot(EBotPolygonType botType)
        {
            var id = GenerateId();
            return CreateBot(id, true, botType);
        }

        private IBot CreateBot(int id, bool isLocal, EBotPolygonType botType)
        {
            // The name is looked up from the id, so the names provider must have loaded its list
            // before any bot is created here.
            var botName = _botNamesProvider.GetRandomBotNameById(id);
            var model = new CharacterModel(botName, 100, 100);
            var bot = new Bot(id, isLocal, model, new BotControllersContainer(),
                new WeaponsContainer(),
                new BotAiModel(AI.Enums.EBotAiState.Moving, AI.Enums.EBotAiState.FindsTarget),
                _inventoryFactory.CreateEmptyInventory());

            var gameCount = _sharedData.GamesCount;

            // Dispersion is keyed by the number of games played and is read once, at creation;
            // later changes to the count do not reach existing bots.
            var botDispersion = _botsDispersionDataProvider.GetDispersion(gameCount);
            bot.AiModel.SetLockTargetDispersion(botDispersion);

            if (isLocal)
            {
                bot.StatisticContainer.SetInternalDanger(_sharedData.PlayerDangerInternal);
                bot.StatisticContainer.SetPublicDanger(_sharedData.PlayerDangerPublic);
            }

            // Stand and way logic receive only the bot, while area logic also receives the
            // character storage and the spawn point provider.
            AI.Interfaces.IBotAiLogic botAiLogic = null;
            if (botType == EBotPolygonType.StandBot)
            {
                botAiLogic = new AI.Controllers.Polygon.BotPolygonStandAiLogic(bot);
            }
            else if (botType == EBotPolygonType.WayBot)
            {
                botAiLogic = new AI.Controllers.Polygon.BotPolygonWayAiLogic(bot);
            }
            else if (botType == EBotPolygonType.AreaBot)
            {
                botAiLogic = new AI.Controllers.Polygon.BotPolygonAreaAiLogic(bot, _charactersStorage, _spawnPointProvider);
            }

            _unityEventMediator.Register(botAiLogic);

            // The handler captures this logic instance, so disposing the bot disposes the logic
            // first and then unregisters it from the mediator.
            bot.OnDispose += () =>
            {
                botAiLogic.Dispose();
                _unityEventMediator.UnRegister(botAiLogic);
            };

            return bot;
        }

        private int GenerateId()
        {
            // With int arguments Random.Range excludes the upper bound, so ids fall in 1000–9998;
            // the loop retries until storage returns no character for the drawn id.
            while (true)
            {
                var randomId = Random.Range(1000, 9999);
                var existingCharacter = _charactersStorage.GetCharacterById(randomId);
                if (existingCharacter == null)
                {
                    return randomId;
                }
            }
        }
    }
}
