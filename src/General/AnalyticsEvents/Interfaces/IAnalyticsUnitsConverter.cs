/*
 * Turns analytics enum values into strings, with one GetStringValue overload per enum. The method
 * is chosen by the argument's enum type, so a new enum that needs a string needs a new overload
 * here.
 */
using General.ABTests.Enums;
using General.AnalyticsEvents.Enums;
using Engine.PluginWrappers.Advertisings.Enums;

namespace General.AnalyticsEvents.Interfaces
{
    #region

    #endregion

    public interface IAnalyticsUnitsConverter
    {
        string GetStringValue(ESoftCurrencyCategory softCurrencyCategory);

        string GetStringValue(ESoftCurrencyScreen softCurrencyScreen);

        string GetStringValue(EBankOpenSource bankOpenSource);

        string GetStringValue(EVideoAdsWatchPlacement videoAdsWatchPlacement);

        /// <summary>
        /// EShowResult comes from the advertising plugin wrappers, not from the analytics enums.
        /// </summary>
        string GetStringValue(EShowResult showResult);

        string GetStringValue(EUiScreen uiScreen);

        string GetStringValue(EUiButton uiButton);

        string GetStringValue(EDailyChallengeResult dailyChallengeResult);

        string GetStringValue(ETechProblemsId techProblemsId);

        string GetStringValue(EABTestType abTestType);
    }
}
