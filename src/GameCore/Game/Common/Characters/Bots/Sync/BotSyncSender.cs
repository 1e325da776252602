/*
 * Broadcasts bot state to other players so that their receivers can mirror it. BindSendEvents
 * hooks player join, master change and character add and remove. Each added bot gets handlers on
 * its spawn, statistics, death, AI and weapon events, and each handler sends the matching network
 * event. Most of these per-bot sends happen only when the bot IsLocal. CustomUpdate sends periodic
 * health and position updates, but only on the master. A joining player triggers a full snapshot
 * of all bots, and a client that becomes master marks every bot local so that it takes over
 * sending.
 */
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.Bots.Sync.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using General.Interfaces;
using Network.Interfaces;
using PluginWrappers.PhotonTypes.Data;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.Sync
{
    public class BotSyncSender : IBotSyncSender
    {
        /// <summary>
        /// Seconds between periodic bot updates. SyncBotData resets the countdown to this value
        /// after each tick.
        /// </summary>
        private const float SyncBotDataDelay = 0.15f; // 150 ms
        private readonly IBotManager _botManager;
        private readonly ICharactersStorage _charactersStorage;
        private readonly INetworkEventSystem _networkEventSystem;
        
        /// <summary>
        /// The countdown starts at 0, so the first CustomUpdate that reaches SyncBotData sends at
        /// once.
        /// </summary>
        private float _syncBotDataTimer;

        public BotSyncSender(IBotManager botManager, ICharactersStorage charactersStorage, INetworkEventSystem networkEventSystem)
        {
            _botManager = botManager;
            _charactersStorage = charactersStorage;
            _networkEventSystem = networkEventSystem;
        }

        public void BindSendEvents()
        {
            _networkEventSystem.OnPlayerConnected += OnPlayerConnected;
            _networkEventSystem.OnChangeMaster += OnChangeMaster;
            _charactersStorage.OnAddCharacter += OnAddCharacter;
            _charactersStorage.OnRemoveCharacter += OnRemoveCharacter;
        }

        private void OnPlayerConnected(int playerId)
        {
            // Only the master answers a join, and only when bots exist. The snapshot goes to all
            // other players, and receivers skip bots they already have.
            if (_botManager.BotsCount == 0)
            {
                return;
            }
            
            if (!_networkEventSystem.LocalPlayerIsMaster)
            {
                return;
            }
            
            List<PhotonStartBotData> serializeBotDatas = new List<PhotonStartBotData>();
            
            foreach (IBot bot in _botManager.GetBots())
            {
                // No aim target is encoded as -1, no move target as Vector3.zero, and no current
                // weapon as weapon id 0. The receiver decodes the first two back to no target.
                var serializeBotData = new PhotonStartBotData()
                {
                    Id = bot.Id,
                    Kills = bot.StatisticContainer.Kills,
                    Deaths = bot.StatisticContainer.Deaths,
                    Assits = bot.StatisticContainer.Assists,
                    ShotAvailable = bot.AiModel.ShotAvaialble,
                    TargetCharacterId = bot.AiModel.TargetCharacter?.Id ?? -1,
                    Position = bot.Position,
                    TargetPosition = bot.AiModel.TargetPosition ?? Vector3.zero,
                    AimAimState = bot.AiModel.CurrentAiAimState,
                    AimMoveState = bot.AiModel.CurrentAiMoveState,
                    WeaponId = bot.WeaponsContainer.CurrentWeapon?.WeaponData.Id ?? 0
                };
                serializeBotDatas.Add(serializeBotData);
            }
            
            _networkEventSystem.MasterRaiseEvent((byte) NetworkEvents.BotListiD, serializeBotDatas.ToArray(), ETargetGroup.Others);
        }

        private void OnChangeMaster(int masterId)
        {
            // When this client becomes master it marks every bot local. After that, the IsLocal
            // checks pass and this client sends those bots' events.
            if (_networkEventSystem.LocalPlayerIsMaster)
            {
                foreach (IBot character in _botManager.GetBots())
                {
                    character.SetIsLocal(true);
                }
            }
        }

        private void OnAddCharacter(ICharacter character)
        {
            if (character.IsBot)
            {
                // The add event is sent for every bot, local or not, before any handlers are
                // attached to it.
                _networkEventSystem.MasterRaiseEvent((byte) NetworkEvents.BotAddiD, character.Id, ETargetGroup.Others);
                
                if (character is IBot bot)
                {
                    // Each handler is a lambda that captures this bot, so every event is routed to
                    // its send method with the bot that raised it.
                    character.OnSpawn += () => OnBotSpawn(character);
                    character.StatisticContainer.OnChange += () => OnStatisticChange(character);
                    character.Model.OnDie += (hitType, damageType, weaponType, damageOwnerId, weaponId, assits) =>
                        OnBotDie(character, hitType, weaponType, damageOwnerId, weaponId, assits);
                    
                    bot.AiModel.OnAirdrop += (start, finish) => OnBotAirDrop(bot, start, finish);
                    bot.AiModel.OnChangeMoveAiState += (state, position) => OnBotChangeMoveAiState(bot, state, position);
                    bot.AiModel.OnChangeAimAiState += (state, target) => OnBotChangeAimState(bot, state, target);
                    bot.AiModel.OnChangeShotAvaialble += (state) => OnBotChangeShotAvailable(bot, state);
                    bot.WeaponsContainer.OnChangeCurrentWeapon += (weaponKey) => BotCurrentWeaponChange(bot);
                    // Sends the bot's current weapon immediately, in addition to later changes
                    // reported through OnChangeCurrentWeapon.
                    BotCurrentWeaponChange(bot);
                }
            }
        }

        private void OnRemoveCharacter(ICharacter character)
        {
            if (character.IsBot)
            {
                _networkEventSystem.MasterRaiseEvent((byte) NetworkEvents.BotRemoveiD, character.Id, ETargetGroup.Others);
            }
        }

        private void BotCurrentWeaponChange(ICharacter character)
        {
            // Skipped when the bot has no weapon. Unlike the other per-bot senders, this one does
            // not check IsLocal.
            if (character.WeaponsContainer.HasWeapon)
            {
                var sendBotData = new PhotonWeaponBotData()
                {
                    Id = character.Id,
                    WeaponId = character.WeaponsContainer.CurrentWeapon.WeaponData.Id
                };
                _networkEventSystem.MasterRaiseEvent((byte) NetworkEvents.BotWeaponiD, sendBotData, ETargetGroup.Others);
            }
        }

        private void OnBotSpawn(ICharacter character)
        {
            if (character.IsLocal)
            {
                var sendBotData = new PhotonSpawnBotData()
                {
                    Id = character.Id,
                    Position = character.Position
                };
                _networkEventSystem.MasterRaiseEvent((byte) NetworkEvents.BotSpawniD, sendBotData, ETargetGroup.Others);
            }
        }

        private void OnBotDie(ICharacter character, EHitType hitType, EWeaponType weaponType, int killerId, int weaponId, int[] assistIds)
        {
            if (character.IsLocal)
            {
                var sendBotData = new PhotonDieBotData()
                {
                    Id = character.Id,
                    KillerId = killerId,
                    AssistsId = assistIds,
                    HitType = hitType,
                    WeaponType = weaponType,
                    WeaponId = weaponId,
                };
                _networkEventSystem.MasterRaiseEvent((byte) NetworkEvents.BotDieiD, sendBotData, ETargetGroup.Others);
            }
        }
        
        private void OnStatisticChange(ICharacter character)
        {
            if (character.IsLocal)
            {
                var sendBotData = new PhotonStatBotData()
                {
                    Id = character.Id,
                    Kills = character.StatisticContainer.Kills,
                    Deaths = character.StatisticContainer.Deaths,
                    Assists = character.StatisticContainer.Assists
                };
                _networkEventSystem.MasterRaiseEvent((byte) NetworkEvents.BotStatisticiD, sendBotData, ETargetGroup.Others);
            }
        }
        
        private void OnBotAirDrop(ICharacter character, Vector3 positionStart, Vector3 positionFinish)
        {
            if (character.IsLocal)
            {
                var sendBotData = new PhotonAirdropBotData()
                {
                    Id = character.Id,
                    StartPosition = positionStart,
                    FinishPosition = positionFinish
                };
                _networkEventSystem.MasterRaiseEvent((byte) NetworkEvents.BotAirdropiD, sendBotData, ETargetGroup.Others);
            }
        }
        
        private void OnBotChangeMoveAiState(ICharacter character, EBotAiState state, Vector3? targetPosition)
        {
            if (character.IsLocal)
            {
                var sendBotData = new PhotonAiMoveBotData()
                {
                    Id = character.Id,
                    AiState = state,
                    TargetPosition = targetPosition ?? Vector3.zero
                };
                // This is the only message here sent to ETargetGroup.All rather than Others. A
                // null target position is sent as Vector3.zero.
                _networkEventSystem.MasterRaiseEvent((byte) NetworkEvents.BotAiMoveiD, sendBotData, ETargetGroup.All);
            }
        }
        
        private void OnBotChangeAimState(ICharacter character, EBotAiState state, ICharacter targetCharacter)
        {
            if (character.IsLocal)
            {
                var sendBotData = new PhotonAiAimBotData()
                {
                    Id = character.Id,
                    AiState = state,
                    TargetCharacterId = targetCharacter?.Id ?? -1,
                };
                _networkEventSystem.MasterRaiseEvent((byte) NetworkEvents.BotAiAimiD, sendBotData, ETargetGroup.Others);
            }
        }

        private void OnBotChangeShotAvailable(ICharacter character, bool state)
        {
            if (character.IsLocal)
            {
                var sendBotData = new PhotonBoolBotData()
                {
                    Id = character.Id,
                    Boolean = state
                };
                _networkEventSystem.MasterRaiseEvent((byte) NetworkEvents.BotShotAviableiD, sendBotData, ETargetGroup.Others);
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            // The periodic sync runs only on the master and only while bots exist. deltaTime
            // counts down the send interval.
            if (_botManager.BotsCount == 0)
            {
                return;
            }
            
            if (!_networkEventSystem.LocalPlayerIsMaster)
            {
                return;
            }

            SyncBotData(deltaTime);
        }

        private void SyncBotData(float deltaTime)
        {
            // The timer is reset to the full delay rather than carrying over the overshoot. With
            // 0.1 s frames, the first call sends and resets the timer to 0.15. The next call
            // leaves 0.05, and the one after reaches -0.05 and sends, so updates go out every 0.2
            // s.
            _syncBotDataTimer -= deltaTime;
            if (_syncBotDataTimer <= 0f)
            {
                _syncBotDataTimer = SyncBotDataDelay;
                if (_botManager.BotsCount > 0)
                {
                    List<PhotonUpdateBotData> botData = new List<PhotonUpdateBotData>();
                    foreach (IBot bot in _botManager.GetBots())
                    {
                        // Only bots this client controls are included, and nothing is sent when
                        // there are none.
                        if (bot.IsLocal)
                        {
                            // Position is extrapolated by half the velocity. A bot at (10,0,0)
                            // with velocity (4,0,0) is sent as (12,0,0), and the receiver measures
                            // its distance from this point to decide whether to snap or
                            // interpolate.
                            var serializeBotData = new PhotonUpdateBotData()
                            {
                                Id = bot.Id,
                                Hp = bot.Model.Hp,
                                Position = bot.Position + bot.Model.Velocity / 2f
                            };

                            botData.Add(serializeBotData);
                        }
                    }

                    if (botData.Count > 0)
                    {
                        _networkEventSystem.MasterRaiseEvent((byte) NetworkEvents.BotDatasiD, botData.ToArray(),ETargetGroup.Others);
                    }
                }
            }
        }

        public void Dispose()
        {
            // Reverses the four subscriptions made by BindSendEvents.
            _charactersStorage.OnAddCharacter -= OnAddCharacter;
            _charactersStorage.OnRemoveCharacter -= OnRemoveCharacter;
            
            _networkEventSystem.OnPlayerConnected -= OnPlayerConnected;
            _networkEventSystem.OnChangeMaster -= OnChangeMaster;
        }
    }
}
