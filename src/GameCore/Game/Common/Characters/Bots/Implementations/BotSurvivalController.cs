/*
 * Manages survival bots across the round phases. From Initialization until landing completes, the
 * master removes one random bot for each player who joins and spawns one for each player who
 * leaves. StartFlight creates the airdrop controller, which CustomUpdate then drives until the
 * airplane leaves the jump area. After landing, bots are hidden, and a local bot that dies drops
 * its inventory as a backpack item and is removed two seconds later. When the master changes, the
 * new master trims characters to the configured maximum. It then either refills with bots before
 * flight or purges dead characters after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using General.Enums;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.GameRound.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.SpawnPoints.Containers.Interfaces;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using GameCore.Game.Survival.Landing.Airplane.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotSurvivalController : IBotSurvivalController, IUpdatable, IDisposable
    {
        #region fields

        /// <summary>
        /// Seconds a dead local bot stays in the world before being removed.
        /// </summary>
        private const float ExitBotDealy = 2f;
        /// <summary>
        /// Height above the bot's position at which its backpack drop item appears.
        /// </summary>
        private const float BackpackDropItemYOffset = 1.15f;

        private readonly ICharactersStorage _charactersStorage;
        private readonly IDropItemSpawner _dropItemSpawner;
        private readonly IDropItemSyncManager _dropItemSyncManager;
        private readonly IGameRoundLandingAreaController _gameRoundLandingAreaController;
        private readonly IBotManager _botManager;
        private readonly INetworkProperties _networkProperties;
        private readonly INetworkEventSystem _networkEventSystem;
        private readonly ISpawnPointProvidersContainer _spawnPointsContainer;
        private readonly IUnityAPI _unityAPI;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        
        private IAirplaneController _airplane;
        private BotSurvivalAirdropController _airdropController;
        /// <summary>
        /// Fetched once by whichever of LangingComplete or StartFlight runs first, then shared by
        /// both.
        /// </summary>
        private IEnumerable<IBot> _boardingBots;
        
        /// <summary>
        /// True until StartFlight runs; tells a new master whether to refill with bots or to clear
        /// dead characters.
        /// </summary>
        private bool _waitForStartFlighting = true;
        
        #endregion

        #region unity API

        public BotSurvivalController(
            IGameRoundLandingAreaController gameRoundLandingAreaController,
            INetworkProperties networkProperties,
            ISpawnPointProvidersContainer spawnPointProvidersContainer,
            IBotManager botManager,
            IDropItemSyncManager dropItemSyncManager,
            INetworkEventSystem networkEventSystem,
            ICharactersStorage charactersStorage,
            IDropItemSpawner dropItemSpawner,
            IUnityAPI unityAPI,
            IConfigsProvider<EConfigProperty> configsProvider)
        {
            _gameRoundLandingAreaController = gameRoundLandingAreaController;
            _spawnPointsContainer = spawnPointProvidersContainer;
            _dropItemSyncManager = dropItemSyncManager;
            _charactersStorage = charactersStorage;
            _networkProperties = networkProperties;
            _networkEventSystem = networkEventSystem;
            _dropItemSpawner = dropItemSpawner;
            _botManager = botManager;
            _unityAPI = unityAPI;
            _configsProvider = configsProvider;
        }
        
        #endregion
        #region IBotSurvivalController

        /// <summary>
        /// Must run before the landing and flight phases, since the bot swapping and master
        /// handling depend on these subscriptions.
        /// </summary>
        public void Initialization()
        {
            _gameRoundLandingAreaController.AddOnComplete(LangingComplete);
            _charactersStorage.OnAddPlayer += CharactersStorageOnAddPlayer;
            _charactersStorage.OnRemovePlayer += CharactersStorageOnRemovePlayer;
            _networkEventSystem.OnChangeMaster += OnNetworkChangeMaster;
        }

        private void CharactersStorageOnAddPlayer(IPlayer player)
        {
            // Only the client whose local player is master acts, keeping the character count
            // steady by replacing a bot with the new player.
            if (_networkProperties.LocalPlayerIsMaster)
            {
                _botManager.RemoveRandomBot();
            }
        }

        private void CharactersStorageOnRemovePlayer(IPlayer player)
        {
            if (_networkProperties.LocalPlayerIsMaster)
            {
                _botManager.CreateSpawnSurvivalBot();
            }
        }
        
        private void LangingComplete()
        {
            // Bot swapping stops once landing completes.
            _charactersStorage.OnAddPlayer -= CharactersStorageOnAddPlayer;
            _charactersStorage.OnRemovePlayer -= CharactersStorageOnRemovePlayer;

            if (_boardingBots == null)
            {
                _boardingBots = _botManager.GetBots();
            }

            foreach (var bot in _boardingBots)
            {
                bot.ControllersContainer.AvatarController.SetVisible(false);
                bot.OnDie += () =>
                {
                    // Only a bot's local instance acts. For example, a bot dying at (10,2,5) with
                    // items drops a backpack at (10,3.15,5) and is removed after 2 s.
                    if (bot.IsLocal)
                    {
                        //expulsion
                        _unityAPI.StartCoroutineDelegate(ExitBotDelay(bot, ExitBotDealy));

                        //drop backpack
                        if (bot.Inventory.ItemsCount != 0)
                        {
                            IEnumerable<IInventoryItemData> itemsData = bot.Inventory.GetAllIInventoryItemData();
                            Vector3 position = bot.Position;
                            Vector3 backpackPosition = new Vector3(position.x, position.y + BackpackDropItemYOffset, position.z);
                            CreateDropItem(itemsData, backpackPosition);
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Runs as a coroutine through the Unity API, so the removal happens ExitBotDealy seconds
        /// after death rather than at once.
        /// </summary>
        private IEnumerator ExitBotDelay(IBot bot, float delay)
        {
            yield return new WaitForSeconds(delay);
            _botManager.RemoveBot(bot.Id);
        }
        
        private void CreateDropItem(IEnumerable<IInventoryItemData> itemsData, Vector3 position)
        {
            // Each item's serialized form is joined with '#', so three items give one string of
            // the form a#b#c. The item is spawned locally and then sent through the sync manager.
            string data = string.Join('#'.ToString(), itemsData.Select(i => i.Serialize()));

            IDropItem dropItem = _dropItemSpawner.CreateAndSpawnDropItem(position, data);
            _dropItemSyncManager.SendCreateItem(dropItem);
        }
        
        /// <summary>
        /// Hooks the airplane's jump-area event and marks flight as started, so master changes
        /// switch to purging dead characters.
        /// </summary>
        public void StartFlight(IAirplaneController airplane)
        {
            _airplane = airplane;
            _airplane.OnJumpArea += OnAirplaneCanJumpState;

            _waitForStartFlighting = false;
            
            if (_boardingBots == null)
            {
                _boardingBots = _botManager.GetBots();
            }
            
            _airdropController = new BotSurvivalAirdropController(_airplane, _spawnPointsContainer.SpawnPointProviderPlayer, _boardingBots);
        }

        private void OnAirplaneCanJumpState(bool inAreaJump)
        {
            if (_airdropController == null) return;
            
            _airdropController.SetAirplaneCanJumpState(inAreaJump);

            // Only leaving the area lets this run. By then the controller has already forced the
            // remaining drops, so it is released and CustomUpdate stops driving it.
            if (inAreaJump) return;
            
            _airdropController = null;
        }

        private void OnNetworkChangeMaster(int masterId)
        {
            // The airdrop controller is rescanned on every client, master or not.
            _airdropController?.ChangeMaster();

            if (!_networkProperties.LocalPlayerIsMaster) return;

            int maxCharacters = _configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival);
            // With a maximum of 20 and 23 characters, three random bots are removed. The loop
            // stops early once no bots remain.
            while (_charactersStorage.CharactersCount > maxCharacters && _botManager.BotsCount > 0)
            {
                _botManager.RemoveRandomBot();
            }
            
            if (_waitForStartFlighting)
            {
                // Before flight, the new master fills up to the maximum with spawned bots.
                while (_charactersStorage.CharactersCount < maxCharacters)
                {
                    _botManager.CreateSpawnSurvivalBot();
                }
            }
            else
            {
                // Dead players are copied to a list before removal so the storage is not changed
                // while it is being enumerated.
                List<ICharacter> players = new List<ICharacter>(_charactersStorage.GetPlayers().Where(x => x.Model.IsLive == false));
                
                foreach (var character in players)
                {
                    _charactersStorage.RemoveCharacter(character);
                }
                
                IEnumerable<IBot> bots = _botManager.GetBots().Where(x => x.Model.IsLive == false);

                // ToList fixes the set of dead bots before any are removed.
                foreach (var bot in bots.ToList())
                {
                    _botManager.RemoveBot(bot.Id);
                }
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            // Nothing runs before StartFlight or after the airplane leaves the jump area.
            if (_airdropController == null) return;
            
            _airdropController.Update(deltaTime);
        }

        public void Dispose()
        {
            // Releases the airplane and network subscriptions made by StartFlight and
            // Initialization.
            _airdropController?.Dispose();

            if (_airplane != null)
            {
                _airplane.OnJumpArea -= OnAirplaneCanJumpState;
            }

            _networkEventSystem.OnChangeMaster -= OnNetworkChangeMaster;
        }
        
        #endregion
    }
}
