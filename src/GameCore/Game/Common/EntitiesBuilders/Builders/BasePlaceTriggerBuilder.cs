/*
 * Binds base-area trigger zones to actions. A true state on a game-mode trigger starts that mode,
 * while the shop and rank triggers open a window on true and return to the main menu on false.
 * Each handler receives only a bool state.
 */
using GameCore.Base.BaseWindowsFSM.Enums;
using GameCore.Base.BaseWindowsFSM.Interfaces;
using GameCore.Base.EntitiesBuilders.Interfaces;
using GameCore.Base.TriggersControllers.Enums;
using GameCore.Base.TriggersControllers.Interfaces;
using General.Enums;
using GameCore.Lobby.Leagues.RankWindow.Interfaces;
using GameCore.Lobby.StartModeGame.Interfaces;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class BasePlaceTriggerBuilder : IBasePlaceTriggerBuilder
    {
        private readonly IStartModeGameController _startModeGameController;
        private readonly IBasePlaceTriggerController _basePlaceTriggerController;
        private readonly IRankWindowController _rankWindowController;
        private readonly IBaseWindowFSM _windowFSM;

        public BasePlaceTriggerBuilder(IBasePlaceTriggerController basePlaceTriggerController,
            IStartModeGameController startModeGameController,
            IRankWindowController rankWindowController,
            IBaseWindowFSM windowFSM)
        {
            _basePlaceTriggerController = basePlaceTriggerController;
            _startModeGameController = startModeGameController;
            _rankWindowController = rankWindowController;
            _windowFSM = windowFSM;
        }

        public void Build()
        {
            // Only a true state starts the game; a false state on a game-mode trigger is ignored.
            _basePlaceTriggerController.Subscribe(EBasePlaceTrigger.GameSurvival, state =>
            {
                if (state)
                    _startModeGameController.StartGame(EGameMode.Survival);
            });

            _basePlaceTriggerController.Subscribe(EBasePlaceTrigger.GameDeathmatch, state =>
            {
                if (state)
                    _startModeGameController.StartGame(EGameMode.Deathmatch);
            });

            _basePlaceTriggerController.Subscribe(EBasePlaceTrigger.ShopBank, OnShopBankPlaceTrigger);
            _basePlaceTriggerController.Subscribe(EBasePlaceTrigger.ShopSkins, OnShopSkinsPlaceTrigger);
            _basePlaceTriggerController.Subscribe(EBasePlaceTrigger.Rank, OnRankPlaceTrigger);
        }

        /// <summary>
        /// On false, returns to the main menu only if this shop is still the current window, so a
        /// window opened in between is not replaced.
        /// </summary>
        private void OnShopSkinsPlaceTrigger(bool triggerState)
        {
            if (triggerState)
            {
                _windowFSM.Switch(EBaseWindowType.ShopSkins);
                return;
            }

            if (_windowFSM.CurrentState == EBaseWindowType.ShopSkins)
            {
                _windowFSM.Switch(EBaseWindowType.MainMenu);
            }
        }

        /// <summary>
        /// The rank trigger opens the Dialogues window, and a false state returns to the main menu
        /// only if Dialogues is still current.
        /// </summary>
        private void OnRankPlaceTrigger(bool triggerState)
        {
            if (triggerState)
            {
                _windowFSM.Switch(EBaseWindowType.Dialogues);
                return;
            }

            if (_windowFSM.CurrentState == EBaseWindowType.Dialogues)
            {
                _windowFSM.Switch(EBaseWindowType.MainMenu);
            }
        }

        /// <summary>
        /// Same pattern as the skins shop: ShopBank on true, and MainMenu on false only while
        /// ShopBank is still shown.
        /// </summary>
        private void OnShopBankPlaceTrigger(bool triggerState)
        {
            if (triggerState)
            {
                _windowFSM.Switch(EBaseWindowType.ShopBank);
                return;
            }

            if (_windowFSM.CurrentState == EBaseWindowType.ShopBank)
            {
                _windowFSM.Switch(EBaseWindowType.MainMenu);
            }
        }
    }
}
