/*
 * Turns enum values used by analytics events, ad results and A/B tests into lowercase snake_case
 * strings for event parameters. Each enum type has its own read-only table, filled once in the
 * constructor, and its own GetStringValue overload that looks the value up in that table. The C#
 * compiler picks the overload from the argument's enum type, so callers never name a table. A
 * value with no entry in its table makes the dictionary indexer throw KeyNotFoundException, so a
 * new enum member needs a matching entry before it is logged.
 */
using System.Collections.Generic;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using General.ABTests.Enums;
using Engine.PluginWrappers.Advertisings.Enums;

namespace General.AnalyticsEvents.Implementations
{
    public class AnalyticsUnitsConverter : IAnalyticsUnitsConverter
    {
        /// <summary>
        /// One lookup table per enum type; each is assigned only in the constructor and never
        /// changed afterwards.
        /// </summary>
        private readonly IDictionary<ESoftCurrencyCategory, string> _softCurrencyCategory;
        private readonly IDictionary<ESoftCurrencyScreen, string> _softCurrencyScreen;
        private readonly IDictionary<EBankOpenSource, string> _bankOpenSource;
        private readonly IDictionary<EVideoAdsWatchPlacement, string> _videoAdsWatchPlacement;
        private readonly IDictionary<EShowResult, string> _videoAdsWatchResult;
        private readonly IDictionary<EUiScreen, string> _uiScreen;
        private readonly IDictionary<EUiButton, string> _uiButton;
        private readonly IDictionary<EDailyChallengeResult, string> _dailyChallengeResult;
        private readonly IDictionary<ETechProblemsId, string> _techProblemsId;
        private readonly IDictionary<EABTestType, string> _abTestTypes;

        /// <summary>
        /// Builds every table. Enum members left out here (for example any EBankOpenSource other
        /// than MainScreen) throw on lookup instead of producing a fallback string.
        /// </summary>
        public AnalyticsUnitsConverter()
        {
            _softCurrencyCategory = new Dictionary<ESoftCurrencyCategory, string>
            {
                {ESoftCurrencyCategory.BuyItem, "buy_item"},
                {ESoftCurrencyCategory.BuySoft, "buy_soft"},
                {ESoftCurrencyCategory.Reward, "reward"},
            };

            _softCurrencyScreen = new Dictionary<ESoftCurrencyScreen, string>
            {
                {ESoftCurrencyScreen.BattleResults, "battle_results"},
                {ESoftCurrencyScreen.Shop, "shop"},
            };
            
            // Only MainScreen can be converted for bank opening.
            _bankOpenSource = new Dictionary<EBankOpenSource, string>
            {
                {EBankOpenSource.MainScreen, "main_screen"},
            };

            _videoAdsWatchPlacement = new Dictionary<EVideoAdsWatchPlacement, string>
            {
                {EVideoAdsWatchPlacement.BattleResult, "battle_result"},
                {EVideoAdsWatchPlacement.MainScreen, "main_screen"},
            };

            // Keyed by the ad plugin's show result rather than an analytics enum, so ad outcomes
            // can be logged directly.
            _videoAdsWatchResult = new Dictionary<EShowResult, string>
            {
                {EShowResult.Failed, "failed"},
                {EShowResult.Skipped, "skipped"},
                {EShowResult.Finished, "finished"},
            };
            
            _uiButton = new Dictionary<EUiButton, string>
            {
                {EUiButton.StartBattle, "start_battle"},
                {EUiButton.Deathmatch, "deathmatch"},
                {EUiButton.Survival, "survival"},
                {EUiButton.Polygon, "polygon"},
            };
            
            _dailyChallengeResult = new Dictionary<EDailyChallengeResult, string>
            {
                {EDailyChallengeResult.Finish, "finish"},
                {EDailyChallengeResult.Skip, "skip"},
            };
            
            _techProblemsId = new Dictionary<ETechProblemsId, string>
            {
                {ETechProblemsId.FpsLag, "fps_lag"},
            };
            
            // The string carries a "screen_" prefix that the enum name lacks, so the output is not
            // just the enum name in snake case.
            _uiScreen = new Dictionary<EUiScreen, string>
            {
                {EUiScreen.MainMenu, "screen_main_menu"},
            };
            
            // Names sent for each A/B test type; a test type added later needs an entry here
            // before it can be reported.
            _abTestTypes = new Dictionary<EABTestType, string>
            {
                {EABTestType.LandingAreaTimeTest, "landing_area_time_test"},
                {EABTestType.LobbyShopFirstLotsTest, "lobby_shop_first_lots_test"},
                {EABTestType.LobbyShopFirstTabTest, "lobby_shop_first_tab_test"},
                {EABTestType.LobbyShopOneAdLotTest, "lobby_shop_one_ad_lot_test"},
                {EABTestType.FirstDropItemGoodWeaponTest, "first_drop_item_good_weapon_test"},
            };
        }

        /// <summary>
        /// For example, ESoftCurrencyCategory.BuySoft returns "buy_soft".
        /// </summary>
        public string GetStringValue(ESoftCurrencyCategory softCurrencyCategory)
        {
            return _softCurrencyCategory[softCurrencyCategory];
        }

        public string GetStringValue(ESoftCurrencyScreen softCurrencyScreen)
        {
            return _softCurrencyScreen[softCurrencyScreen];
        }

        public string GetStringValue(EBankOpenSource bankOpenSource)
        {
            return _bankOpenSource[bankOpenSource];
        }

        public string GetStringValue(EVideoAdsWatchPlacement videoAdsWatchPlacement)
        {
            return _videoAdsWatchPlacement[videoAdsWatchPlacement];
        }

        /// <summary>
        /// Converts an ad show result for the video ad watch event; Failed, Skipped and Finished
        /// are the only mapped results.
        /// </summary>
        public string GetStringValue(EShowResult videoAdsWatchResult)
        {
            return _videoAdsWatchResult[videoAdsWatchResult];
        }

        public string GetStringValue(EUiScreen uiScreen)
        {
            return _uiScreen[uiScreen];
        }
        
        public string GetStringValue(EUiButton uiButton)
        {
            return _uiButton[uiButton];
        }

        public string GetStringValue(EDailyChallengeResult dailyChallengeResult)
        {
            return _dailyChallengeResult[dailyChallengeResult];
        }

        public string GetStringValue(ETechProblemsId techProblemsId)
        {
            return _techProblemsId[techProblemsId];
        }

        /// <summary>
        /// Missing test types throw KeyNotFoundException rather than returning null.
        /// </summary>
        public string GetStringValue(EABTestType abTestType)
        {
            return _abTestTypes[abTestType];
        }
    }
}
