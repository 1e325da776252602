using General.ABTests.Enums;

namespace General.ABTests.Interfaces
{
    #region

    #endregion

    /// <summary>
    /// Save & load A/B test group for player.
    /// </summary>
    public interface IABTestsGroupsStorage
    {
        void Load();

        /// <summary>
        /// Returns the stored group, or makes one for a test type without a group.
        /// </summary>
        int GetGroupOrCreateNew(EABTestType testType);
    }
}
