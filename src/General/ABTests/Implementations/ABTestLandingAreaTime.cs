/*
 * A/B test for the landing area time test type. It adds nothing to the base, so callers read
 * IsActive and GroupId after Initialize.
 */
using General.ABTests.Enums;
using General.ABTests.Interfaces;

namespace General.ABTests.Implementations
{
    public class ABTestLandingAreaTime : ABTestBase, IABTestLandingAreaTime
    {
        public ABTestLandingAreaTime(IABTestsGroupsStorage groupsStorage, IABTestsInternalDataProvider internalDataProvider,
            IABTestsExternalDataProvider externalDataProvider)
            : base(EABTestType.LandingAreaTimeTest, groupsStorage, internalDataProvider, externalDataProvider)
        {
        }
    }
}
