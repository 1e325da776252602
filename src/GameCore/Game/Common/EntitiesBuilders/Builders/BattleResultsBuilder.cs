/*
 * Ties offerwall visibility to the battle results screen: hidden after Build, shown while results
 * are open, hidden again when they close. Build initializes the offerwall controller and
 * subscribes to the screen events. Dispose unsubscribes but leaves the flag as it was last set.
 */
using GameCore.Game.Common.BattleResults.Interfaces;
using GameCore.Game.Common.EntitiesBuilders.Interfaces;
using General.Offerwall.Common.Interfaces;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class BattleResultsBuilder : IBattleResultsBuilder
    {
        private readonly IBattleResultsController _battleResultsController;
        private readonly IOfferwallController _offerwallController;
        private readonly IOfferwallInfoController _offerwallInfoController;

        public BattleResultsBuilder(IBattleResultsController battleResultsController, IOfferwallController offerwallController,
            IOfferwallInfoController offerwallInfoController)
        {
            _battleResultsController = battleResultsController;
            _offerwallController = offerwallController;
            _offerwallInfoController = offerwallInfoController;
        }

        public void Build()
        {
            _offerwallInfoController.SetIsShowOfferwall(false);
            _offerwallController.Initialize();

            _battleResultsController.OnOpen += OnBattleResultsOpen;
            _battleResultsController.OnClose += OnBattleResultsClose;
        }

        public void Dispose()
        {
            _battleResultsController.OnOpen -= OnBattleResultsOpen;
            _battleResultsController.OnClose -= OnBattleResultsClose;
        }

        private void OnBattleResultsOpen(bool isWin)
        {
            // The win flag is ignored, so the offerwall shows after wins and losses alike.
            _offerwallInfoController.SetIsShowOfferwall(true);
        }

        private void OnBattleResultsClose()
        {
            _offerwallInfoController.SetIsShowOfferwall(false);
        }
    }
}
