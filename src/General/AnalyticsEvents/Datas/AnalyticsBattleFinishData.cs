/*
 * Plain mutable record of the values gathered during one battle for the battle-finish analytics
 * event. The battle-finish controller fills it in and reads it back when it builds the event
 * parameters.
 */
using System.Collections.Generic;
using General.AnalyticsEvents.Enums;
using General.Enums;

namespace General.AnalyticsEvents.Datas
{
    public class AnalyticsBattleFinishData
    {
        public AnalyticsBattleFinishData()
        {
            // Starts empty so weapon counters can be added without a null check. It maps a weapon
            // name to metric names such as shots or hits, and each metric to a running total.
            WeaponsInfo = new Dictionary<string, IDictionary<string, int>>();
        }
        
        public string BattleId { get; set; }
        public string SkinSpawns { get; set; }
        public int GamesCount { get; set; }
        public int Duration { get; set; }
        
        public EBattleFinishMap Map { get; set; }
        public EBattleFinishPlayerResult PlayerResult { get; set; }
        public EBattleFinishReason FinishReason { get; set; }
        
        public int SoftReward { get; set; }
        public int Rank { get; set; }
        
        public int AverageFps { get; set; }
        public int AveragePing { get; set; }
        public int MaxPing { get; set; }
        
        public EGameMode GameMode { get; set; }
        
        public int BotsCount { get; set; }
        public int PlayersCount { get; set; }
        
        public int LootTakeCount { get; set; }

        public int MiniMapOpenCount { get; set; }
        public int MiniMapZoomInCount { get; set; }
        public int MiniMapZoomOutCount { get; set; }

        public IDictionary<string, IDictionary<string, int>> WeaponsInfo { get; set; }
        
        public bool UseManualLanding { get; set; }
        public bool AdsWatch { get; set; }
    }
}
