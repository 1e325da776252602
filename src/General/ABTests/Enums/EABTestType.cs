/*
 * Names the A/B test kinds. Value 1 is unused, because LandingAreaTimeTest is set to 2 and the
 * members after it take 3 to 6.
 */
namespace General.ABTests.Enums
{
    #region

    #endregion

    public enum EABTestType
    {
        AllTests,

        LandingAreaTimeTest = 2,

        LobbyShopFirstTabTest,

        LobbyShopFirstLotsTest,

        LobbyShopOneAdLotTest,

        FirstDropItemGoodWeaponTest
    }
}
