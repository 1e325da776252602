/*
 * Updatable and disposable; Initialize gives it the battle finish controller and a bool delegate
 * named roundInProgressFunc.
 */
using System;
using Engine.Extensions.Unity.Interfaces;

namespace General.AnalyticsEvents.Interfaces
{
    #region

    #endregion

    public interface IAnalyticsBattleFinishCharactersCalculator : IUpdatable, IDisposable
    {
        void Initialize(
            IAnalyticsBattleFinishController analyticsBattleFinishController,
            Func<bool> roundInProgressFunc);
    }
}
