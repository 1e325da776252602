/*
 * A/B test for the lobby shop first lots test type. It adds nothing to the base, so callers read
 * IsActive and GroupId after Initialize.
 */
using General.ABTests.Enums;
using General.ABTests.Interfaces;

namespace General.ABTests.Implementations
{
    public class ABTestLobbyShopFirstLots : ABTestBase, IABTestLobbyShopFirstLots
    {
        public ABTestLobbyShopFirstLots(IABTestsGroupsStorage groupsStorage, IABTestsInternalDataProvider internalDataProvider,
            IABTestsExternalDataProvider externalDataProvider)
            : base(EABTestType.LobbyShopFirstLotsTest, groupsStorage, internalDataProvider, externalDataProvider)
        {
        }
    }
}
