/*
 * Contract that exposes an integer test group id and an Initialize step.
 */
namespace General.ABTests.Interfaces
{
    #region

    #endregion

    public interface IABTestLandingAreaTime
    {
        int GroupId { get; }

        void Initialize();
    }
}
