/*
 * Collects everything reported about one battle and turns it into the parameter set of the
 * battle-finish analytics event. Other components write into a shared AnalyticsBattleFinishData
 * through setters and counters, for example the characters calculator through SetBalance and the
 * events binder through the weapon methods. GetParameters maps enums to fixed text labels and
 * packs the nested counters as JSON strings. WasDataCreated records that the parameters were
 * built, and Clear starts a new record for the next battle.
 */
using System.Collections.Generic;
using General.AnalyticsEvents.Datas;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using General.Enums;
using LitJson;
using UnityEngine;

namespace General.AnalyticsEvents.Implementations
{
    public class AnalyticsBattleFinishController : IAnalyticsBattleFinishController
    {
        /// <summary>
        /// Lookup tables from enums to the labels sent to analytics. GetParameters indexes them
        /// directly, so any value with no entry here throws KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<EBattleFinishReason, string> _battleFinishReason;
        private readonly IDictionary<EBattleFinishMap, string> _battleFinishMap;
        private readonly IDictionary<EBattleFinishPlayerResult, string> _battleFinishPlayerResult;
        private readonly IDictionary<EStageGameType, string> _battleFinishStageGameType;

        /// <summary>
        /// Kept outside _data, so Clear does not reset it. It holds the last stage set, starting
        /// from the enum's default value, until SetGameStage is called again.
        /// </summary>
        private EStageGameType _gameStage;
        
        private AnalyticsBattleFinishData _data;

        public AnalyticsBattleFinishController()
        {
            _battleFinishReason = new Dictionary<EBattleFinishReason, string>
            {
                { EBattleFinishReason.CloseGame, "close_game" },
                { EBattleFinishReason.Disconnect, "disconnect" },
                { EBattleFinishReason.Leave, "leave" },
                { EBattleFinishReason.Normal, "normal" }
            };
            
            // Only GameOne has a label, so it is the only map value that can be turned into
            // parameters.
            _battleFinishMap = new Dictionary<EBattleFinishMap, string>
            {
                { EBattleFinishMap.GameOne, "game_1" }
            };
            
            _battleFinishPlayerResult = new Dictionary<EBattleFinishPlayerResult, string>
            {
                { EBattleFinishPlayerResult.Lose, "lose" },
                { EBattleFinishPlayerResult.Win, "win" },
                { EBattleFinishPlayerResult.NoResult, string.Empty }
            };

            _battleFinishStageGameType = new Dictionary<EStageGameType, string>
            {
                { EStageGameType.Load, "load" },
                { EStageGameType.Airport, "prep_takeof" },
                { EStageGameType.Flight, "flight" },
                { EStageGameType.Landing, "landing" },
                { EStageGameType.Game, "game" },
                { EStageGameType.GameFinish, "game_finish" }
            };

            _data = new AnalyticsBattleFinishData();
        }

        public bool WasDataCreated { get; private set; }

        public void SetBattleData(string battleId, string skinSpawns, int gamesCount, EBattleFinishMap map)
        {
            _data.BattleId = battleId;
            _data.SkinSpawns = skinSpawns;
            _data.GamesCount = gamesCount;
            _data.Map = map;
        }

        /// <summary>
        /// Overwrites all end-of-battle values at once and leaves the counters gathered during play
        /// untouched.
        /// </summary>
        public void SetValues(int duration,
            EBattleFinishReason finishReason,
            EBattleFinishPlayerResult playerResult,
            int softReward,
            int rank,
            int averageFps,
            int averagePing,
            int maxPing,
            EGameMode gameMode)
        {
            _data.Duration = duration;
            _data.FinishReason = finishReason;
            _data.PlayerResult = playerResult;
            _data.SoftReward = softReward;
            _data.Rank = rank;
            _data.AverageFps = averageFps;
            _data.AveragePing = averagePing;
            _data.MaxPing = maxPing;
            _data.GameMode = gameMode;

            // A survival battle with no result is reported as one player and no bots. Any later
            // SetBalance call overwrites these counts.
            if (_data.PlayerResult == EBattleFinishPlayerResult.NoResult && _data.GameMode == EGameMode.Survival)
            {
                _data.PlayersCount = 1;
                _data.BotsCount = 0;
            }
        }

        public void SetBalance(int botsCount, int playersCount)
        {
            _data.BotsCount = botsCount;
            _data.PlayersCount = playersCount;
            
            // Clamps each stored count to zero or more: SetBalance(-2, 5) leaves 0 bots and 5
            // players.
            CheckValues(_data.BotsCount, _data.PlayersCount);
        }

        private void CheckValues(int botsCount, int playersCount)
        {
            if (botsCount < 0)
            {
                _data.BotsCount = 0;
            }

            if (playersCount < 0)
            {
                _data.PlayersCount = 0;
            }
        }

        public void AddLootTake(int count)
        {
            // The counters add to what is already there, so callers pass increments rather than
            // totals.
            _data.LootTakeCount += count;
        }

