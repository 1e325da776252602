/*
 * Offer data loaded from a path string, like the internal A/B test provider.
 */
namespace General.Offerwall.Storage.Interfaces
{
    #region

    #endregion

    public interface IOfferwallInternalDataProvider : IOfferwallDataProvider
    {
        void LoadData(string jsonPath);
    }
}
