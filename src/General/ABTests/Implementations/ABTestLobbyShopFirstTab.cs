/*
 * A/B test that picks the first lobby shop window. Group 1 opens the bank shop; any other group,
 * including 0 for an inactive test, opens the skins shop.
 */
using GameCore.Lobby.Enums;
using General.ABTests.Enums;
using General.ABTests.Interfaces;

namespace General.ABTests.Implementations
{
    public class ABTestLobbyShopFirstTab : ABTestBase, IABTestLobbyShopFirstTab
    {
        public ABTestLobbyShopFirstTab(IABTestsGroupsStorage groupsStorage, IABTestsInternalDataProvider internalDataProvider,
            IABTestsExternalDataProvider externalDataProvider)
            : base(EABTestType.LobbyShopFirstTabTest, groupsStorage, internalDataProvider, externalDataProvider)
        {
        }

        public ELobbyWindowType WindowToOpen => GroupId == 1 ? ELobbyWindowType.ShopBank : ELobbyWindowType.ShopSkins;
    }
}