        public void AddMapOpen(int count)
        {
            _data.MiniMapOpenCount += count;
        }
        
        public void AddMapZoomIn(int count)
        {
            _data.MiniMapZoomInCount += count;
        }
        
        public void AddMapZoomOut(int count)
        {
            _data.MiniMapZoomOutCount += count;
        }

        public void AddUseWeaponShot(string weaponName, int shotsCount)
        {
            AddValueToWeaponDictionary(key: "shots", weaponName, shotsCount);
        }
        
        public void AddUseWeaponHit(string weaponName, int hitsCount)
        {
            AddValueToWeaponDictionary(key: "hits", weaponName, hitsCount);
        }
        
        public void AddUseWeaponKill(string weaponName, int killsCount)
        {
            AddValueToWeaponDictionary(key: "kills", weaponName, killsCount);
        }
        
        public void AddUseWeaponDamage(string weaponName, int damageValue)
        {
            AddValueToWeaponDictionary(key: "damage", weaponName, damageValue);
        }

        /// <summary>
        /// Creates the per-weapon entry and the per-metric entry on first use, then adds the count.
        /// For example, AddUseWeaponShot("rifle", 1) twice and AddUseWeaponHit("rifle", 1) once
        /// give rifle mapped to shots 2 and hits 1.
        /// </summary>
        private void AddValueToWeaponDictionary(string key, string weaponName, int count)
        {
            if (!_data.WeaponsInfo.ContainsKey(weaponName))
            {
                var dictionary = new Dictionary<string, int>();

                _data.WeaponsInfo[weaponName] = dictionary;
                _data.WeaponsInfo[weaponName][key] = 0;
                _data.WeaponsInfo[weaponName][key] += count;
            }
            else if (!_data.WeaponsInfo[weaponName].ContainsKey(key))
            {
                _data.WeaponsInfo[weaponName][key] = 0;
                _data.WeaponsInfo[weaponName][key] += count;
            }
            else
            {
                _data.WeaponsInfo[weaponName][key] += count;
            }
        }

        public void SetGameStage(EStageGameType gameStage)
        {
            _gameStage = gameStage;
        }

        /// <summary>
        /// These flags only ever change to true during a battle; only Clear sets them back to
        /// false.
        /// </summary>
        public void SetUseManualLanding()
        {
            _data.UseManualLanding = true;
        }

        public void SetAdsWatch()
        {
            _data.AdsWatch = true;
        }

        public Dictionary<string, object> GetParameters()
        {
            // Set before the parameters are built. ResetWasDataCreated clears the flag without
            // dropping the collected data.
            WasDataCreated = true;
            
            // The nested values are serialized with LitJson into JSON strings, so the event itself
            // holds only flat values.
            var playersBalanceDictionary = new Dictionary<string, int>
            {
                ["count_bots"] = _data.BotsCount,
                ["count_players"] = _data.PlayersCount
            };
            
            var miniMapDictionary = new Dictionary<string, int>
            {
                ["use_count"] = _data.MiniMapOpenCount,
                ["zoom_in_count"] = _data.MiniMapZoomInCount,
                ["zoom_out_count"] = _data.MiniMapZoomOutCount,
            };
            
            // current_mode sends the enum's name, while finish reason, map, player result and
            // stage send the mapped labels. A NoResult outcome is sent as an empty string.
            var dictionary = new Dictionary<string, object>
            {
                ["battle_id"] = _data.BattleId,
                ["skin_spawns"] = _data.SkinSpawns,
                ["games_count"] = _data.GamesCount,
                ["duration"] = _data.Duration,
                ["finish_reason"] = _battleFinishReason[_data.FinishReason],
                ["map"] = _battleFinishMap[_data.Map],
                ["player_result"] = _battleFinishPlayerResult[_data.PlayerResult],
                ["soft_reward"] = _data.SoftReward,
                ["rank"] = _data.Rank,
                ["avg_fps"] = _data.AverageFps,
                ["avg_ping"] = _data.AveragePing,
                ["max_ping"] = _data.MaxPing,
                ["current_mode"] = _data.GameMode.ToString(),
                ["player_balance"] = JsonMapper.ToJson(playersBalanceDictionary),
                ["count_loot"] = _data.LootTakeCount,
                ["mini_map"] = JsonMapper.ToJson(miniMapDictionary),
                ["use_weapons"] = JsonMapper.ToJson(_data.WeaponsInfo),
                ["stage_game"] = _battleFinishStageGameType[_gameStage],
                ["use_manual_landing"] = _data.UseManualLanding,
                ["ads_watch"] = _data.AdsWatch
            };
            
            return dictionary;
        }

        public void ResetWasDataCreated()
        {
            WasDataCreated = false;
        }

        public void Clear()
        {
            // Replaces the whole record instead of resetting fields, which also empties the weapon
            // counters and returns every value to its default.
            _data = new AnalyticsBattleFinishData();
            WasDataCreated = false;
        }
    }
}
