using General.GameStatistic.Enums;

namespace General.GameStatistic.Interfaces
{
    #region

    #endregion

    /// <summary>
    /// Storage for game statistic info.
    /// </summary>
    public interface IGameStatisticStorage
    {
        /// <summary>
        /// Counters are int, so each type holds at most 2,147,483,647 increments.
        /// </summary>
        void Load();

        /// <summary>
        /// Increments value of specific stat measurement.
        /// </summary>
        /// <param name="statisticType">Type of statistic measurement.</param>
        void Increment(EStatisticType statisticType);

        /// <summary>
        /// Gets value of specific stat measurement.
        /// </summary>
        /// <param name="statisticType">Type of statistic measurement.</param>
        /// <returns>Value of specific stat measurement.</returns>
        int Get(EStatisticType statisticType);
    }
}
