/*
 * Offer entry parsed from JSON. It holds a localization key, a link, the reward currency and
 * amount, and launch and time intervals.
 */
using General.Enums;

namespace General.Offerwall.Storage.Data
{
    public class OfferItemData
    {
        public int Id { get; set; }
        public string MessageKey { get; set; }
        public string Url { get; set; }
        public ECurrencyType RewardCurrencyType { get; set; }
        public int RewardValue { get; set; }
        public int LaunchInterval { get; set; }
        public int TimeInterval { get; set; }
    }
}
