/*
 * Returns the ABTestData for a test type; the internal and external providers extend this
 * contract.
 */
using General.ABTests.Data;
using General.ABTests.Enums;

namespace General.ABTests.Interfaces
{
    #region

    #endregion

    public interface IABTestsDataProvider
    {
        ABTestData GetData(EABTestType testType);
    }
}
