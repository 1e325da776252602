/*
 * Applies bot state received over the network to local bot objects. BindReceiveEvents subscribes
 * to the network event system and fills a table that maps event codes to handlers. Each incoming
 * event is looked up by its code and its payload is passed to the matching handler; codes with no
 * entry are dropped. Handlers find the bot by id through the bot manager and update its creation,
 * removal, spawn, death, statistics, AI state, weapon, health and position. Most handlers do
 * nothing when the payload is not the expected type or the bot is unknown locally.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.Bots.Sync.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using General.Enums;
using Network.Interfaces;
using PluginWrappers.PhotonTypes.Data;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.Sync
{
    public class BotSyncReceiver : IBotSyncReceiver
    {
        private readonly IBotManager _botManager;
        private readonly ICharactersStorage _charactersStorage;
        private readonly INetworkEventSystem _networkEventSystem;
        private readonly INetworkRoomDataProvider<EGameMode> _networkRoomDataProvider;
        private readonly IInventoryItemFactory _inventoryItemFactory;
        private readonly IWeaponDataProvider _weaponDataProvider;
        /// <summary>
        /// Maps event codes to handlers. It is filled by BindReceiveEvents, and OnReciveEvent
        /// ignores any code that has no entry.
        /// </summary>
        private readonly IDictionary<byte, Action<object>> _eventHandlers;

        public BotSyncReceiver(IBotManager botManager, ICharactersStorage charactersStorage, INetworkEventSystem networkEventSystem,
            INetworkRoomDataProvider<EGameMode> networkRoomDataProvider,IInventoryItemFactory inventoryItemFactory, IWeaponDataProvider weaponDataProvider)
        {
            _botManager = botManager;
            _charactersStorage = charactersStorage;
            _networkEventSystem = networkEventSystem;
            _networkRoomDataProvider = networkRoomDataProvider;
            _inventoryItemFactory = inventoryItemFactory;
            _weaponDataProvider = weaponDataProvider;
            _eventHandlers = new Dictionary<byte, Action<object>>();
        }

        /// <summary>
        /// Call this only once. A second call would subscribe OnReciveEvent again, and
        /// Dictionary.Add would then throw ArgumentException on the first code that is already
        /// present.
        /// </summary>
        public void BindReceiveEvents()
        {
            _networkEventSystem.OnReciveEvent += OnReciveEvent;
            _eventHandlers.Add((byte)NetworkEvents.BotListiD,BotListEvent);
            _eventHandlers.Add((byte)NetworkEvents.BotAddiD,AddBotEvent);
            _eventHandlers.Add((byte)NetworkEvents.BotRemoveiD,RemoveBotEvent);
            _eventHandlers.Add((byte)NetworkEvents.BotSpawniD, BotSpawnEvent);
            _eventHandlers.Add((byte)NetworkEvents.BotDieiD, BotDieEvent);
            _eventHandlers.Add((byte)NetworkEvents.BotStatisticiD, BotStatisticEvent);
            _eventHandlers.Add((byte)NetworkEvents.BotAirdropiD, BotAirdropEvent);
            _eventHandlers.Add((byte)NetworkEvents.BotAiMoveiD, BotChangeAiMoveState);
            _eventHandlers.Add((byte)NetworkEvents.BotAiAimiD, BotChangeAiAimState);
            _eventHandlers.Add((byte)NetworkEvents.BotShotAviableiD, BotChangeShotAvailable);
            _eventHandlers.Add((byte)NetworkEvents.BotWeaponiD,BotChangeWeaponEvent);
            _eventHandlers.Add((byte)NetworkEvents.BotDatasiD, BotsData);
        }

        /// <summary>
        /// senderid is not used, so dispatch depends only on the event code.
        /// </summary>
        private void OnReciveEvent(byte eventId, object content, int senderid)
        {
            if (_eventHandlers.ContainsKey(eventId))
            {
                _eventHandlers[eventId].Invoke(content);
            }
        }

        private void BotListEvent(object content)
        {
            // The as cast yields null for any other payload type, so a payload that is not a
            // start-data array is skipped entirely.
            PhotonStartBotData[] serializeBotDatas = content as PhotonStartBotData[];
            if (serializeBotDatas != null)
            {
                foreach (var botData in serializeBotDatas)
                {
                    // Bots that already exist locally are skipped. The sender sends this list to
                    // every other player when someone joins, so clients that already have these
                    // bots leave them unchanged.
                    if (_botManager.GetBotById(botData.Id) == null)
                    {
                        IBot bot = null;
                        // Only Deathmatch and Survival create a bot. In any other mode bot stays
                        // null and the entry has no effect.
                        if (_networkRoomDataProvider.GetGameMode() == EGameMode.Deathmatch)
                        {
                            bot = _botManager.CreateSpawnDetmatchBot(botData.Id, false);
                         
                            // In Deathmatch the bot is equipped from the snapshot's WeaponId. A
                            // weapon and its matching ammo are created and added to the inventory,
                            // the weapon is made current, and the animation controller is told
                            // about the change. A Survival bot gets no weapon here.
                            WeaponData weaponData = _weaponDataProvider.GetWeaponDataById(botData.WeaponId);
                            IWeapon weapon = _inventoryItemFactory.CreateWeapon(bot,weaponData.WeaponName);
                            IAmmo ammo = _inventoryItemFactory.CreateAmmo(bot,weaponData.BulletName);
                            ammo.Data.ChangeQuantity(9999999);
                            bot.Inventory.Weapons.Push(weapon);
                            bot.Inventory.Ammos.Push(ammo);
                            bot.WeaponsContainer.SetCurrentWeapon(weapon);
                            bot.AvatarAnimationController.OnWeaponChange();
                            
                        }
                        else if (_networkRoomDataProvider.GetGameMode() == EGameMode.Survival)
                        {
                            bot = _botManager.CreateSpawnSurvivalBot(botData.Id, false);
                        }
                        // Restores statistics and AI state from the snapshot. The aim target is
                        // resolved from TargetCharacterId, which the sender sets to -1 when the
                        // bot has no target.
                        if (bot != null)
                        {
                            bot.StatisticContainer.SetKills(botData.Kills);
                            bot.StatisticContainer.SetDeaths(botData.Deaths);
                            bot.StatisticContainer.SetAssists(botData.Assits);
                            bot.AiModel.SetShotAvaialble(botData.ShotAvailable);
                            bot.AiModel.SetCurrentAiAimState(botData.AimAimState, _charactersStorage.GetCharacterById(botData.TargetCharacterId));
                            
                            // Vector3.zero is the wire value for having no move target, so it is
                            // turned back into null. A real target exactly at the origin is
                            // therefore also read as no target.
                            Vector3? movePosition = botData.TargetPosition != Vector3.zero ? botData.TargetPosition : (Vector3?) null;
                            bot.AiModel.SetCurrentAiMoveState(botData.AimMoveState, movePosition);
                        }
                    }
                }
            }
        }

        private void AddBotEvent(object content)
        {
            // The payload must be a boxed int bot id. Any other type makes this cast throw
            // InvalidCastException.
            int botId = (int)content;
            
            if (_networkRoomDataProvider.GetGameMode() == EGameMode.Deathmatch)
            {
                _botManager.CreateSpawnDetmatchBot(botId, false);
            }
            else if (_networkRoomDataProvider.GetGameMode() == EGameMode.Survival)
            {
                _botManager.CreateSpawnSurvivalBot(botId, false);
            }
        }

        private void RemoveBotEvent(object content)
        {
            // Uses the same boxed int id rule as AddBotEvent. The bot manager decides what happens
            // with an unknown id.
            int removeBot = (int)content;
            _botManager.RemoveBot(removeBot);
        }

        private void BotSpawnEvent(object content)
        {
            PhotonSpawnBotData sendBotData = content as PhotonSpawnBotData;
            if (sendBotData != null)
            {
                var bot = _botManager.GetBotById(sendBotData.Id);
                if (bot != null)
                {
              
                    // When the nav mesh agent is active, it is switched off for the move and
                    // switched back on afterward. When it is already off, the position is set
                    // directly.
                    if (bot.ControllersContainer.AvatarController.NavMeshAgentState)
                    {
                        bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);
                        bot.ControllersContainer.AvatarController.SetPosition(sendBotData.Position);
                        bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
                    }
                    else
                    {
                        bot.ControllersContainer.AvatarController.SetPosition(sendBotData.Position);
                    }
                    
                    // Spawn runs after the move, so the bot appears at the received position. HP
                    // is then refilled to MaxHp.
                    bot.Spawn();
                    bot.Model.SetHp(bot.Model.MaxHp);
                }
            }
        }

        private void BotDieEvent(object content)
        {
            PhotonDieBotData sendBotData = content as PhotonDieBotData;
            if (sendBotData != null)
            {
                ICharacter bot = _botManager.GetBotById(sendBotData.Id);
                // Replays the death through the bot's model, using the hit, weapon, killer and
                // assist data from the payload, so local die listeners run for this bot.
                bot?.Model.RaiseDieEvent(sendBotData.HitType, sendBotData.WeaponType, sendBotData.DamageType, sendBotData.KillerId, sendBotData.WeaponId,sendBotData.AssistsId);
            }
        }
        
        private void BotStatisticEvent(object content)
        {
            PhotonStatBotData sendBotData = content as PhotonStatBotData;
            if (sendBotData != null)
            {
                ICharacter bot = _botManager.GetBotById(sendBotData.Id);
                if (bot != null)
                {
                    // Absolute values are written, so a repeated or late message overwrites the
                    // counts rather than adding to them.
                    bot.StatisticContainer.SetKills(sendBotData.Kills);
                    bot.StatisticContainer.SetDeaths(sendBotData.Deaths);
                    bot.StatisticContainer.SetAssists(sendBotData.Assists);
                }
            }
        }
        
        private void BotAirdropEvent(object content)
        {
            PhotonAirdropBotData sendBotData = content as PhotonAirdropBotData;
            if (sendBotData != null)
            {
                var bot = _botManager.GetBotById(sendBotData.Id);
                bot?.AiModel.RaiseOnAirdrop(sendBotData.StartPosition, sendBotData.FinishPosition);
            }
        }
        
        private void BotChangeAiMoveState(object content)
        {
            PhotonAiMoveBotData sendBotData = content as PhotonAiMoveBotData;
            if (sendBotData != null)
            {
                var bot = _botManager.GetBotById(sendBotData.Id);
                // Decodes Vector3.zero to no target, as in BotListEvent. The null-conditional call
                // does nothing for an unknown bot.
                Vector3? targetPosition = sendBotData.TargetPosition != Vector3.zero ? sendBotData.TargetPosition : (Vector3?) null;
                bot?.AiModel.SetCurrentAiMoveState(sendBotData.AiState, targetPosition);
            }
        }
        
        private void BotChangeAiAimState(object content)
        {
            PhotonAiAimBotData sendBotData = content as PhotonAiAimBotData;
            if (sendBotData != null)
            {
                var bot = _botManager.GetBotById(sendBotData.Id);
                // The target is looked up by id even when the bot is unknown. The sender uses -1
                // for no target.
                var targetCharacter = _charactersStorage.GetCharacterById(sendBotData.TargetCharacterId);
                
                // Raises the aim-state notification first and then stores the state, both with the
                // same target. For an unknown bot, both calls do nothing.
                bot?.AiModel.RaiseCurrentAiAimState(sendBotData.AiState,targetCharacter);
                bot?.AiModel.SetCurrentAiAimState(sendBotData.AiState, targetCharacter);
            }
        }
        
        private void BotChangeShotAvailable(object content)
        {
            PhotonBoolBotData sendBotData = content as PhotonBoolBotData;
            if (sendBotData != null)
            {
                var bot = _botManager.GetBotById(sendBotData.Id);
                bot?.AiModel.SetShotAvaialble(sendBotData.Boolean);
            }
        }

        private void BotChangeWeaponEvent(object content)
        {
            PhotonWeaponBotData sendBotData = content as PhotonWeaponBotData;
            if (sendBotData != null)
            {
                var bot = _botManager.GetBotById(sendBotData.Id);
                if (bot != null)
                {
                    // Every weapon event creates a fresh weapon and ammo and adds both to the
                    // inventory. The ammo quantity is raised only in Deathmatch; in Survival it
                    // keeps whatever the factory gives it.
                    WeaponData weaponData = _weaponDataProvider.GetWeaponDataById(sendBotData.WeaponId);
                    IWeapon weapon = _inventoryItemFactory.CreateWeapon(bot,weaponData.WeaponName);
                    IAmmo ammo = _inventoryItemFactory.CreateAmmo(bot,weaponData.BulletName);
                    if (_networkRoomDataProvider.GetGameMode() == EGameMode.Deathmatch)
                    {
                        ammo.Data.ChangeQuantity(9999999);
                    }
                    bot.Inventory.Weapons.Push(weapon);
                    bot.Inventory.Ammos.Push(ammo);
                    bot.WeaponsContainer.SetCurrentWeapon(weapon);
                    bot.AvatarAnimationController.OnWeaponChange();
                }
            }
        }
        
        private void BotsData(object someObject)
        {
            // This is a direct cast. A null payload passes and is skipped below, but a payload of
            // any other type throws InvalidCastException.
            PhotonUpdateBotData[] serializeBotDatas = (PhotonUpdateBotData[]) someObject;
            if (serializeBotDatas != null)
            {
                foreach (var botData in serializeBotDatas)
                {
                    var bot = _botManager.GetBotById(botData.Id);
                    
                    if (bot != null)
                    {
                        // HP is taken as sent. Position is corrected by distance from the received
                        // point: 5 or more snaps the bot, 1 up to 5 interpolates at the bot's
                        // MoveSpeed, and under 1 clears the interpolation. For example, a bot at
                        // (0,0,0) that receives (3,0,4) is 5 away and snaps, while one that
                        // receives (0,0,2) interpolates.
                        bot.Model.SetHp(botData.Hp);
                        var distance = Vector3.Distance(bot.Position, botData.Position);
                        if (distance >= 5f)
                        {
                            bot?.ControllersContainer.AvatarController.SetPosition(botData.Position);
                        }
                        else if(distance >= 1f)
                        {
                            bot?.ControllersContainer.AvatarController.SetIntepolatePosition(botData.Position, bot.Model.MoveSpeed);
                        }
                        else
                        {
                            // Within 1 unit, the interpolation target is set to null with speed 0
                            // instead of moving the bot.
                            bot?.ControllersContainer.AvatarController.SetIntepolatePosition(null, 0f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes from network events. The handler table is left as it is.
        /// </summary>
        public void Dispose()
        {
            _networkEventSystem.OnReciveEvent -= OnReciveEvent;
        }
    }
}
