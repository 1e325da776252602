/*
 * Places deathmatch and survival bots at spawn points and handles deathmatch respawn.
 * ConfigureBotRespawn hooks the bot's death event to a coroutine that waits two seconds. If the
 * round is still running, the bot is local and character storage still holds it, the coroutine
 * respawns the bot with invulnerability. Every spawn turns the nav-mesh agent off, moves and
 * rotates the avatar to a free spawn point, calls Spawn, restores full HP and turns the agent back
 * on.
 */
using System.Collections;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.GameRound.Interfaces;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using GameCore.Game.Survival.SpawnPoints.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotSpawner : IBotSpawner
    {
        private const float SpawnBotDelay = 2f;
        private readonly ISpawnPointProviderPlayer _spawnPointProvider;
        private readonly ISpawnPointProviderLandingArea _spawnPointProviderLandingArea;
        private readonly IGameRoundController _gameRoundController;
        private readonly IUnityAPI _unityApi;
        private readonly ICharactersStorage _charactersStorage;

        public BotSpawner(ISpawnPointProviderPlayer spawnPointProvider,
            ISpawnPointProviderLandingArea spawnPointProviderLandingArea,
            IGameRoundController gameRoundController, IUnityAPI unityApi,
            ICharactersStorage charactersStorage)
        {
            _spawnPointProvider = spawnPointProvider;
            _spawnPointProviderLandingArea = spawnPointProviderLandingArea;
            _gameRoundController = gameRoundController;
            _unityApi = unityApi;
            _charactersStorage = charactersStorage;
        }

        public void ConfigureBotRespawn(IBot bot)
        {
            // Each call adds another handler, so configuring the same bot twice starts two respawn
            // coroutines per death.
            bot.Model.OnDie += (hitType, damageType, weaponType, damageOwnerId, weaponId, assits) =>
                _unityApi.StartCoroutineDelegate(SpawnDelay(bot, SpawnBotDelay));
        }

        private IEnumerator SpawnDelay(IBot bot, float delay)
        {
            yield return new WaitForSeconds(delay);

            // The conditions are checked after the delay. A round that ends, or a bot that leaves
            // storage, during those two seconds cancels the respawn, and remote bots are never
            // respawned here.
            if (_gameRoundController.RoundInProgress && bot != null && bot.IsLocal &&
                _charactersStorage.GetCharacterById(bot.Id) != null)
            {
                SpawnBot(bot, true);
            }
        }

        public void SpawnBot(IBot bot, bool invulnerability)
        {
            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);
            SpawnBot(bot, _spawnPointProvider, invulnerability);
            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
        }

        public void SpawnBotInLangingArea(IBot bot)
        {
            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);
            SpawnBot(bot, _spawnPointProviderLandingArea, false);
            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
        }

        /// <summary>
        /// Position is set before rotation and Spawn, and HP is refilled last, after any
        /// invulnerability has started.
        /// </summary>
        private void SpawnBot(IBot bot, ISpawnPointProvider spawnPointProvider, bool invulnerability)
        {
            // What counts as a free point for the 10f argument is decided by the provider.
            var spawnPoint = spawnPointProvider.GetRandomFreeSpawnPoint(10f);
            bot.ControllersContainer.AvatarController.SetPosition(spawnPoint.Position);
            bot.ControllersContainer.AvatarController.SetRotation(spawnPoint.Rotation.eulerAngles);
            bot.Spawn();
            if (invulnerability)
            {
                bot.StartInvulnerability();
            }
            
            bot.Model.SetHp(bot.Model.MaxHp);
        }
    }
}
