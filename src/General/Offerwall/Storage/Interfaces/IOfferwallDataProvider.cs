/*
 * Offers are read by index, alongside an OffersCount property.
 */
using General.Offerwall.Storage.Data;

namespace General.Offerwall.Storage.Interfaces
{
    #region

    #endregion

    public interface IOfferwallDataProvider
    {
        int OffersCount { get; }

        OfferItemData GetOffer(int index);
    }
}
