/*
 * Keeps the number of characters in a deathmatch at a configured maximum, acting only while the
 * local player is the network master. It spawns a bot when a player leaves during a round and the
 * count falls below the maximum, removes a random bot when a joining player pushes the count over
 * it, and rebalances fully when this client becomes master. The master-change handler is attached
 * in the constructor, while the storage handlers are attached only once Initialization is called.
 */
using System;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using Engine.Extensions.ConfigsProvider.Interfaces;
using General.Enums;
using Network.Interfaces;
using GameCore.Game.Common.GameRound.Interfaces;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotDeathmatchController : IBotDeathmatchController, IDisposable
    {
        private readonly ICharactersStorage _charactersStorage;
        private readonly IBotManager _botManager;
        private readonly INetworkProperties _networkProperties;
        private readonly IGameRoundController _gameRoundController;
        private readonly INetworkEventSystem _networkEventSystem;
        /// <summary>
        /// Read once at construction; later config changes are not picked up.
        /// </summary>
        private readonly int _maxCharactersCount;

        public BotDeathmatchController(
            ICharactersStorage charactersStorage,
            IBotManager botManager,
            INetworkProperties networkProperties,
            IConfigsProvider<EConfigProperty> configsProvider,
            IGameRoundController gameRoundController,
            INetworkEventSystem networkEventSystem)
        {
            _charactersStorage = charactersStorage;
            _botManager = botManager;
            _networkProperties = networkProperties;
            _gameRoundController = gameRoundController;
            _networkEventSystem = networkEventSystem;
            _maxCharactersCount = configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInDeathmatch);
            
            _networkEventSystem.OnChangeMaster += OnNetworkChangeMaster;
        }

        public void Initialization()
        {
            _charactersStorage.OnAddPlayer += CharactersStorageOnAddPlayer;
            _charactersStorage.OnRemovePlayer += CharactersStorageOnRemovePlayer;
        }

        private void CharactersStorageOnRemovePlayer(Player.Interfaces.IPlayer player)
        {
            // Refill happens only while a round is in progress, and adds at most one bot per
            // departure.
            if (_networkProperties.LocalPlayerIsMaster && _gameRoundController.RoundInProgress &&
                _charactersStorage.CharactersCount < _maxCharactersCount)
            {
                _botManager.CreateSpawnDetmatchBot(true);
            }
        }

        private void CharactersStorageOnAddPlayer(Player.Interfaces.IPlayer player)
        {
            // Only one bot is removed per join, even when the count is over by more, and no round
            // check applies here.
            if (_networkProperties.LocalPlayerIsMaster && _charactersStorage.CharactersCount > _maxCharactersCount)
            {
                _botManager.RemoveRandomBot();
            }
        }

        private void OnNetworkChangeMaster(int masterId)
        {
            if (_networkProperties.LocalPlayerIsMaster)
            {
                // Trimming stops once no bots remain, since only bots can be removed. Example: max
                // 10 with 12 characters of which 1 is a bot: one removal leaves 11 and 0 bots, the
                // loop ends, and the fill loop below does not run either.
                while (_charactersStorage.CharactersCount > _maxCharactersCount && _botManager.BotsCount > 0)
                {
                    _botManager.RemoveRandomBot();
                }

                // This loop relies on each CreateSpawnDetmatchBot call raising CharactersCount; it
                // has no other exit.
                while (_charactersStorage.CharactersCount < _maxCharactersCount)
                {
                    _botManager.CreateSpawnDetmatchBot(true);
                }
            }
        }

        /// <summary>
        /// Detaches the master-change handler added in the constructor.
        /// </summary>
        public void Dispose()
        {
            _networkEventSystem.OnChangeMaster -= OnNetworkChangeMaster;
        }
    }
}
