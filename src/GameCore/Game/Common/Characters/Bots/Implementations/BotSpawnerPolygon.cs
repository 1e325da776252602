/*
 * Places polygon bots and schedules their respawns. Stand bots go to a free stand point and area
 * bots to a random area point. Each of these respawns two seconds after its own death if the round
 * is still running and the bot is local. Way bots respawn as a group, returning each bot to its
 * own spawn point and sending it toward its paired way point. All spawns share one helper that
 * turns the nav-mesh agent off, moves the avatar, spawns it, refills HP and turns the agent back
 * on.
 */
using System.Collections;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using GameCore.Game.Common.Characters.Bots.Enums;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.GameRound.Interfaces;
using GameCore.Game.Polygon.SpawnPoints.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotSpawnerPolygon : IBotSpawnerPolygon
    {
        private const float SpawnBotDelay = 2f;
        private readonly ISpawnPointProviderPolygon _spawnPointProvider;
        private readonly IUnityAPI _unityApi;
        private readonly IGameRoundController _gameRoundController;

        public BotSpawnerPolygon(ISpawnPointProviderPolygon spawnPointProvider,
            IUnityAPI unityApi, IGameRoundController gameRoundController)
        {
            _spawnPointProvider = spawnPointProvider;
            _unityApi = unityApi;
            _gameRoundController = gameRoundController;
        }

        public void ConfigureStandBotRespawn(IBot bot)
        {
            bot.Model.OnDie += (hitType, damageType, weaponType, damageOwnerId, weaponId, assits) =>
                _unityApi.StartCoroutineDelegate(SpawnDelay(EBotPolygonType.StandBot, bot, SpawnBotDelay));
        }

        public void ConfigureAreaBotRespawn(IBot bot)
        {
            bot.Model.OnDie += (hitType, damageType, weaponType, damageOwnerId, weaponId, assits) =>
                _unityApi.StartCoroutineDelegate(SpawnDelay(EBotPolygonType.AreaBot, bot, SpawnBotDelay));
        }

        public void ConfigureWayBotsGroupRespawn(IBotsPolygonWayPointsGroup botsWayPointsGroup)
        {
            // There is one handler per bot, and each checks BotsAliveCount when its bot dies, so
            // only the death that leaves no bot alive starts the respawn. In a group of three, the
            // first two deaths do nothing.
            foreach (var bot in botsWayPointsGroup.GetBotsInGroup())
            {
                bot.Model.OnDie += (hitType, damageType, weaponType, damageOwnerId, weaponId, assits) =>
                {
                    if (botsWayPointsGroup.BotsAliveCount == 0)
                    {
                        _unityApi.StartCoroutineDelegate(SpawnDelayForGroup(botsWayPointsGroup, SpawnBotDelay));
                    }
                };
            }
        }

        private IEnumerator SpawnDelay(EBotPolygonType botType, IBot bot, float delay)
        {
            yield return new WaitForSeconds(delay);

            // Checks run after the delay, so a round that ends meanwhile cancels the respawn; only
            // the stand and area types lead to a spawn.
            if (_gameRoundController.RoundInProgress && bot != null && bot.IsLocal)
            {
                if (botType == EBotPolygonType.StandBot)
                {
                    SpawnStandBot(bot);
                }
                else if (botType == EBotPolygonType.AreaBot)
                {
                    SpawnAreaBot(bot);
                }
            }
        }

        /// <summary>
        /// Unlike SpawnDelay, this checks neither round state nor locality before respawning the
        /// group.
        /// </summary>
        private IEnumerator SpawnDelayForGroup(IBotsPolygonWayPointsGroup botsGroup, float delay)
        {
            yield return new WaitForSeconds(delay);
            SpawnWayBotsGroup(botsGroup);
        }

        public void SpawnStandBot(IBot bot)
        {
            // What counts as free for the 2f argument is decided by the provider.
            var point = _spawnPointProvider.GetFreeStandPoint(2f);
            SpawnBot(bot, point);
        }

        public void SpawnAreaBot(IBot bot)
        {
            var point = _spawnPointProvider.GetRandomAreaPoint();
            SpawnBot(bot, point);
        }

        public void SpawnWayBotsGroup(IBotsPolygonWayPointsGroup wayPointsGroup)
        {
            var bots = wayPointsGroup.GetBotsInGroup();
            foreach (var bot in bots)
            {
                // Key is where the bot appears and Value is the way point it is sent toward after
                // spawning.
                var pointsForBot = wayPointsGroup.GetPointForBot(bot);
                var spawnPoint = pointsForBot.Key;
                var wayPoint = pointsForBot.Value;
                SpawnBot(bot, spawnPoint);
                // The target and AI move state are set after SpawnBot, once the nav-mesh agent is
                // back on.
                bot.ControllersContainer.AvatarController.SetTargetPosition(wayPoint.Position);
                bot.AiModel.RaiseCurrentAiMoveState(AI.Enums.EBotAiState.Moving, wayPoint.Position);
            }
        }

        private void SpawnBot(IBot bot, SpawnPointInfo spawnPoint)
        {
            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);
            bot.ControllersContainer.AvatarController.SetPosition(spawnPoint.Position);
            bot.ControllersContainer.AvatarController.SetRotation(spawnPoint.Rotation.eulerAngles);
            bot.Spawn();
            bot.Model.SetHp(bot.Model.MaxHp);
            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
        }
    }
}
