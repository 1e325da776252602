/*
 * Gathers one battle's finish-analytics data: battle identity, end values, bot and player balance,
 * interaction counters and per-weapon stats. Callers fill it through the Set and Add methods and
 * read it back with GetParameters.
 */
using System.Collections.Generic;
using General.AnalyticsEvents.Enums;
using General.Common.Weapon.Enums;
using General.Enums;

namespace General.AnalyticsEvents.Interfaces
{
    #region

    #endregion

    public interface IAnalyticsBattleFinishController
    {
        /// <summary>
        /// Has its own reset, ResetWasDataCreated, which is separate from Clear.
        /// </summary>
        bool WasDataCreated { get; }

        void SetBattleData(string battleId, string skinSpawns, int gamesCount, EBattleFinishMap map);

        void SetValues(int duration, EBattleFinishReason finishReason, EBattleFinishPlayerResult playerResult, int softReward, int rank, int averageFps,
            int averagePing, int maxPing, EGameMode gameMode);

        void SetBalance(int botsCount, int playersCount);

        /// <summary>
        /// Each Add counter method takes a count, so one call can report several events.
        /// </summary>
        void AddLootTake(int count);

        void AddMapOpen(int count);

        void AddMapZoomIn(int count);

        void AddMapZoomOut(int count);

        /// <summary>
        /// The weapon stat methods take a weapon name string and the amount to add for that weapon.
        /// </summary>
        void AddUseWeaponShot(string weaponName, int shotsCount);

        void AddUseWeaponHit(string weaponName, int hitsCount);

        void AddUseWeaponKill(string weaponName, int killsCount);

        void AddUseWeaponDamage(string weaponName, int damageValue);

        void SetGameStage(EStageGameType gameStage);

        void SetUseManualLanding();

        void SetAdsWatch();

        /// <summary>
        /// Returns the collected values as a string-to-object dictionary, the same shape the other
        /// analytics controllers return.
        /// </summary>
        Dictionary<string, object> GetParameters();

        void ResetWasDataCreated();

        void Clear();
    }
}
