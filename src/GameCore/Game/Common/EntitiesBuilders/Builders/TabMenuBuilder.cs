/*
 * Hooks the tab menu so that switching tabs refreshes the content of the tab being opened.
 */
using GameCore.Game.Common.Characters.Bots.BotManagerUi.Interfaces;
using GameCore.Game.Common.PlayersTable.Interfaces;
using GameCore.Game.Common.TabMenu.Enums;
using GameCore.Game.Common.TabMenu.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class TabMenuBuilder : Interfaces.ITabMenuBuilder
    {
        private ITabMenuController _tabMenuController;
        private IBotManagerUi _botManagerUi;
        private IPlayersTableController _playersTable;

        public TabMenuBuilder(ITabMenuController tabMenuController, IBotManagerUi botManagerUi, IPlayersTableController playersTable)
        {
            _tabMenuController = tabMenuController;
            _botManagerUi = botManagerUi;
            _playersTable = playersTable;
        }

        public void Build()
        {
            // Only the bot manager and players table tabs trigger a refresh, updating the bot
            // count or the players table each time they are opened; any other tab does nothing.
            _tabMenuController.SubscribeOnChangeTab((windowType) =>
            {
                if (windowType == Common.Enums.EGameTabType.BotManagerUiTab)
                {
                    _botManagerUi.UpdateNumberOfBots();
                }
                else if (windowType == Common.Enums.EGameTabType.PlayersTableTab)
                {
                    _playersTable.UpdatePlayersTable();
                }
            });
        }
    }
}
