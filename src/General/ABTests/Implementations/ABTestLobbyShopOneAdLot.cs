/*
 * A/B test for the lobby shop one-ad-lot test type. It adds nothing to the base, so callers read
 * IsActive and GroupId after Initialize.
 */
using General.ABTests.Enums;
using General.ABTests.Interfaces;

namespace General.ABTests.Implementations
{
    public class ABTestLobbyShopOneAdLot : ABTestBase, IABTestLobbyShopOneAdLot
    {
        public ABTestLobbyShopOneAdLot(IABTestsGroupsStorage groupsStorage, IABTestsInternalDataProvider internalDataProvider,
            IABTestsExternalDataProvider externalDataProvider)
            : base(EABTestType.LobbyShopOneAdLotTest, groupsStorage, internalDataProvider, externalDataProvider)
        {
        }
    }
}
