using System;

namespace General.GameStatistic.Enums
{
    #region

    #endregion

    /// <summary>
    /// Type of statistic measurement.
    /// </summary>
    public enum EStatisticType
    {
        /// <summary>
        /// Started game.
        /// </summary>
        GameStart,

        /// <summary>
        /// Won battle.
        /// </summary>
        GameWin,

        /// <summary>
        /// Lost battle.
        /// </summary>
        GameLose,

        /// <summary>
        /// Watched ads in game.
        /// </summary>
        AdsWatch,

        /// <summary>
        /// Purchased IAP hard-currency. 
        /// </summary>
        PurchaseIAP
    }
}
