/*
 * Contract for a lobby shop A/B test that exposes only Initialize.
 */
namespace General.ABTests.Interfaces
{
    #region

    #endregion

    public interface IABTestLobbyShopFirstLots
    {
        void Initialize();
    }
}
