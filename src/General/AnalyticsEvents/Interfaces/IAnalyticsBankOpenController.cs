/*
 * Gathers bank-open analytics input through setters and action calls, then exposes it as a
 * string-to-object parameter dictionary; it also has a Clear method.
 */
using System.Collections.Generic;

namespace General.AnalyticsEvents.Interfaces
{
    #region

    #endregion

    public interface IAnalyticsBankOpenController
    {
        void SetPlayerData(int respect, int kills, int deaths);

        void SetSource(string source);

        void Swipe();

        void FlipTab();

        Dictionary<string, object> GetParameters();

        void Clear();
    }
}
